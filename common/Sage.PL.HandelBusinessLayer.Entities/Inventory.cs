/*
 * A warehouse record: id, shortcut, active flag and name, plus a second set of identity and
 * address fields (code, name, NIP, street, house and apartment number, postal code, city).
 */
namespace Sage.PL.HandelBusinessLayer.Entities
{
    /// <summary>
    /// A warehouse.
    /// </summary>
    public class Inventory
    {
        public int Id { get; set; }
        public string Shortcut { get; set; }
        public bool IsActive { get; set; }

        public string Name { get; set; }
        public string InventoryCode { get; set; }
        public string InventoryName { get; set; }
        /// <summary>
        /// Held as a string, like the other address parts, so no format is enforced here.
        /// </summary>
        public string InventoryNip { get; set; }
        public string InventoryStreet { get; set; }
        public string InventoryHouseNumber { get; set; }
        public string InventoryApartmentNumber { get; set; }
        public string InventoryPostalCode { get; set; }
        public string InventoryCity { get; set; }
        /// <summary>The warehouse's own data stand as the receiver on inventory document printouts.</summary>
        public bool UseInInventoryDocumentReportsAsReceiver { get; set; }
    }
}
