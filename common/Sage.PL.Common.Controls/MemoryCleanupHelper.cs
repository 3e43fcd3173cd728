using System;

namespace Sage.PL.Common.Controls
{
    /// <summary>Frees the memory of closed views at once.</summary>
    public static class MemoryCleanupHelper
    {
        public static void Collect()
        {
            GC.Collect();
            GC.WaitForPendingFinalizers();
            GC.Collect();
        }
    }
}
