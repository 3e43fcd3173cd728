// Stand-in for the grid library's editors: a drop-down editor over a list, shown as a WPF ComboBox.
using System.Collections;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;

namespace DevExpress.Xpf.Editors
{
    public class LookUpEditBase : PopupBaseEdit
    {
        public static readonly DependencyProperty ItemsSourceProperty = DependencyProperty.Register(
            nameof(ItemsSource), typeof(IEnumerable), typeof(LookUpEditBase), new PropertyMetadata(null));

        static LookUpEditBase()
        {
            TemplateProperty.OverrideMetadata(typeof(LookUpEditBase), new FrameworkPropertyMetadata(
                CreateTemplate<ComboBox>(Selector.SelectedValueProperty, f =>
                {
                    f.SetBinding(ItemsControl.ItemsSourceProperty, new Binding(nameof(ItemsSource)) { RelativeSource = RelativeSource.TemplatedParent });
                    f.SetBinding(ItemsControl.DisplayMemberPathProperty, new Binding(nameof(DisplayMember)) { RelativeSource = RelativeSource.TemplatedParent });
                    f.SetBinding(Selector.SelectedValuePathProperty, new Binding(nameof(ValueMember)) { RelativeSource = RelativeSource.TemplatedParent });
                    f.SetBinding(ComboBox.IsDropDownOpenProperty, new Binding(nameof(IsPopupOpen)) { RelativeSource = RelativeSource.TemplatedParent, Mode = BindingMode.TwoWay });
                })));
        }

        public IEnumerable ItemsSource
        {
            get => (IEnumerable)GetValue(ItemsSourceProperty);
            set => SetValue(ItemsSourceProperty, value);
        }

        /// <summary>The item property shown.</summary>
        public string DisplayMember { get; set; }

        /// <summary>The item property that becomes the edit value.</summary>
        public string ValueMember { get; set; }

        /// <summary>
        /// Unlike the library, which raises PopupOpening only when the drop-down is about to open,
        /// this stub raises it on each left mouse press. A cancel swallows the whole click, and
        /// opening by keyboard raises nothing.
        /// </summary>
        protected override void OnPreviewMouseLeftButtonDown(System.Windows.Input.MouseButtonEventArgs e)
        {
            if (!RaisePopupOpening())
            {
                e.Handled = true;
            }
            base.OnPreviewMouseLeftButtonDown(e);
        }
    }
}
