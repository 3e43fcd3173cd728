// Stand-in for the report library's designer: a plain control where the designer would be; the
// report engine itself is not rebuilt.
using System.Windows.Controls;

namespace DevExpress.Xpf.Reports.UserDesigner
{
    public class ReportDesigner : ContentControl
    {
        public ReportDesigner()
        {
            Content = new TextBlock { Text = "Projektant wydruków" };
        }
    }
}
