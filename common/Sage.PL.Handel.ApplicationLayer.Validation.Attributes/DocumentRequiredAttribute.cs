using System;
using System.ComponentModel.DataAnnotations;
using Sage.PL.Handel.ApplicationLayer.Providers;

namespace Sage.PL.Handel.ApplicationLayer.Validation.Attributes
{
    /// <summary>The value must be given: not null, not empty text and not zero.</summary>
    [AttributeUsage(AttributeTargets.Property)]
    public class DocumentRequiredAttribute : ValidationAttribute
    {
        /// <summary>Key of the message text in the application's texts; used instead of ErrorMessage when set.</summary>
        public string ErrorMessageFormatKey { get; set; }

        public override bool IsValid(object value)
        {
            if (value == null)
            {
                return false;
            }
            if (value is string text)
            {
                return text.Trim().Length > 0;
            }
            if (value is int number)
            {
                return number != 0;
            }
            return true;
        }

        public override string FormatErrorMessage(string name)
        {
            return ErrorMessageFormatKey != null ? AppResourcesProvider.Language[ErrorMessageFormatKey] : base.FormatErrorMessage(name);
        }
    }
}
