namespace Sage.PL.HandelBusinessLayer.Enums
{
    /// <summary>Base category of a document, as the document engine and the XML save know it.</summary>
    public enum DocumentBaseTypeEnum
    {
        Normal = 0,
        Sales = 1,
        Purchase = 2,
        Order = 3,
        OwnDocOrder = 4,
        Offer = 5,
        Binding = 6,
        Inventory = 7,
        InventoryDocuments = 8,
        ibtIO = 9,
        ibtIO_RW = 10,
        ibtCRM = 11
    }
}
