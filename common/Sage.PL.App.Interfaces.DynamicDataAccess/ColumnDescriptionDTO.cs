using System;

namespace Sage.PL.App.Interfaces.DynamicDataAccess
{
    /// <summary>
    /// One column of a dynamic list: the field it reads, its type and how it is shown.
    /// </summary>
    public class ColumnDescriptionDTO
    {
        public string FieldName { get; set; }

        public Type FieldType { get; set; }

        /// <summary>Assembly-qualified name of FieldType, as stored with the list layout.</summary>
        public string FieldTypeName { get; set; }

        public bool IsVisible { get; set; } = true;

        public string HeaderText { get; set; }
    }
}
