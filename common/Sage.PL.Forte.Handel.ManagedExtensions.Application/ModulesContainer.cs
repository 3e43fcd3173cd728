using System.Collections.Generic;
using Sage.PL.Common.Interfaces;

namespace Sage.PL.Forte.Handel.ManagedExtensions.Application
{
    /// <summary>
    /// The modules that registered themselves during the start, in the order they did; the
    /// bootstrapper post-initializes them once every module is initialized.
    /// </summary>
    public class ModulesContainer : IModulesContainer
    {
        private readonly List<object> items = new List<object>();

        public IEnumerable<object> Items => items;

        public void Register(object item)
        {
            if (!items.Contains(item))
            {
                items.Add(item);
            }
        }
    }
}
