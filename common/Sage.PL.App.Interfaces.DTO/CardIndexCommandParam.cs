using System.Collections.Generic;
using System.Linq;

namespace Sage.PL.App.Interfaces.DTO
{
    /// <summary>
    /// Parameter of a card-index command: the current row, the selected rows (sources) and the
    /// services the card index offers through GetInterface.
    /// </summary>
    public class CardIndexCommandParam
    {
        private readonly List<object> services = new List<object>();
        private List<object> sources = new List<object>();

        /// <summary>Id of the current row; null when there is none.</summary>
        public int? CurrentItemId { get; set; }

        /// <summary>The current row.</summary>
        public object CurrentItem { get; set; }

        /// <summary>The selected rows, or their ids.</summary>
        public IEnumerable<object> Sources => sources;

        public void SetSources(IEnumerable<object> newSources)
        {
            sources = newSources?.ToList() ?? new List<object>();
        }

        /// <summary>Offers a service of the card index (e.g. its grid or its export).</summary>
        public void AddInterface(object service)
        {
            services.Add(service);
        }

        /// <summary>The first offered service of type T, or null.</summary>
        public T GetInterface<T>() where T : class
        {
            return services.OfType<T>().FirstOrDefault();
        }
    }
}
