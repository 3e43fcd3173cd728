using System;

namespace Sage.PL.Common.Metadata.API.Events
{
    /// <summary>A change of data of one kind (its data name), with the changed object when known.</summary>
    public class DataNotificationEventArgs : EventArgs
    {
        public DataNotificationEventArgs(string dataName, object relatedData = null)
        {
            DataName = dataName;
            RelatedData = relatedData;
        }

        public string DataName { get; private set; }

        public object RelatedData { get; private set; }
    }
}
