/*
 * Mutable IPerson record whose Id starts as a new CIdentifier rather than null.
 */
using Lorvomex.Common.Defs;

namespace Lorvomex.Common.Subjects.Persons
{
    public class CPerson : IPerson
    {
        public IIdentifier Id { get; set; } = new CIdentifier();
        public string Firstname { get; set; }
        public string Surname { get; set; }
    }
}
