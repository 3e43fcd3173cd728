using System.Collections.Generic;

namespace Sage.PL.Handel.Interfaces.HmfInterop
{
    /// <summary>
    /// A context-menu command of a native card index: <paramref name="id"/> is the current record,
    /// <paramref name="ids"/> the selected ones; with <paramref name="test"/> it only answers whether
    /// it can run.
    /// </summary>
    public delegate bool CardIndexMenuCommand(uint id, IList<uint> ids, bool test);
}
