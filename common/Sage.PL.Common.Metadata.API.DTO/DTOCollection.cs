using System.Linq;
using System.Xml.Linq;

namespace Sage.PL.Common.Metadata.API.DTO
{
    /// <summary>A list of DTOs of a <see cref="MetadataDTO"/>: the item elements under one element.</summary>
    public class DTOCollection
    {
        private readonly XElement element;
        private readonly string itemName;
        private readonly MetadataDTO root;

        public DTOCollection(XElement element, string itemName, MetadataDTO root)
        {
            this.element = element;
            this.itemName = itemName;
            this.root = root;
        }

        public int Count => element.Elements(itemName).Count();

        /// <summary>Removes every item.</summary>
        public void DeleteAll()
        {
            element.Elements(itemName).Remove();
        }

        /// <summary>Appends a new empty item and returns it.</summary>
        public T AddNew<T>() where T : MetadataDTO, new()
        {
            var item = new XElement(itemName);
            element.Add(item);
            return Bind<T>(item);
        }

        /// <summary>The item at the zero-based position.</summary>
        public T Get<T>(int index) where T : MetadataDTO, new()
        {
            return Bind<T>(element.Elements(itemName).ElementAt(index));
        }

        /// <summary>Every item, in order.</summary>
        public System.Collections.Generic.IEnumerable<T> GetItems<T>() where T : MetadataDTO, new()
        {
            return element.Elements(itemName).Select(Bind<T>).ToList();
        }

        private T Bind<T>(XElement item) where T : MetadataDTO, new()
        {
            var dto = new T();
            dto.Attach(item, root);
            return dto;
        }
    }
}
