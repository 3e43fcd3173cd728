/*
 * A plain postal address record. AddressName is the key under which CContact.PostOfficeAddresses
 * lists it, with null counting as empty, so two addresses of one name replace each other there.
 */
using Lorvomex.Common.Defs;

namespace Lorvomex.Common.Subjects.Contacts
{
    public class CPostOfficeAddress : IPostOfficeAddress
    {
        public IIdentifier Id { get; set; } = new CIdentifier();
        public string AddressName { get; set; }
        public string Country { get; set; }
        public string Province { get; set; }
        public string Place { get; set; }
        public string Street { get; set; }
        public string HouseNo { get; set; }
        public string ApartmentNo { get; set; }
        public string PostCode { get; set; }
        public string PostOffice { get; set; }
    }
}
