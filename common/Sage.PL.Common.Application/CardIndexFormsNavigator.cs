/*
 * Keeps form-opening handlers with their priorities. On each request it calls them from the
 * highest priority down until one returns a result that counts as true; if none does, the request
 * ends without any form opened.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Sage.PL.Common.Interfaces.CardIndex;

namespace Sage.PL.Common.Application
{
    /// <summary>
    /// Opens forms by asking the registered handlers, highest priority first, until one opens the
    /// form.
    /// </summary>
    public class CardIndexFormsNavigator : ICardIndexFormsNavigator
    {
        private readonly List<Tuple<int, Func<OpenEditFormArgs, CardIndexViewOpenResult>>> handlers =
            new List<Tuple<int, Func<OpenEditFormArgs, CardIndexViewOpenResult>>>();

        public void RegisterHandler(Func<OpenEditFormArgs, CardIndexViewOpenResult> handler, int priority)
        {
            handlers.Add(Tuple.Create(priority, handler));
        }

        public void OpenForm(OpenEditFormArgs args)
        {
            // OrderByDescending is a stable sort, so handlers with equal priority run in
            // registration order. ToList takes a snapshot, so a handler registered during this
            // loop is first asked on the next request.
            foreach (var handler in handlers.OrderByDescending(h => h.Item1).Select(h => h.Item2).ToList())
            {
                if (handler(args))
                    return;
            }
        }
    }
}
