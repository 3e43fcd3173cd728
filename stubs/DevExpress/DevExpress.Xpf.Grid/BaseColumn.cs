// Stand-in for the grid library's grid: what columns and bands share.
using System.Windows;

namespace DevExpress.Xpf.Grid
{
    /// <summary>
    /// Header, width, visibility and order of a grid column or band.
    /// </summary>
    public class BaseColumn : FrameworkContentElement
    {
        public static readonly DependencyProperty VisibleProperty = DependencyProperty.Register(
            nameof(Visible), typeof(bool), typeof(BaseColumn),
            new FrameworkPropertyMetadata(true, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, OnLayoutChanged));

        public static readonly DependencyProperty VisibleIndexProperty = DependencyProperty.Register(
            nameof(VisibleIndex), typeof(int), typeof(BaseColumn),
            new FrameworkPropertyMetadata(-1, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, OnLayoutChanged));

        public static readonly DependencyProperty WidthProperty = DependencyProperty.Register(
            nameof(Width), typeof(double), typeof(BaseColumn), new PropertyMetadata(double.NaN, OnLayoutChanged));

        public static readonly DependencyProperty HeaderProperty = DependencyProperty.Register(
            nameof(Header), typeof(object), typeof(BaseColumn), new PropertyMetadata(null, OnLayoutChanged));

        public bool Visible
        {
            get => (bool)GetValue(VisibleProperty);
            set => SetValue(VisibleProperty, value);
        }

        public int VisibleIndex
        {
            get => (int)GetValue(VisibleIndexProperty);
            set => SetValue(VisibleIndexProperty, value);
        }

        public double Width
        {
            get => (double)GetValue(WidthProperty);
            set => SetValue(WidthProperty, value);
        }

        public object Header
        {
            get => GetValue(HeaderProperty);
            set => SetValue(HeaderProperty, value);
        }

        /// <summary>
        /// This stub only stores HeaderTemplate, HeaderToolTip, header alignment, Fixed and
        /// AllowPrinting. The built WPF columns ignore them, and setting them rebuilds nothing,
        /// while the library's grid uses them to draw headers, pin columns and pick printed
        /// columns.
        /// </summary>
        public DataTemplate HeaderTemplate { get; set; }

        public object HeaderToolTip { get; set; }

        public HorizontalAlignment HorizontalHeaderContentAlignment { get; set; }

        public FixedStyle Fixed { get; set; }

        public bool AllowPrinting { get; set; } = true;

        /// <summary>The grid that shows this column; set when the column is added to it.</summary>
        internal GridControl Owner { get; set; }

        /// <summary>The band that holds this column, if any.</summary>
        internal GridControlBand ParentBand { get; set; }

        private static void OnLayoutChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((BaseColumn)d).Owner?.InvalidateColumns();
        }
    }
}
