// Stand-in for the grid library's layout serializer: the event that lets a caller veto a saved property.
using System.Windows;

namespace DevExpress.Xpf.Core.Serialization
{
    /// <summary>
    /// Raised on each column and band, for each property, before a grid layout writes it.
    /// </summary>
    public static class DXSerializer
    {
        public static readonly RoutedEvent AllowPropertyEvent = EventManager.RegisterRoutedEvent(
            "AllowProperty", RoutingStrategy.Direct, typeof(AllowPropertyEventHandler), typeof(DXSerializer));
    }
}
