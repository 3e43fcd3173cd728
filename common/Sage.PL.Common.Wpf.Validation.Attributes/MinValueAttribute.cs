using System;

namespace Sage.PL.Common.Wpf.Validation.Attributes
{
    /// <summary>
    /// The numeric property must be above <see cref="Value"/>, or equal to it when <see cref="CanEqual"/>.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    public class MinValueAttribute : System.ComponentModel.DataAnnotations.ValidationAttribute
    {
        public double Value { get; set; }

        public bool CanEqual { get; set; } = true;

        public override bool IsValid(object value)
        {
            if (value == null)
            {
                return true;
            }
            double number = Convert.ToDouble(value);
            return CanEqual ? number >= Value : number > Value;
        }
    }
}
