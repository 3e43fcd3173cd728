using System;
using System.Collections;
using System.ComponentModel;
using System.Linq;

namespace Sage.PL.Common.Wpf.Validation.Attributes
{
    /// <summary>
    /// The collection property is invalid when one of its items reports an error (IDataErrorInfo.Error).
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    public class CollectionHasErrorsAttribute : System.ComponentModel.DataAnnotations.ValidationAttribute
    {
        public override bool IsValid(object value)
        {
            return !(value is IEnumerable items)
                || items.OfType<IDataErrorInfo>().All(item => string.IsNullOrEmpty(item.Error));
        }
    }
}
