using System;
using Sage.PL.App.Interfaces.DTO;

namespace Sage.PL.App.Interfaces.Links
{
    /// <summary>The form side of a link: it asks a list for a record and gets the choice through its use action.</summary>
    public interface ILinkClient
    {
        void Client_SetLink(ILinkClientProxy control);

        void Client_SetUseAction(Action<UseLinkData> action);

        void Client_UseLink(UseLinkData data);

        void Client_CloseLink(bool activateFrame);
    }
}
