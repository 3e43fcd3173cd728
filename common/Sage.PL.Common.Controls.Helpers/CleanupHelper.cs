using System.Windows.Input;

namespace Sage.PL.Common.Controls.Helpers
{
    /// <summary>Releases what a closed view still holds.</summary>
    public static class CleanupHelper
    {
        /// <summary>Removes the input bindings, so their commands no longer refer to the view model.</summary>
        public static void ClearInputBindings(InputBindingCollection inputBindings)
        {
            inputBindings?.Clear();
        }
    }
}
