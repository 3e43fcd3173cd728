namespace Sage.PL.Common.Business.Interfaces.Dictionaries.Repositories
{
    /// <summary>The dictionary elements repository as the business layer names it; the same as the metadata one.</summary>
    public interface IDictionaryElementsRepository : Sage.PL.Common.Metadata.API.Repositories.IDictionaryElementsRepository
    {
    }
}
