// Stand-in for the grid library's editors: an editor with a drop-down that a handler may cancel.
using System.Windows;

namespace DevExpress.Xpf.Editors
{
    public class PopupBaseEdit : TextEdit
    {
        public static readonly RoutedEvent PopupOpeningEvent = EventManager.RegisterRoutedEvent(
            nameof(PopupOpening), RoutingStrategy.Direct, typeof(OpenPopupEventHandler), typeof(PopupBaseEdit));

        public static readonly DependencyProperty IsPopupOpenProperty = DependencyProperty.Register(
            nameof(IsPopupOpen), typeof(bool), typeof(PopupBaseEdit), new FrameworkPropertyMetadata(false, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));

        /// <summary>Whether the drop-down is open.</summary>
        public bool IsPopupOpen
        {
            get => (bool)GetValue(IsPopupOpenProperty);
            set => SetValue(IsPopupOpenProperty, value);
        }

        /// <summary>False lets only a choice from the list set the value.</summary>
        public bool IsTextEditable { get; set; } = true;

        public event OpenPopupEventHandler PopupOpening
        {
            add => AddHandler(PopupOpeningEvent, value);
            remove => RemoveHandler(PopupOpeningEvent, value);
        }

        /// <summary>
        /// Asks the handlers whether the drop-down may open; true when none cancelled it.
        /// </summary>
        protected bool RaisePopupOpening()
        {
            var args = new OpenPopupEventArgs { RoutedEvent = PopupOpeningEvent, Source = this };
            RaiseEvent(args);
            return !args.Cancel;
        }
    }
}
