using System;
using System.Windows.Input;

namespace Sage.PL.Common.Controls.Helpers
{
    /// <summary>
    /// Shows the wait cursor until disposed.
    /// </summary>
    public sealed class WaitCursor : IDisposable
    {
        private readonly Cursor previous;

        public WaitCursor()
        {
            previous = Mouse.OverrideCursor;
            Mouse.OverrideCursor = Cursors.Wait;
        }

        public void Dispose()
        {
            Mouse.OverrideCursor = previous;
        }
    }
}
