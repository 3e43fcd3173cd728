namespace Sage.PL.Handel.Interfaces.HmfInterop
{
    /// <summary>
    /// A context-menu command of a native list: with <paramref name="test"/> it only answers whether
    /// it can run for the record <paramref name="id"/>, else it runs.
    /// </summary>
    public delegate bool MenuCommand(uint id, bool test);
}
