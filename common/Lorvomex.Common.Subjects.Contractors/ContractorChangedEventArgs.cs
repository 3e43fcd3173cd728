using System.Collections.Generic;
using System.Linq;
using Lorvomex.Common.Defs;

namespace Lorvomex.Common.Subjects.Contractors
{
    /// <summary>
    /// Notification of changed contractors: IdsList holds every changed id, ContractorId the
    /// first.
    /// </summary>
    public class ContractorChangedEventArgs : DataChangedEventArgs
    {
        public ContractorChangedEventArgs(DataChangeType changeType, IList<IIdentifier> idsList,
            RemoteNotification remoteNotification = null)
            : base(changeType, remoteNotification)
        {
            IdsList = idsList;
        }

        public IList<IIdentifier> IdsList { get; }

        public IIdentifier ContractorId => IdsList.FirstOrDefault();
    }
}
