namespace Sage.PL.Common.Controls.Providers.Interfaces.Modules
{
    /// <summary>
    /// Edition of the program, chosen by the licence code.
    /// </summary>
    public enum ModuleProductLine
    {
        /// <summary>The office edition.</summary>
        Office,
        /// <summary>The trade-assistant edition.</summary>
        TradeAssistant
    }
}
