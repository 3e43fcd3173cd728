namespace Sage.PL.App.Interfaces.Links
{
    /// <summary>The list (card index) side of a link between a list and the form that asked for a record.</summary>
    public interface ILinkClientProxy
    {
        /// <summary>Ends the link; activateFrame tells whether the client's frame is brought back to front.</summary>
        void EndLink(bool activateFrame);
    }
}
