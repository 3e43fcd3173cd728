namespace Sage.PL.HandelBusinessLayer.Entities
{
    /// <summary>An inventory document as the commands of its screens receive it.</summary>
    public class InventoryDocument
    {
        public int Id { get; set; }

        public string DocumentNumber { get; set; }
    }
}
