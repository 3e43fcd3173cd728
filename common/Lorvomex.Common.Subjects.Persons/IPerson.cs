/*
 * Read-write contract for a person: identifier, first name and surname.
 */
using Lorvomex.Common.Defs;

namespace Lorvomex.Common.Subjects.Persons
{
    public interface IPerson
    {
        IIdentifier Id { get; set; }
        string Firstname { get; set; }
        string Surname { get; set; }
    }
}
