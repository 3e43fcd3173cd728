namespace Sage.PL.Subjects.Interfaces.Contractors.Services
{
    /// <summary>Trade data of contractors (the contractor operations service takes it; it calls none of it).</summary>
    public interface IContractorTradeDataRepository
    {
    }
}
