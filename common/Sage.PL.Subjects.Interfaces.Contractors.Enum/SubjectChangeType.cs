/*
 * Kinds of subject change; None is the default value.
 */
namespace Sage.PL.Subjects.Interfaces.Contractors.Enum
{
    public enum SubjectChangeType
    {
        None,
        Created,
        Updated,
        Deleted
    }
}
