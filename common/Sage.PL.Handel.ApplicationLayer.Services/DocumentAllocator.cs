using System;
using Sage.PL.Handel.ApplicationLayer.Interfaces;

namespace Sage.PL.Handel.ApplicationLayer.Services
{
    /// <summary>
    /// The document data name of a path is its first element under the root: "/SaleDocument" and
    /// "/SaleDocument/ReceiverAddressName" both belong to "SaleDocument".
    /// </summary>
    public class DocumentAllocator : IDocumentAllocator
    {
        public string GetDocumentDataName(string dataXPath)
        {
            if (string.IsNullOrEmpty(dataXPath))
                return string.Empty;
            string[] elements = dataXPath.Split(new[] { '/' }, StringSplitOptions.RemoveEmptyEntries);
            return elements.Length > 0 ? elements[0] : string.Empty;
        }
    }
}
