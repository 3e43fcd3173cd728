// Stand-in for the grid library: the read-only proxy a server-mode grid hands out for a row loaded on another thread.
namespace DevExpress.Data.Async.Helpers
{
    /// <summary>
    /// A row of an asynchronous server-mode source, wrapping the row object itself.
    /// </summary>
    public class ReadonlyThreadSafeProxyForObjectFromAnotherThread
    {
        public ReadonlyThreadSafeProxyForObjectFromAnotherThread(object originalRow)
        {
            OriginalRow = originalRow;
        }

        /// <summary>The row object.</summary>
        public object OriginalRow { get; }
    }
}
