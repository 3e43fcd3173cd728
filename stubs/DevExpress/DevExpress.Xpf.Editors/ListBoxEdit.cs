// Stand-in for the grid library's editors: a list box editor, a plain WPF ListBox.
using System.Windows;
using System.Windows.Controls;

namespace DevExpress.Xpf.Editors
{
    public class ListBoxEdit : ListBox
    {
        public static readonly RoutedEvent SelectedIndexChangedEvent = EventManager.RegisterRoutedEvent(
            nameof(SelectedIndexChanged), RoutingStrategy.Direct, typeof(RoutedEventHandler), typeof(ListBoxEdit));

        /// <summary>The item property shown.</summary>
        public string DisplayMember
        {
            get => DisplayMemberPath;
            set => DisplayMemberPath = value;
        }

        /// <summary>The item property that is the selected value.</summary>
        public string ValueMember
        {
            get => SelectedValuePath;
            set => SelectedValuePath = value;
        }

        /// <summary>How the items are drawn (radio buttons, check boxes, plain).</summary>
        public BaseEditStyleSettings StyleSettings { get; set; }

        public event RoutedEventHandler SelectedIndexChanged
        {
            add => AddHandler(SelectedIndexChangedEvent, value);
            remove => RemoveHandler(SelectedIndexChangedEvent, value);
        }

        protected override void OnSelectionChanged(SelectionChangedEventArgs e)
        {
            base.OnSelectionChanged(e);
            RaiseEvent(new RoutedEventArgs(SelectedIndexChangedEvent, this));
        }
    }
}
