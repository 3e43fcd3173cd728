using System.Collections.Generic;
using System.Linq;

namespace Sage.PL.Common.Interfaces.CardIndex
{
    /// <summary>
    /// A request to open a form (e.g. "Towar") in a state, for the rows given as sources, with
    /// named parameters.
    /// </summary>
    public class OpenEditFormArgs
    {
        /// <summary>Opens the form's list with no record chosen.</summary>
        public OpenEditFormArgs(string formName)
            : this(formName, default(FormState), null)
        {
        }

        public OpenEditFormArgs(string formName, FormState formState, IEnumerable<object> sources)
        {
            FormName = formName;
            FormState = formState;
            Sources = sources?.ToList() ?? new List<object>();
            ItemId = Sources.Select(ToId).FirstOrDefault(id => id != 0);
        }

        public string FormName { get; }

        public FormState FormState { get; set; }

        /// <summary>The rows (or their ids) the form is opened for.</summary>
        public IList<object> Sources { get; }

        /// <summary>Id of the item opened; the first id among the sources unless set.</summary>
        public int ItemId { get; set; }

        /// <summary>Filter of the list to open, when a list is requested.</summary>
        public string FilterString { get; set; }

        public PreferredViewVisibility PreferredVisibility { get; set; }

        public Dictionary<string, object> NamedParams { get; } = new Dictionary<string, object>();

        public object this[string name]
        {
            get { return NamedParams.TryGetValue(name, out var value) ? value : null; }
            set { NamedParams[name] = value; }
        }

        private static int ToId(object source)
        {
            if (source is int id)
                return id;
            var property = source?.GetType().GetProperty("Id");
            return property?.GetValue(source) is int propertyId ? propertyId : 0;
        }
    }
}
