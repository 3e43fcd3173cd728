using System;
using System.Collections.Generic;
using System.Linq;

namespace Sage.PL.Common.Business.Infrastructure.Attachments.Repositories
{
    /// <summary>
    /// Which files may be stored as attachments. Programs and scripts are refused with their own
    /// message; other unlisted formats are refused silently and reported together afterwards.
    /// </summary>
    public class FileFormatChecker
    {
        private static readonly string[] Accepted =
        {
            ".pdf", ".txt", ".rtf", ".doc", ".docx", ".odt", ".xls", ".xlsx", ".ods", ".csv", ".xml", ".html", ".htm",
            ".jpg", ".jpeg", ".png", ".gif", ".bmp", ".tif", ".tiff", ".zip", ".7z", ".rar", ".eml", ".msg"
        };

        private static readonly string[] Executable = { ".exe", ".com", ".bat", ".cmd", ".msi", ".scr", ".vbs", ".js", ".ps1", ".dll" };

        /// <summary>The open-file dialog filter: all accepted formats first, then every file.</summary>
        public static string FileFiltersAll =>
            "Obsługiwane pliki|" + string.Join(";", Accepted.Select(e => "*" + e)) + "|Wszystkie pliki (*.*)|*.*";

        public bool CheckIfFormatIsOk(string extension, out string errorMessage)
        {
            errorMessage = string.Empty;
            var normalized = (extension ?? string.Empty).ToLowerInvariant();
            if (Executable.Contains(normalized))
            {
                errorMessage = $"Pliki wykonywalne ({normalized}) nie mogą być zapisane jako załączniki.";
                return false;
            }
            return Accepted.Contains(normalized);
        }

        public string PrepareAndGetFormatedErrorMessage(List<string> fileNames)
        {
            return "Nieobsługiwany format plików:" + Environment.NewLine + string.Join(Environment.NewLine, fileNames);
        }
    }
}
