using System.Collections.Generic;

namespace Sage.PL.Common.Interfaces.Validation
{
    /// <summary>Messages collected by a check, shown to the user as a list.</summary>
    public class ValidationResult
    {
        public List<string> Errors { get; set; } = new List<string>();

        public bool IsValid => Errors == null || Errors.Count == 0;
    }
}
