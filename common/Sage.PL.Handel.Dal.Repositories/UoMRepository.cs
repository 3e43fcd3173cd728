/*
 * Lists every unit of measure, active or not, from dbo.UnitsOfMeasure, sorted by shortcut.
 */
using System.Collections.Generic;
using Lorvomex.Common.DAL;
using Sage.PL.Handel.Core.Interfaces.Repositories.Products;
using Sage.PL.HandelBusinessLayer.Entities;

namespace Sage.PL.Handel.Dal.Repositories
{
    /// <summary>
    /// The units of measure of the company database (dbo.UnitsOfMeasure).
    /// </summary>
    public class UoMRepository : IUoMRepository
    {
        public List<UnitOfMeasure> GetAll()
        {
            // Shortcut and Name become null on NULL; Id and IsActive use typed getters and throw
            // on NULL.
            return SqlAccess.Query("SELECT Id, Shortcut, Name, IsActive FROM dbo.UnitsOfMeasure ORDER BY Shortcut",
                reader => new UnitOfMeasure { Id = reader.GetInt32(0), Shortcut = reader[1] as string, Name = reader[2] as string, IsActive = reader.GetBoolean(3) });
        }
    }
}
