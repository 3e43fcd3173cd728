using System;
using Sage.PL.HandelBusinessLayer.Entities;

namespace Sage.PL.Handel.Core.Interfaces.Repositories.Products
{
    /// <summary>
    /// The company's VAT rates.
    /// </summary>
    public interface IVatRatesRepository
    {
        VatRate GetById(int id);
        /// <summary>The "NP" (not subject to VAT) rate; null when the company has none.</summary>
        VatRate GetNP();
        /// <summary>The default rate in force on the date.</summary>
        VatRate GetDefault(DateTime date);

        /// <summary>All VAT rates.</summary>
        System.Collections.Generic.IEnumerable<VatRate> GetAll();
    }
}
