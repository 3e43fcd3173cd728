/*
 * Holds one link proxy and one callback for a link client. Client_SetLink ends the previous
 * proxy's link before storing the new one, Client_UseLink passes data to the callback set by
 * Client_SetUseAction, and Client_CloseLink clears both and raises CloseLinkExecuted.
 */
using Sage.PL.App.Interfaces.DTO;
using Sage.PL.App.Interfaces.Links;
using System;

namespace Sage.PL.SODImport.Services
{
    public class LinkClientService : ILinkClient
    {
        /// <summary>
        /// Raised only after Client_CloseLink has cleared the proxy and the callback, so handlers
        /// see the link already dropped.
        /// </summary>
        public event EventHandler CloseLinkExecuted;

        private ILinkClientProxy control_;

        private Action<UseLinkData> UseLinkAction { get; set; }

        public ILinkClientProxy ClientLink { get { return control_; } set { control_ = value; } }

        #region ILinkClient Members

        public void Client_CloseLink(bool activateFrame)
        {
            UseLinkAction = null;
            ClientLink = null;

            if (CloseLinkExecuted != null)
            {
                CloseLinkExecuted(this, new EventArgs());
            }
        }

        public void Client_SetLink(ILinkClientProxy control)
        {
            // EndLink(true) is called on the proxy being replaced, and only if one is set.
            Client_EndLink();
            ClientLink = control;
        }

        public void Client_SetUseAction(Action<UseLinkData> action)
        {
            UseLinkAction = action;
        }

        public void Client_UseLink(UseLinkData data)
        {
            // Does nothing when no callback has been set or after the link was closed.
            UseLinkAction?.Invoke(data);
        }

        #endregion ILinkClient Members

        #region Referencja do kontrolki

        private void Client_EndLink()
        {
            if (ClientLink != null)
            {
                ClientLink.EndLink(true);
            }
        }

        #endregion Referencja do kontrolki
    }
}
