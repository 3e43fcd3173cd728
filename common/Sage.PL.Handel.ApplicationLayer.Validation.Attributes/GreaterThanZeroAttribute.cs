using System;
using System.ComponentModel.DataAnnotations;
using Sage.PL.Handel.ApplicationLayer.Providers;

namespace Sage.PL.Handel.ApplicationLayer.Validation.Attributes
{
    /// <summary>The number must be greater than zero.</summary>
    [AttributeUsage(AttributeTargets.Property)]
    public class GreaterThanZeroAttribute : ValidationAttribute
    {
        /// <summary>Key of the message text in the application's texts; used instead of ErrorMessage when set.</summary>
        public string ErrorMessageFormatKey { get; set; }

        public override bool IsValid(object value)
        {
            return value != null && Convert.ToDecimal(value) > 0;
        }

        public override string FormatErrorMessage(string name)
        {
            return ErrorMessageFormatKey != null ? AppResourcesProvider.Language[ErrorMessageFormatKey] : base.FormatErrorMessage(name);
        }
    }
}
