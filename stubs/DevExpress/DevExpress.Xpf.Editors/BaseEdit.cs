// Stand-in for the grid library's editors: the base of the value editors, a plain WPF control.
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;

namespace DevExpress.Xpf.Editors
{
    /// <summary>
    /// Holds the edited value in <see cref="EditValue"/> and raises <see cref="EditValueChanged"/> when it changes.
    /// </summary>
    public class BaseEdit : Control
    {
        public static readonly DependencyProperty EditValueProperty = DependencyProperty.Register(
            nameof(EditValue), typeof(object), typeof(BaseEdit),
            new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault,
                (d, e) => ((BaseEdit)d).RaiseEvent(new EditValueChangedEventArgs(e.OldValue, e.NewValue) { RoutedEvent = EditValueChangedEvent, Source = d })));

        public static readonly DependencyProperty IsReadOnlyProperty = DependencyProperty.Register(
            nameof(IsReadOnly), typeof(bool), typeof(BaseEdit), new PropertyMetadata(false));

        public static readonly RoutedEvent EditValueChangedEvent = EventManager.RegisterRoutedEvent(
            nameof(EditValueChanged), RoutingStrategy.Bubble, typeof(EditValueChangedEventHandler), typeof(BaseEdit));

        public object EditValue
        {
            get => GetValue(EditValueProperty);
            set => SetValue(EditValueProperty, value);
        }

        public bool IsReadOnly
        {
            get => (bool)GetValue(IsReadOnlyProperty);
            set => SetValue(IsReadOnlyProperty, value);
        }

        public event EditValueChangedEventHandler EditValueChanged
        {
            add => AddHandler(EditValueChangedEvent, value);
            remove => RemoveHandler(EditValueChangedEvent, value);
        }

        /// <summary>
        /// Builds a template of one WPF element whose property is bound two-way to <see cref="EditValue"/>.
        /// </summary>
        protected static ControlTemplate CreateTemplate<TElement>(DependencyProperty valueProperty, System.Action<FrameworkElementFactory> setup = null)
        {
            var factory = new FrameworkElementFactory(typeof(TElement));
            factory.SetBinding(valueProperty, new Binding(nameof(EditValue))
            {
                RelativeSource = RelativeSource.TemplatedParent,
                Mode = BindingMode.TwoWay,
                UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged
            });
            setup?.Invoke(factory);
            return new ControlTemplate { VisualTree = factory };
        }
    }
}
