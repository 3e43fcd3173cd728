/*
 * States of a contractor; Active is the default value.
 */
namespace Sage.PL.Subjects.Interfaces.Contractors.Enum
{
    public enum ContractorStatus
    {
        Active,
        Deactivated
    }
}
