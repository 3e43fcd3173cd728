using System.Linq;
using System.Text;

namespace Sage.PL.Common.Metadata.API.Tools
{
    /// <summary>Copies objects property by property and makes property names from free-text names.</summary>
    public static class ObjectHelper
    {
        /// <summary>Copies every public readable property of the source that the target has writable under the same name and type.</summary>
        public static void CopyProperties(object target, object source)
        {
            var targetType = target.GetType();
            foreach (var property in source.GetType().GetProperties().Where(p => p.CanRead && p.GetIndexParameters().Length == 0))
            {
                var targetProperty = targetType.GetProperty(property.Name);
                if (targetProperty != null && targetProperty.CanWrite && targetProperty.PropertyType.IsAssignableFrom(property.PropertyType))
                {
                    targetProperty.SetValue(target, property.GetValue(source));
                }
            }
        }

        /// <summary>
        /// A property name from a free-text name: words joined with their first letters upper-cased,
        /// other characters dropped, "_" before a leading digit. "Typ atrybutu JPK V7" gives
        /// "TypAtrybutuJPKV7".
        /// </summary>
        public static string MakePropertyName(string name)
        {
            var sb = new StringBuilder();
            var upper = true;
            foreach (var c in name ?? string.Empty)
            {
                if (char.IsLetterOrDigit(c) || c == '_')
                {
                    sb.Append(upper ? char.ToUpperInvariant(c) : c);
                    upper = false;
                }
                else
                {
                    upper = true;
                }
            }
            if (sb.Length == 0 || char.IsDigit(sb[0]))
            {
                sb.Insert(0, '_');
            }
            return sb.ToString();
        }
    }
}
