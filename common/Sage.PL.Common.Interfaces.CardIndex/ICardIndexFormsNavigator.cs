using System;

namespace Sage.PL.Common.Interfaces.CardIndex
{
    /// <summary>
    /// Opens forms by name: the registered handlers are asked in order of priority until one
    /// opens the form.
    /// </summary>
    public interface ICardIndexFormsNavigator
    {
        void RegisterHandler(Func<OpenEditFormArgs, CardIndexViewOpenResult> handler, int priority);

        void OpenForm(OpenEditFormArgs args);
    }
}
