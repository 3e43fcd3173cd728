// Stand-in for the ExcelDataReader.DataSet extension (not served): how a workbook is read into a DataSet.
using System;

namespace ExcelDataReader
{
    /// <summary>
    /// How a workbook is read into a DataSet.
    /// </summary>
    public class ExcelDataSetConfiguration
    {
        /// <summary>Gives, per sheet, how the sheet is read into its table; null reads every sheet with the defaults.</summary>
        public Func<IExcelDataReader, ExcelDataTableConfiguration> ConfigureDataTable { get; set; }
    }
}
