/*
 * Carries a full article description for display and pricing, including its code, default VAT
 * rate, the allowed units of measurement with a default one, and whether its price can be
 * negotiated.
 */
using Contacts.BusinessLayer.Common;
using System.Collections.Generic;

namespace Contacts.BusinessLayer.DTOs
{
    public class ArticleDTO
    {
        public int Id { get; set; }
        public string Name { get; set; }
        public string Code { get; set; }
        public int DefaultVatRate { get; set; }
        public List<string> UnitsOfMeasurement { get; set; }
        public string DefaultUnitOfMeasurement { get; set; }
        public ArticleType? ArticleType { get; set; }
        public bool CanNegotiatePrice { get; set; }
    }
}
