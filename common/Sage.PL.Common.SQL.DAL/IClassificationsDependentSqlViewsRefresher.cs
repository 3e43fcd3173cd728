using System;

namespace Sage.PL.Common.SQL.DAL
{
    /// <summary>
    /// Refreshes the SQL views and functions whose columns come from a classification definition
    /// when that definition changes.
    /// </summary>
    public interface IClassificationsDependentSqlViewsRefresher
    {
        /// <param name="sqlViewName">Full name of the view, e.g. "[HM].[ContractorsBaseCFView]".</param>
        void RegisterSqlViewClassificationDefDependency(string sqlViewName, Guid classificationDefinitionGuid);

        /// <param name="sqlFunctionName">Full name of the function, e.g. "[HM].[ft_ProductsShortCFInventoryState]".</param>
        void RegisterSqlFunctionClassificationDefDependency(string sqlFunctionName, Guid classificationDefinitionGuid);

        /// <summary>Refreshes everything registered for the definition.</summary>
        void Refresh(Guid classificationDefinitionGuid);
    }
}
