using System.Collections;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;

namespace Sage.PL.Common.Tools.Export
{
    /// <summary>
    /// Writes grid rows to a text file Excel opens (tab-separated, UTF-8 with BOM): a header row of
    /// the column captions, then one row per item with the values of the named fields.
    /// </summary>
    public static class GridDataExporter
    {
        public static void Export(IEnumerable rows, string[] fieldNames, string[] captions, string path)
        {
            var text = new StringBuilder();
            text.AppendLine(string.Join("\t", captions.Select(Clean)));
            foreach (var row in rows)
            {
                var type = row.GetType();
                text.AppendLine(string.Join("\t", fieldNames.Select(f =>
                    Clean(System.Convert.ToString(type.GetProperty(f)?.GetValue(row), CultureInfo.CurrentCulture)))));
            }
            File.WriteAllText(path, text.ToString(), new UTF8Encoding(true));
        }

        private static string Clean(string value)
        {
            return (value ?? string.Empty).Replace('\t', ' ').Replace('\r', ' ').Replace('\n', ' ');
        }
    }
}
