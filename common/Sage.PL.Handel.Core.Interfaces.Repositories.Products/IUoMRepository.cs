using System.Collections.Generic;
using Sage.PL.HandelBusinessLayer.Entities;

namespace Sage.PL.Handel.Core.Interfaces.Repositories.Products
{
    /// <summary>
    /// The units of measure of the company database.
    /// </summary>
    public interface IUoMRepository
    {
        List<UnitOfMeasure> GetAll();
    }
}
