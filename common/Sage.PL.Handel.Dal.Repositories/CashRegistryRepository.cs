using System.Collections.Generic;
using Lorvomex.Common.DAL;
using Sage.PL.Handel.Interfaces.Repositories;
using Sage.PL.HandelBusinessLayer.Entities;

namespace Sage.PL.Handel.Dal.Repositories
{
    /// <summary>
    /// Reads the registers from the company database: the HM.KH rows that HM.ZZ links to a department
    /// (link type 0x6A), as the import's own register query reads them.
    /// </summary>
    public class CashRegistryRepository : ICashRegistryRepository
    {
        public IList<CashRegistry> GetAll()
        {
            return SqlAccess.Query("SELECT id, kod, nazwa, ISNULL(plattyp, 0) FROM HM.KH WHERE id IN (SELECT id2 FROM HM.ZZ WHERE typ=0x6A)",
                reader => new CashRegistry
                {
                    Id = reader.GetInt32(0),
                    Code = reader[1].ToString(),
                    Name = reader[2].ToString(),
                    RegistryType = reader.GetInt32(3)
                });
        }
    }
}
