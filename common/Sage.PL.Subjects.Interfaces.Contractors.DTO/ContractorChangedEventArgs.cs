/*
 * Event data naming the changed contractors, exposed through getter-only properties. The single-id
 * constructor wraps its id in a one-element list and chains to the list constructor.
 */
using System.Collections.Generic;
using Sage.PL.Subjects.Interfaces.Contractors.Enum;

namespace Sage.PL.Subjects.Interfaces.Contractors.DTO
{
    /// <summary>
    /// Contractors changed: their ids, the kind of change and whether this session made it.
    /// </summary>
    public class ContractorChangedEventArgs
    {
        public ContractorChangedEventArgs(int contractorId, SubjectChangeType changeType, bool localChange)
            : this(new List<int> { contractorId }, changeType, localChange)
        {
        }

        public ContractorChangedEventArgs(List<int> contractorsIds, SubjectChangeType changeType, bool localChange)
        {
            // The caller's list is stored as given, not copied, so later changes to it show
            // through ContractorsIds.
            ContractorsIds = contractorsIds;
            ChangeType = changeType;
            LocalChange = localChange;
        }

        public IList<int> ContractorsIds { get; }

        public SubjectChangeType ChangeType { get; }

        public bool LocalChange { get; }
    }
}
