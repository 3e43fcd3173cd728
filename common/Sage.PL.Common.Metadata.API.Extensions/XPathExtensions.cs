using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using System.Xml.XPath;

namespace Sage.PL.Common.Metadata.API.Extensions
{
    /// <summary>Builds and splits the data paths ("/Contractor/BankAccounts") that operations are keyed by.</summary>
    public static class XPathExtensions
    {
        public const string Root = "/";

        public const string Separator = "/";

        /// <summary>Joins path parts with the separator, without doubling it: ("/A", "B") gives "/A/B".</summary>
        public static string Join(params string[] parts)
        {
            var result = string.Empty;
            foreach (var part in parts.Where(p => !string.IsNullOrEmpty(p)))
            {
                result = result.Length == 0 ? part : result.TrimEnd('/') + Separator + part.TrimStart('/');
            }
            return result;
        }

        public static string Join<T>(this T[] parts)
        {
            return Join(parts.Select(p => Convert.ToString(p)).ToArray());
        }

        /// <summary>Joins the parts into an absolute path: ("Contractor", "BankAccounts") gives "/Contractor/BankAccounts".</summary>
        public static string JoinWithRoot(params string[] parts)
        {
            return Root + Join(parts).TrimStart('/');
        }

        public static string JoinWithRoot<T>(this T[] parts)
        {
            return JoinWithRoot(parts.Select(p => Convert.ToString(p)).ToArray());
        }

        /// <summary>The path without its last element: "/A/B/C" gives "/A/B".</summary>
        public static string Parent(this string xPath)
        {
            var index = xPath.TrimEnd('/').LastIndexOf(Separator, StringComparison.Ordinal);
            return index <= 0 ? Root : xPath.Substring(0, index);
        }

        public static string GetLastElement(this string xPath)
        {
            var trimmed = xPath.TrimEnd('/');
            return trimmed.Substring(trimmed.LastIndexOf(Separator, StringComparison.Ordinal) + 1);
        }

        /// <summary>The absolute path of an element in its document, by element names.</summary>
        public static string GetXPath(this XElement element)
        {
            return JoinWithRoot(element.AncestorsAndSelf().Reverse().Select(e => e.Name.LocalName).ToArray());
        }

        /// <summary>The element at the given path, read from the element's document.</summary>
        public static XElement GetElement(this XElement element, string xPath)
        {
            return element.XPathSelectElement(xPath);
        }

        public static DTO.DataOperation GetOperationByName(this IEnumerable<DTO.DataOperation> operations, string operationName)
        {
            return operations?.FirstOrDefault(o => o.OperationName == operationName);
        }
    }
}
