using Sage.PL.Handel.Interfaces.Services.Documents;

namespace Sage.PL.Handel.Dal.Repositories
{
    /// <summary>Columns of the additional fields shown on document screens and printouts.</summary>
    public class DynamicColumnService : IDynamicColumnService
    {
    }
}
