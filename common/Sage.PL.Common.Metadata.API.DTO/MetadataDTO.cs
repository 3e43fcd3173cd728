using System.Collections.Generic;
using System.Xml.Linq;

namespace Sage.PL.Common.Metadata.API.DTO
{
    /// <summary>
    /// Base of the typed views over operation data: a DTO reads and writes the child elements of
    /// one XML element, named after its properties. Messages added to any field of a DTO tree are
    /// collected on its root.
    /// </summary>
    public abstract class MetadataDTO
    {
        private readonly Dictionary<string, object> parts = new Dictionary<string, object>();
        private readonly List<DataFieldMessage> messages = new List<DataFieldMessage>();
        private MetadataDTO root;

        /// <summary>The element this DTO is bound to.</summary>
        public XElement Element { get; private set; }

        /// <summary>The messages added to the fields of this DTO tree.</summary>
        public List<DataFieldMessage> Messages => (root ?? this).messages;

        /// <summary>Binds the DTO to an element; a DTO inside another passes the outer root.</summary>
        public void Attach(XElement element, MetadataDTO rootDto = null)
        {
            Element = element;
            root = rootDto;
            parts.Clear();
        }

        protected DTOField<T> Field<T>(string name)
        {
            return (DTOField<T>)GetPart(name, () => new DTOField<T>(this, name));
        }

        protected TDto Part<TDto>(string name) where TDto : MetadataDTO, new()
        {
            return (TDto)GetPart(name, () =>
            {
                var dto = new TDto();
                dto.Attach(GetOrCreateChild(name), root ?? this);
                return dto;
            });
        }

        protected DTOCollection Collection(string name, string itemName)
        {
            return (DTOCollection)GetPart(name, () => new DTOCollection(GetOrCreateChild(name), itemName, root ?? this));
        }

        internal XElement GetOrCreateChild(string name)
        {
            var child = Element.Element(name);
            if (child == null)
            {
                child = new XElement(name);
                Element.Add(child);
            }
            return child;
        }

        private object GetPart(string name, System.Func<object> create)
        {
            if (!parts.TryGetValue(name, out var part))
            {
                parts[name] = part = create();
            }
            return part;
        }
    }
}
