using System.Collections;
using System.Collections.Generic;

namespace Lorvomex.Common.Defs
{
    /// <summary>
    /// Rows read by a facade, enumerated in the order they were read.
    /// </summary>
    public class DREnumerable<T> : IEnumerable<T>
    {
        private readonly List<T> items;

        public DREnumerable(IEnumerable<T> items)
        {
            this.items = new List<T>(items);
        }

        public int Count => items.Count;

        public IEnumerator<T> GetEnumerator() => items.GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => items.GetEnumerator();
    }
}
