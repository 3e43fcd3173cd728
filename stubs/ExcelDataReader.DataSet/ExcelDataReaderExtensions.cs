// Stand-in for the ExcelDataReader.DataSet extension (not served): the sheets of a reader as the tables of a DataSet.
using System;
using System.Data;

namespace ExcelDataReader
{
    /// <summary>
    /// Reads every sheet of an ExcelDataReader into a table of a DataSet.
    /// </summary>
    public static class ExcelDataReaderExtensions
    {
        /// <summary>
        /// One table per sheet, named after it, with one row per sheet row. With UseHeaderRow the
        /// first row names the columns (an empty name becomes "Column" and its position, a repeated
        /// one gets "_" and a number); else the columns are named Column0, Column1, ...
        /// </summary>
        public static DataSet AsDataSet(this IExcelDataReader reader, ExcelDataSetConfiguration configuration = null)
        {
            var dataSet = new DataSet();
            do
            {
                var tableConfiguration = configuration?.ConfigureDataTable?.Invoke(reader) ?? new ExcelDataTableConfiguration();
                dataSet.Tables.Add(ReadSheet(reader, tableConfiguration));
            }
            while (reader.NextResult());
            return dataSet;
        }

        private static DataTable ReadSheet(IExcelDataReader reader, ExcelDataTableConfiguration configuration)
        {
            var table = new DataTable(reader.Name);
            bool first = true;
            while (reader.Read())
            {
                if (first)
                {
                    first = false;
                    for (int i = 0; i < reader.FieldCount; i++)
                    {
                        string name = configuration.UseHeaderRow ? Convert.ToString(reader.GetValue(i)) : null;
                        table.Columns.Add(UniqueName(table, string.IsNullOrEmpty(name) ? "Column" + i : name), typeof(object));
                    }
                    if (configuration.UseHeaderRow)
                        continue;
                }
                var row = table.NewRow();
                for (int i = 0; i < reader.FieldCount && i < table.Columns.Count; i++)
                    row[i] = reader.GetValue(i) ?? DBNull.Value;
                table.Rows.Add(row);
            }
            return table;
        }

        private static string UniqueName(DataTable table, string name)
        {
            string unique = name;
            for (int n = 1; table.Columns.Contains(unique); n++)
                unique = name + "_" + n;
            return unique;
        }
    }
}
