/*
 * Owner key that selects contractor tags in the cached tag repository and filters its cleanup
 * events.
 */
namespace Sage.PL.Forte.Subjects.DAL.Repositories
{
    public static class TagOwnerName
    {
        public const string Contractor = "Contractor";
    }
}
