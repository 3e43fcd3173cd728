/*
 * Declares the routed commands of the products list as static RoutedUICommand fields owned by this
 * class, with display text equal to the name. Bindings and handlers must use these field
 * instances; equal names in the order command classes do not make the commands the same.
 */
using System.Windows.Input;

namespace Sage.PL.Handel.Core.Interfaces.Commands.Products
{
    /// <summary>
    /// Commands of the products card index.
    /// </summary>
    public static class ProductUICommands
    {
        public static readonly RoutedUICommand ViewProduct = new RoutedUICommand("ViewProduct", "ViewProduct", typeof(ProductUICommands));

        public static readonly RoutedUICommand EditProduct = new RoutedUICommand("EditProduct", "EditProduct", typeof(ProductUICommands));

        public static readonly RoutedUICommand Separator = new RoutedUICommand("Separator", "Separator", typeof(ProductUICommands));

        /// <summary>
        /// The name is SelectAllProducts rather than SelectAll; only the field reference matters to
        /// a binding, but the name also becomes the displayed text.
        /// </summary>
        public static readonly RoutedUICommand SelectAllProducts = new RoutedUICommand("SelectAllProducts", "SelectAllProducts", typeof(ProductUICommands));

        public static readonly RoutedUICommand ReverseSelection = new RoutedUICommand("ReverseSelection", "ReverseSelection", typeof(ProductUICommands));

        public static readonly RoutedUICommand NewProduct = new RoutedUICommand("NewProduct", "NewProduct", typeof(ProductUICommands));

        public static readonly RoutedUICommand CopyProductToClipboard = new RoutedUICommand("CopyProductToClipboard", "CopyProductToClipboard", typeof(ProductUICommands));

        /// <summary>
        /// This is a separate command from NewProduct, so each needs its own binding.
        /// </summary>
        public static readonly RoutedUICommand NewProductCopy = new RoutedUICommand("NewProductCopy", "NewProductCopy", typeof(ProductUICommands));

        public static readonly RoutedUICommand ImportProducts = new RoutedUICommand("ImportProducts", "ImportProducts", typeof(ProductUICommands));

        public static readonly RoutedUICommand PrintProduct = new RoutedUICommand("PrintProduct", "PrintProduct", typeof(ProductUICommands));

        /// <summary>
        /// This has the same name as the foreign orders ShowPreviewCommand, but a different owner
        /// and instance, so it is a separate command.
        /// </summary>
        public static readonly RoutedUICommand ShowPreviewCommand = new RoutedUICommand("ShowPreviewCommand", "ShowPreviewCommand", typeof(ProductUICommands));
    }
}
