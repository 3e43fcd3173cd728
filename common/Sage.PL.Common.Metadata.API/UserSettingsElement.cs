namespace Sage.PL.Common.Metadata.API
{
    /// <summary>
    /// Data of the user settings element: one saved column layout of a list, by application,
    /// setting key and name. A layout with no user id is predefined.
    /// </summary>
    public class UserSettingsElement
    {
        public string App { get; set; }

        public int? UserId { get; set; }

        public string SettingKey { get; set; }

        public string SettingName { get; set; }

        public bool LastUsed { get; set; }

        public bool Irremovable { get; set; }

        public string Value { get; set; }
    }
}
