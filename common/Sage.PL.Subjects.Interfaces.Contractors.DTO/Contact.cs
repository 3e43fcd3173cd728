/*
 * Plain data holder for a contractor's contact channels, identified by an int id and a Guid. It
 * has no logic, and each string stays null until set.
 */
using System;

namespace Sage.PL.Subjects.Interfaces.Contractors.DTO
{
    /// <summary>
    /// The contractor's main telephone, e-mail and web contact.
    /// </summary>
    public class Contact
    {
        public int Id { get; set; }
        public Guid Guid { get; set; }
        public string Email { get; set; }
        public string Facebook { get; set; }
        public string Fax { get; set; }
        public string Telex { get; set; }
        public string Telephone1 { get; set; }
        public string Telephone2 { get; set; }
        public string Website { get; set; }
    }
}
