using System.Collections.Generic;
using Lorvomex.Common.Defs;

namespace Lorvomex.Common.Subjects.Contacts
{
    /// <summary>
    /// Contact data: the main tele/IT contact and the postal addresses, the main one among them.
    /// </summary>
    public interface IContact
    {
        IIdentifier Id { get; set; }
        ITeleITContact MainTeleITContact { get; set; }
        bool IsMainTeleItContactNull { get; }
        IPostOfficeAddress MainPostOfficeAddress { get; set; }

        /// <summary>
        /// Every postal address by its name, the main one included.
        /// </summary>
        IDictionary<string, IPostOfficeAddress> PostOfficeAddresses { get; }

        void AddPostOfficeAddress(IPostOfficeAddress address);
    }
}
