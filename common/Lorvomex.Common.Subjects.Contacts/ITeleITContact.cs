/*
 * Each property maps to the same-named column of the contact row that FContractors writes and
 * reads back.
 */
using Lorvomex.Common.Defs;

namespace Lorvomex.Common.Subjects.Contacts
{
    /// <summary>
    /// Telephone, e-mail and web contact data.
    /// </summary>
    public interface ITeleITContact
    {
        string Email1 { get; set; }
        string Facebook { get; set; }
        string Fax { get; set; }
        string Telex { get; set; }
        string Telephone1 { get; set; }
        string Telephone2 { get; set; }
        string WWW { get; set; }
    }
}
