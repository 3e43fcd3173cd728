/*
 * Holds the operation name that the settings operations service uses to dispatch save-as.
 */
namespace Sage.PL.Common.Business.ApplicationLayer.UserSettings.Const
{
    public class UserSettingsOperations
    {
        public const string UpdateAs = "UpdateAs";
    }
}
