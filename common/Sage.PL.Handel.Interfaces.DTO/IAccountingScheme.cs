namespace Sage.PL.Handel.Interfaces.DTO
{
    /// <summary>An accounting scheme (posting pattern) that can be chosen for a document or line.</summary>
    public interface IAccountingScheme
    {
        int AccountingSchemeId { get; }
        string AccountingPattern { get; }
        string Name { get; }
    }
}
