/*
 * Contract for contractor objects, tying the subject modules together: identity as an IIdentifier,
 * related contact, person and banking data, and dictionary elements.
 */
using Lorvomex.Common.Defs;
using Lorvomex.Common.StructTree.Struct;
using Lorvomex.Common.Subjects.BankingInfos;
using Lorvomex.Common.Subjects.Contacts;
using Lorvomex.Common.Subjects.Persons;

namespace Lorvomex.Common.Subjects.Contractors
{
    /// <summary>
    /// A contractor as stored: its own fields, main person, contact, banking info, its element
    /// (extended attributes) and its catalog, kind and marker elements.
    /// </summary>
    public interface IContractor
    {
        IIdentifier Id { get; set; }
        string Name { get; set; }
        string Shortcut { get; set; }
        string NIP { get; set; }
        string NIP_UE { get; set; }
        string PESEL { get; set; }
        string REGON { get; set; }
        bool VATPayerActive { get; set; }
        int PersonKind { get; set; }
        bool VIES { get; set; }
        bool LinkedUnit { get; set; }
        bool Active { get; set; }
        string Note { get; set; }
        bool Limit { get; set; }
        decimal LimitAmount { get; set; }
        string LimitCurrency { get; set; }
        bool Negotiation { get; set; }
        IPerson MainPerson { get; set; }
        /// <summary>
        /// On a CContact, PostOfficeAddresses is rebuilt on every read, so entries set in that
        /// dictionary are lost; use AddPostOfficeAddress.
        /// </summary>
        IContact Contact { get; set; }
        /// <summary>
        /// When FBankingInfos.SaveBankingInfo stores this info, stored accounts missing from
        /// Accounts are deleted.
        /// </summary>
        IBankingInfo BankingInfo { get; set; }
        /// <summary>
        /// FElements.SaveElement replaces the element's stored ExtendedAttributes as a whole.
        /// </summary>
        IElement Element { get; set; }
        IElement KatalogKh { get; set; }
        IElement RodzajKh { get; set; }
        IElement ZnacznikKh { get; set; }
    }
}
