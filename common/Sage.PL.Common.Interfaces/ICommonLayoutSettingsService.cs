using System.Collections.Generic;
using Sage.PL.Common.Interfaces.Entities;

namespace Sage.PL.Common.Interfaces
{
    /// <summary>Stores the named column layouts of the program's lists.</summary>
    public interface ICommonLayoutSettingsService
    {
        /// <summary>The predefined layouts (those with no user) of one list.</summary>
        IList<CommonUserSetting> ReadPredefineLayoutSettings(string app, string settingKey);

        /// <summary>Saves the layout under its name, replacing one of the same user, key and name.</summary>
        void SaveLayoutSetting(CommonUserSetting setting);

        /// <summary>Removes the user's layout of that key and name.</summary>
        void RemoveLayoutSetting(CommonUserSetting setting);
    }
}
