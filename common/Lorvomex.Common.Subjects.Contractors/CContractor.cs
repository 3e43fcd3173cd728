/*
 * A plain contractor record that FContractors maps to and from one contractor row. The scalar
 * properties are columns of the same name. MainPerson, Contact, BankingInfo and Element are linked
 * by guid, and KatalogKh, RodzajKh and ZnacznikKh by element int id. SaveContractor writes the
 * person, contact and element itself, but for BankingInfo only its link, and it overwrites
 * Element.Title with Name.
 */
using Lorvomex.Common.Defs;
using Lorvomex.Common.StructTree.Struct;
using Lorvomex.Common.Subjects.BankingInfos;
using Lorvomex.Common.Subjects.Contacts;
using Lorvomex.Common.Subjects.Persons;

namespace Lorvomex.Common.Subjects.Contractors
{
    /// <summary>
    /// A contractor; a new one (id 0) is active and is inserted by FContractors.SaveContractor.
    /// </summary>
    public class CContractor : IContractor
    {
        public IIdentifier Id { get; set; } = new CIdentifier();
        public string Name { get; set; }
        public string Shortcut { get; set; }
        public string NIP { get; set; }
        public string NIP_UE { get; set; }
        public string PESEL { get; set; }
        public string REGON { get; set; }
        public bool VATPayerActive { get; set; }
        public int PersonKind { get; set; }
        public bool VIES { get; set; }
        public bool LinkedUnit { get; set; }
        public bool Active { get; set; } = true;
        public string Note { get; set; }
        public bool Limit { get; set; }
        public decimal LimitAmount { get; set; }
        public string LimitCurrency { get; set; }
        public bool Negotiation { get; set; }
        public IPerson MainPerson { get; set; }
        public IContact Contact { get; set; }
        public IBankingInfo BankingInfo { get; set; }
        public IElement Element { get; set; }
        public IElement KatalogKh { get; set; }
        public IElement RodzajKh { get; set; }
        public IElement ZnacznikKh { get; set; }
    }
}
