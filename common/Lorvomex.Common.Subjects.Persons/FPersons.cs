using Lorvomex.Common.Defs;

namespace Lorvomex.Common.Subjects.Persons
{
    /// <summary>
    /// Persons; a new one is stored with the contractor that holds it.
    /// </summary>
    public static class FPersons
    {
        public static IResult NewPerson(out IPerson person)
        {
            person = new CPerson { Firstname = string.Empty, Surname = string.Empty };
            return CResult.Ok("NewPerson");
        }
    }
}
