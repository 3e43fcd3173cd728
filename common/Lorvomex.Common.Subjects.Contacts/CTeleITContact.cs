/*
 * A plain tele/IT contact record; FContractors stores its fields flat in the contact row and reads
 * them back only when HasTeleIT is set.
 */
namespace Lorvomex.Common.Subjects.Contacts
{
    public class CTeleITContact : ITeleITContact
    {
        public string Email1 { get; set; }
        public string Facebook { get; set; }
        public string Fax { get; set; }
        public string Telex { get; set; }
        public string Telephone1 { get; set; }
        public string Telephone2 { get; set; }
        public string WWW { get; set; }
    }
}
