/*
 * Keeps in-memory dictionaries and their elements in one list, locked on that list, so SetElements
 * and the lookups can run on different threads. SetElements replaces an earlier entry with the
 * same guid and shortcut. Each lookup returns the elements of every entry that matches by shortcut
 * or by guid, copied into a new list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Sage.PL.Common.Metadata.API.DTO;
using Sage.PL.Common.Metadata.API.Repositories;

namespace Sage.PL.Common.Metadata.ApplicationLayer.Server.Repositories
{
    /// <summary>Dictionaries held in memory: set by the program, read by shortcut or guid like stored ones.</summary>
    public class MemoryElementsRepository : IMemoryElementsRepository, IDictionaryElementsRepository
    {
        private readonly List<Tuple<MemoryDictionary, List<MemoryDictionaryElement>>> dictionaries = new List<Tuple<MemoryDictionary, List<MemoryDictionaryElement>>>();

        public void SetElements(MemoryDictionary dictionary, IEnumerable<MemoryDictionaryElement> elements)
        {
            lock (dictionaries)
            {
                // An entry is replaced only when both guid and shortcut match; one that shares
                // just the guid stays, and its elements are then returned together with the new
                // ones.
                dictionaries.RemoveAll(d => d.Item1.Guid == dictionary.Guid && d.Item1.Shortcut == dictionary.Shortcut);
                dictionaries.Add(Tuple.Create(dictionary, elements.ToList()));
            }
        }

        public IEnumerable<DictionaryElement> GetElements(string dictShortcut, bool readExtendedAttributes)
        {
            return Find(d => d.Shortcut == dictShortcut);
        }

        public IEnumerable<DictionaryElement> GetElements(Guid dictGuid, bool readExtendedAttributes = true)
        {
            return Find(d => d.Guid == dictGuid);
        }

        private IEnumerable<DictionaryElement> Find(Func<MemoryDictionary, bool> match)
        {
            lock (dictionaries)
            {
                return dictionaries.Where(d => match(d.Item1)).SelectMany(d => d.Item2).Cast<DictionaryElement>().ToList();
            }
        }
    }
}
