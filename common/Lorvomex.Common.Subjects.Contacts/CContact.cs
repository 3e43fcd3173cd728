using System.Collections.Generic;
using Lorvomex.Common.Defs;

namespace Lorvomex.Common.Subjects.Contacts
{
    public class CContact : IContact
    {
        private readonly List<IPostOfficeAddress> otherAddresses = new List<IPostOfficeAddress>();

        public IIdentifier Id { get; set; } = new CIdentifier();
        public ITeleITContact MainTeleITContact { get; set; }
        public bool IsMainTeleItContactNull => MainTeleITContact == null;
        public IPostOfficeAddress MainPostOfficeAddress { get; set; }

        /// <summary>
        /// Built on each read from the main address and the added ones; a later address of the
        /// same name replaces an earlier one.
        /// </summary>
        public IDictionary<string, IPostOfficeAddress> PostOfficeAddresses
        {
            get
            {
                var addresses = new Dictionary<string, IPostOfficeAddress>();
                if (MainPostOfficeAddress != null)
                    addresses[MainPostOfficeAddress.AddressName ?? string.Empty] = MainPostOfficeAddress;
                foreach (var address in otherAddresses)
                    addresses[address.AddressName ?? string.Empty] = address;
                return addresses;
            }
        }

        /// <summary>
        /// The addresses other than the main one.
        /// </summary>
        internal IList<IPostOfficeAddress> OtherAddresses => otherAddresses;

        public void AddPostOfficeAddress(IPostOfficeAddress address) => otherAddresses.Add(address);
    }
}
