using System;

namespace Sage.PL.Common.Wpf.Validation.Attributes
{
    /// <summary>
    /// The property must have a value: not null, and not empty or white space for a string.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    public class RequiredAttribute : System.ComponentModel.DataAnnotations.ValidationAttribute
    {
        public override bool IsValid(object value)
        {
            return value is string text ? !string.IsNullOrWhiteSpace(text) : value != null;
        }
    }
}
