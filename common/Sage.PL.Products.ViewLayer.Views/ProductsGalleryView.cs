/*
 * Shows one product's picture attachments as thumbnails in a scrolling wrap panel. The constructor
 * sets up the empty panel, and each SetProduct call rebuilds it: it fetches the product's
 * attachments, keeps those whose name ends in a picture extension, and loads each one's bytes into
 * an image.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Controls;
using System.Windows.Media.Imaging;
using Sage.PL.Common.Business.Interfaces.Attachments;

namespace Sage.PL.Products.ViewLayer.Views
{
    /// <summary>
    /// The picture gallery of one product, shown in a popup: the product's attachments that are
    /// pictures (owner "Product").
    /// </summary>
    public class ProductsGalleryView : UserControl
    {
        /// <summary>
        /// Matched case-insensitively, so "PHOTO.JPG" passes as ".jpg". A null or extensionless
        /// name gives an empty extension and is skipped.
        /// </summary>
        private static readonly string[] PictureExtensions = { ".png", ".jpg", ".jpeg", ".bmp", ".gif" };

        private readonly IAttachmentsRepository attachmentsRepository;
        private readonly WrapPanel pictures = new WrapPanel();

        public ProductsGalleryView(IAttachmentsRepository attachmentsRepository)
        {
            this.attachmentsRepository = attachmentsRepository;
            Content = new ScrollViewer { Content = pictures };
        }

        /// <summary>The product whose pictures are shown.</summary>
        public int ProductId { get; private set; }

        public void SetProduct(int productId)
        {
            ProductId = productId;
            // Clearing first means a second call shows only the new product's pictures, not both
            // sets.
            pictures.Children.Clear();
            foreach (var attachment in attachmentsRepository.GetAttachmentsByOwner("Product", productId)
                .Where(a => PictureExtensions.Contains(Path.GetExtension(a.Name ?? string.Empty), StringComparer.OrdinalIgnoreCase)))
            {
                var picture = new BitmapImage();
                picture.BeginInit();
                // OnLoad decodes the whole stream at EndInit, so the image no longer needs the
                // stream afterwards.
                picture.CacheOption = BitmapCacheOption.OnLoad;
                picture.StreamSource = new MemoryStream(attachmentsRepository.GetAttachmentContent(attachment.Id));
                picture.EndInit();
                // The fixed height of 200 keeps the rows even, and the default uniform stretch
                // sets each width from the picture's aspect ratio.
                pictures.Children.Add(new Image { Source = picture, Height = 200, Margin = new System.Windows.Thickness(4), ToolTip = attachment.Name });
            }
        }
    }
}
