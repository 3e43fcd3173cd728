/*
 * The postal address of a contact; AddressName keys it in IContact.PostOfficeAddresses, and
 * FContractors saves each field to the column of the same name.
 */
using Lorvomex.Common.Defs;

namespace Lorvomex.Common.Subjects.Contacts
{
    public interface IPostOfficeAddress
    {
        IIdentifier Id { get; set; }
        string AddressName { get; set; }
        string Country { get; set; }
        string Province { get; set; }
        string Place { get; set; }
        string Street { get; set; }
        string HouseNo { get; set; }
        string ApartmentNo { get; set; }
        string PostCode { get; set; }
        string PostOffice { get; set; }
    }
}
