/*
 * Places a given ReportDesigner inside this control's ContentControl, maximises the hosting window
 * once loaded, and on unload detaches the designer before calling MemoryCleanupHelper.Collect.
 */
using DevExpress.Xpf.Reports.UserDesigner;
using Sage.PL.App.Interfaces;
using Sage.PL.Common.Controls;
using System;
using System.Windows;
using System.Windows.Controls;

namespace Sage.PL.Handel.ViewLayer.Views.Reports
{
    /// <summary>
    /// Interaction logic for ReportDesignerHostControl.xaml
    /// </summary>
    public partial class ReportDesignerHostControl : UserControl, ICustomZoomAreas
    {


        public ReportDesignerHostControl(ReportDesigner ReportDesigner)
        {
            InitializeComponent();

            ContentControl.Content = ReportDesigner;

            Loaded += OnLoaded;
            Unloaded += ReportDesignerHostControl_Unloaded;
        }

        private void ReportDesignerHostControl_Unloaded(object sender, RoutedEventArgs e)
        {
            // Clearing Content removes the designer from this control's visual tree before the
            // cleanup call runs.
            ContentControl.Content = null;
            MemoryCleanupHelper.Collect();

        }

        private void OnLoaded(object sender, RoutedEventArgs e)
        {
            // The maximise is queued on the dispatcher, so it runs after the Loaded handling has
            // finished rather than inside it.
            Dispatcher.BeginInvoke(new Action(() =>
            {
                Window.GetWindow(this).WindowState = WindowState.Maximized;
            }));
        }
    }
}
