using System;

namespace Sage.PL.Handel.Interfaces.Helpers
{
    /// <summary>
    /// What a new document form is opened with: the form's name and the check run just before.
    /// </summary>
    public class NewDocumentContext
    {
        public NewDocumentContext(string formName)
        {
            FormName = formName;
        }

        /// <summary>Name of the form, e.g. "Zamówienie własne".</summary>
        public string FormName { get; }

        /// <summary>Whether the document may be created now; null allows it.</summary>
        public Func<bool> VerifyAccess { get; set; }
    }
}
