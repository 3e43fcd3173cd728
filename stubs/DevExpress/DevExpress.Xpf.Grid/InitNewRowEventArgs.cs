// Stand-in for the grid library's grid: a new row being started.
using System.Windows;

namespace DevExpress.Xpf.Grid
{
    public class InitNewRowEventArgs : RoutedEventArgs
    {
        public InitNewRowEventArgs(int rowHandle)
        {
            RowHandle = rowHandle;
        }

        public int RowHandle { get; }
    }
}
