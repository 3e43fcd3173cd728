namespace Sage.PL.Common.Interfaces.Entities
{
    /// <summary>One stored layout setting of a user (or a predefined one, with no user id).</summary>
    public class CommonUserSetting
    {
        public int Id { get; set; }

        public string App { get; set; }

        public int? UserId { get; set; }

        public string SettingKey { get; set; }

        public string SettingName { get; set; }

        public bool LastUsed { get; set; }

        public bool Irremovable { get; set; }

        public string Value { get; set; }
    }
}
