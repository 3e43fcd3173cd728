using System;
using System.Linq;

namespace Sage.PL.Common.Metadata.API.Tools
{
    /// <summary>Names of the create/read/update/delete operations that the main service handles itself.</summary>
    public static class CRUDOperations
    {
        public static readonly string[] Names = { "New", "Create", "Read", "Update", "Delete" };

        public static bool IsCRUD(string operationName)
        {
            return Names.Contains(operationName, StringComparer.Ordinal);
        }
    }
}
