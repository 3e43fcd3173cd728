namespace Sage.PL.Forte.HM.Module
{
    /// <summary>
    /// Names under which the main menu's submenus are registered, so that their items can be added to
    /// them by name.
    /// </summary>
    public static class MenuNames
    {
        public const string MenuCompany = "MenuCompany";
        public const string MenuRepo = "MenuRepo";
        public const string MenuFile = "MenuFile";
        public const string MenuBI = "MenuBI";
        public const string MenuSmartBI = "MenuSmartBI";
        public const string MenuWindow = "MenuWindow";
        public const string MenuLook = "MenuLook";
        public const string MenuAdministration = "MenuAdministration";
        public const string MenuAdvancedDbManagement = "MenuAdvancedDbManagement";
        /// <summary>The help menu; the menu is registered under the literal "MenuHelp".</summary>
        public const string MenuHelp = "MenuHelp";
        public const string MenuHelpDocumentation = "MenuHelpDocumentation";
        public const string MenuEbok = "MenuEbok";
        public const string MenuEArchiwumKsef = "MenuEArchiwumKsef";
    }
}
