using System.Configuration;
using Sage.PL.Handel.Interfaces.Providers;

namespace Sage.PL.Handel.Dal.Providers
{
    /// <summary>
    /// Which managed lists and forms the program offers, from its configuration (appSettings of the
    /// same names); each is on unless set to false.
    /// </summary>
    public class HMFCardIndexFeaturesSwitch : IHMFCardIndexFeaturesSwitch
    {
        private static bool Setting(string name, bool defaultValue)
        {
            bool value;
            return bool.TryParse(ConfigurationManager.AppSettings[name], out value) ? value : defaultValue;
        }

        public bool NewFormsCardIndexAvailable => Setting("NewFormsCardIndexAvailable", true);

        public bool UseAlternativeView => Setting("UseAlternativeView", false);

        public bool NewDocumentFormsAvailable => Setting("NewDocumentFormsAvailable", true);

        public bool IsOwnOrdersFuncAvailable => Setting("IsOwnOrdersFuncAvailable", true);

        public bool IsVisibilityWaybills => Setting("IsVisibilityWaybills", true);
    }
}
