/*
 * Reads the company's name, tax number and address as they are printed on documents.
 */
using System.Linq;
using Sage.PL.Company.Interfaces.Services;
using Sage.PL.Handel.BusinessLayer.DTO.Report;

namespace Sage.PL.Handel.Dal.Repositories
{
    /// <summary>The company's data as printed on documents (HM.CompanyData, one row).</summary>
    public class CompanyDataService : ICompanyDataService
    {
        public CompanyDtoForReport GetCompanyDataForReport()
        {
            // TOP 1 without an ORDER BY takes whichever row the server returns first. When the
            // table is empty, FirstOrDefault returns null.
            return InventorySql.Read("SELECT TOP 1 Name, Nip, Street, HouseNo, ApartmentNo, PostalCode, City FROM HM.CompanyData",
                r => new CompanyDtoForReport { Name = r.Get<string>("Name"), Nip = r.Get<string>("Nip"), Street = r.Get<string>("Street"), HouseNo = r.Get<string>("HouseNo"), ApartmentNo = r.Get<string>("ApartmentNo"), PostalCode = r.Get<string>("PostalCode"), City = r.Get<string>("City") }).FirstOrDefault();
        }
    }
}
