/*
 * Carries the properties of one foreign-order position as plain data, with no logic of its own:
 * identity, product and unit details, quantities and price, warehouse and reservation settings,
 * settlements and a slot for dynamic extra columns.
 */
using System;
using System.Collections.Generic;
using Sage.PL.Handel.Interfaces.DTO.Orders;
using Sage.PL.HandelBusinessLayer.Enums;
using Sage.PL.Handel.BusinessLayer.Enums;

namespace Sage.PL.Forte.Handel.Sale.ViewModels.SaleDocuments.Details.ForeignOrders
{
    public class ForeignOrderDocumentPositionPropertiesDto
    {
        public int? Id { get; set; }
        /// <summary>
        /// A public field rather than a property, unlike every other member here.
        /// </summary>
        public bool IsReadOnly;
        /// <summary>
        /// The setter is internal, so code outside this assembly can read this value but not assign
        /// it; the same holds for each member below declared with an internal setter.
        /// </summary>
        public bool IsIssued { get; internal set; }
        public int OrdinalNumber { get; set; }
        public int? ProductId { get; set; }
        public string ProductDescription { get; set; }
        public string ProductCode { get; set; }
        public ProductType ProductType { get; set; }
        public string PKWiU { get; set; }
        public string UnitOfMeasurement { get; set; }
        public string EvidenceUnitOfMeasurement { get; set; }
        public DateTime? DocumentOperationDate { get; set; }
        public int InventoryId { get; internal set; }
        public string InventoryCode { get; internal set; }
        public ReservationType ReservationType { get; internal set; }
        public ProductSaleMethod SettlementMethod { get; internal set; }
        public bool IsPositionNotEditable { get; internal set; }
        public string AccountingPattern { get; internal set; }
        public int? VatRegister { get; set; }
        public IList<IForeignOrdersPositionSettlementDTO> OrderPositionSettlements { get; set; }

        #region dinamyczne kolumny dodatkowe
        /// <summary>
        /// Typed as object, so any value can be stored here without conversion.
        /// </summary>
        public object DynamicFields { get; set; }
        #endregion

        public decimal Quantity { get; set; }

        public decimal EvidenceQuantity { get; internal set; }

        public decimal Price { get; set; }

        #region pola + metody do logiki "pamietania" zmienionych pozycji

        public Guid Guid { get; set; }

        #endregion


        public Guid DocumentGuid { get; set; }



    }
}
