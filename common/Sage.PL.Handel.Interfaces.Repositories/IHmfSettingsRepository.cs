using System.Collections.Generic;
using Sage.PL.HandelBusinessLayer.Entities;

namespace Sage.PL.Handel.Interfaces.Repositories
{
    /// <summary>
    /// The program's settings stored in the company database.
    /// </summary>
    public interface IHmfSettingsRepository
    {
        /// <summary>The settings of the bulk price change; the first one's value 2 means calculating by margin.</summary>
        List<HmfSetting> GetHmfSettingsList();
    }
}
