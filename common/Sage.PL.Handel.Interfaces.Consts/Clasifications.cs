/*
 * Holds fixed Guids that identify the additional-field classifications and their definitions for
 * inventory documents, their lines, warehouse deliveries, products and contractors.
 */
using System;

namespace Sage.PL.Handel.Interfaces.Consts
{
    /// <summary>Guids of the additional-field classifications of the documents and deliveries.</summary>
    public static class Clasifications
    {
        /// <summary>
        /// These are static readonly rather than const because a Guid cannot be a C# constant.
        /// </summary>
        public static readonly Guid InventoryDocumentsAdditonalFieldsClasificationGuid = new Guid("6F0A7C13-3B8E-4E0E-9B0B-31D1A1C3F001");
        public static readonly Guid InventoryDocumentsAdditonalFieldsClasificationDefinitionGuid = new Guid("6F0A7C13-3B8E-4E0E-9B0B-31D1A1C3F002");
        public static readonly Guid InventoryDocumentsPositionsAdditonalFieldsClasificationGuid = new Guid("655352F2-D710-43D8-A5D6-78D4C071DFDC");
        public static readonly Guid InventoryDocumentsPositionsAdditonalFieldsClasificationDefinitionGuid = new Guid("2B76A77D-0001-4918-ACD8-E00B7293A88B");
        /// <summary>
        /// Deliveries get only a classification Guid here, while products and contractors get only
        /// a definition Guid.
        /// </summary>
        public static readonly Guid WarehouseDeliveryAdditonalFieldsClasificationGuid = new Guid("6F0A7C13-3B8E-4E0E-9B0B-31D1A1C3F003");
        public static readonly Guid ProductsAdditonalFieldsClasificationDefinitionGuid = new Guid("6F0A7C13-3B8E-4E0E-9B0B-31D1A1C3F008");
        public static readonly Guid ContractorsAdditonalFieldsClasificationDefinitionGuid = new Guid("6F0A7C13-3B8E-4E0E-9B0B-31D1A1C3F009");
    }
}
