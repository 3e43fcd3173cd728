// Stand-in for the ExcelDataReader.DataSet extension (not served): how one sheet is read into a table.
namespace ExcelDataReader
{
    /// <summary>
    /// How one sheet is read into a DataTable.
    /// </summary>
    public class ExcelDataTableConfiguration
    {
        /// <summary>The first row gives the column names instead of being a data row.</summary>
        public bool UseHeaderRow { get; set; }
    }
}
