// Stand-in for the grid library's layout serializer: names the property about to be saved.
using System.Windows;

namespace DevExpress.Xpf.Core.Serialization
{
    public class AllowPropertyEventArgs : RoutedEventArgs
    {
        public AllowPropertyEventArgs(DependencyProperty dependencyProperty)
            : base(DXSerializer.AllowPropertyEvent)
        {
            DependencyProperty = dependencyProperty;
        }

        /// <summary>The property about to be written.</summary>
        public DependencyProperty DependencyProperty { get; }

        /// <summary>False keeps the property out of the layout.</summary>
        public bool Allow { get; set; } = true;
    }
}
