// Stand-in for the grid library's printing: the print preview, which prints the document it shows.
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace DevExpress.Xpf.Printing
{
    public class DocumentPreviewControl : ContentControl
    {
        private object documentSource;

        /// <summary>The print link whose document is shown.</summary>
        public object DocumentSource
        {
            get => documentSource;
            set
            {
                documentSource = value;
                var print = new Button { Content = "Drukuj", HorizontalAlignment = HorizontalAlignment.Left };
                print.Click += (s, e) =>
                {
                    var dialog = new PrintDialog();
                    if ((documentSource as PrintableControlLink)?.Document is Visual visual && dialog.ShowDialog() == true)
                    {
                        dialog.PrintVisual(visual, "Wydruk");
                    }
                };
                Content = print;
            }
        }
    }
}
