namespace Sage.PL.Common.Interfaces.CardIndex
{
    /// <summary>
    /// A repository of card-index rows kept in catalogs.
    /// </summary>
    public interface IRepositoryWithCatalogs<TDto>
    {
    }
}
