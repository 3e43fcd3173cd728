using System.Linq;

namespace Sage.PL.App.Interfaces.DynamicDataAccess
{
    /// <summary>
    /// A database view read through a data class built at run time.
    /// </summary>
    public interface IDynamicDbBase
    {
        IQueryable GetIQuerable();
    }
}
