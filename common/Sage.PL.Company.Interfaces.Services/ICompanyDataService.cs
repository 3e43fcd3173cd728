using Sage.PL.Handel.BusinessLayer.DTO.Report;

namespace Sage.PL.Company.Interfaces.Services
{
    /// <summary>Data of the company the program works for, as printed on documents.</summary>
    public interface ICompanyDataService
    {
        CompanyDtoForReport GetCompanyDataForReport();
    }
}
