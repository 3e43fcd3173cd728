using System;

namespace Sage.PL.Handel.Interfaces.Contractors.Validation
{
    /// <summary>A document view model whose issue date is checked against data in the repository.</summary>
    public interface IRepositoryValidationViewModel
    {
        DateTime? IssueDate { get; }
    }
}
