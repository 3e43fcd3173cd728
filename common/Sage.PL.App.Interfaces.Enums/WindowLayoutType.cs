namespace Sage.PL.App.Interfaces.Enums
{
    /// <summary>
    /// The size and look of a dialog window the shell opens.
    /// </summary>
    public enum WindowLayoutType
    {
        /// <summary>A small message window.</summary>
        Message,

        /// <summary>A window sized to its content.</summary>
        MinWindow,

        /// <summary>A pop-up window.</summary>
        Popup,

        /// <summary>A window 600 pixels high.</summary>
        Window600
    }
}
