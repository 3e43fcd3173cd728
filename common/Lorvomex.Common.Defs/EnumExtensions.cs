using System;
using System.ComponentModel;
using System.Reflection;

namespace Lorvomex.Common.Defs
{
    /// <summary>Reads the display text of an enum value.</summary>
    public static class EnumExtensions
    {
        /// <summary>
        /// The text of the value's <see cref="DescriptionAttribute"/>, or the value's name when it
        /// has none.
        /// </summary>
        public static string GetDescription(this Enum value)
        {
            // Values named twice (aliases) take the description of whichever name carries one.
            foreach (var field in value.GetType().GetFields(BindingFlags.Public | BindingFlags.Static))
            {
                var attribute = field.GetCustomAttribute<DescriptionAttribute>();
                if (attribute != null && Equals(field.GetValue(null), value))
                {
                    return attribute.Description;
                }
            }
            return value.ToString();
        }
    }
}
