using System.Windows.Input;

namespace Sage.PL.Products.ViewLayer.Commands
{
    /// <summary>
    /// Commands of the product views.
    /// </summary>
    public static class ProductCommands
    {
        public static readonly RoutedUICommand ShowGalleryCommand = new RoutedUICommand("ShowGalleryCommand", "ShowGalleryCommand", typeof(ProductCommands));
    }
}
