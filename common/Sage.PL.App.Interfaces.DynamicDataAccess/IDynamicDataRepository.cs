using System;
using System.Data.Entity.Core.Objects;
using System.Linq;

namespace Sage.PL.App.Interfaces.DynamicDataAccess
{
    /// <summary>
    /// Reads a database view or table-valued function whose columns are known only at run time
    /// (e.g. the additional-field columns of a list): a data class is built from a base type and the
    /// extra columns.
    /// </summary>
    public interface IDynamicDataRepository
    {
        /// <summary>Name of the view (or function) read by GetDynamicDb.</summary>
        string DataClassName { get; set; }

        /// <summary>Sets the view or function read by GetDataQueryable.</summary>
        /// <param name="dataSourceName">Name of the view or table-valued function.</param>
        /// <param name="dataSourceSchema">Its schema, e.g. "HM".</param>
        /// <param name="parameters">Parameters of the function; null for a view.</param>
        /// <param name="extraColumns">Columns beside the properties of the base type.</param>
        /// <param name="baseType">Type whose properties are the fixed columns.</param>
        void Initialize(string dataSourceName, string dataSourceSchema, ObjectParameter[] parameters,
            ColumnDescriptionDTO[] extraColumns, Type baseType);

        IQueryable GetDataQueryable();

        IDynamicDbBase GetDynamicDb();
    }
}
