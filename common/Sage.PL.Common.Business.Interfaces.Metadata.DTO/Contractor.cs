using Sage.PL.Common.Metadata.API.DTO;

namespace Sage.PL.Common.Business.Interfaces.Metadata.DTO
{
    /// <summary>The contractor card's data as a typed view over its XML.</summary>
    public class Contractor : MetadataDTO
    {
        public DTOField<int> Id => Field<int>(nameof(Id));

        public DTOField<string> Name => Field<string>(nameof(Name));

        public DTOField<string> Shortcut => Field<string>(nameof(Shortcut));

        public DTOField<string> Nip => Field<string>(nameof(Nip));

        public DTOField<string> Regon => Field<string>(nameof(Regon));

        public DTOField<string> Pesel => Field<string>(nameof(Pesel));

        public DTOField<bool> VatPayerActive => Field<bool>(nameof(VatPayerActive));

        public DTOField<bool> Vies => Field<bool>(nameof(Vies));

        public DTOField<string> WLCheckStatus => Field<string>(nameof(WLCheckStatus));

        public DTOField<string> WLValidAt => Field<string>(nameof(WLValidAt));

        public Address MainAddress => Part<Address>(nameof(MainAddress));

        public Address CorespondenceAddress => Part<Address>(nameof(CorespondenceAddress));

        public ContactPerson ContactPerson => Part<ContactPerson>(nameof(ContactPerson));

        public DTOCollection BankAccounts => Collection(nameof(BankAccounts), nameof(BankAccount));
    }
}
