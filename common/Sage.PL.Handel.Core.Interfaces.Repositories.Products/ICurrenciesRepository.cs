/*
 * Lists the company's currencies, either as a query read within a working context or as a list
 * that has already been read.
 */
using System.Linq;
using Sage.PL.Common.Application;
using Sage.PL.HandelBusinessLayer.Entities;

namespace Sage.PL.Handel.Core.Interfaces.Repositories.Products
{
    /// <summary>
    /// The company's currencies.
    /// </summary>
    public interface ICurrenciesRepository
    {
        /// <summary>
        /// This form returns an IQueryable, so callers can add filters before the rows are read.
        /// </summary>
        IQueryable<Currency> GetIQueryable(WorkingContext workingContext);

        /// <summary>All currencies.</summary>
        System.Collections.Generic.List<Currency> GetAll();
    }
}
