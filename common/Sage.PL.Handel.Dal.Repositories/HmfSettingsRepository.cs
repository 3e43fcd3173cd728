/*
 * Reads all numeric settings, ordered by id, with values read as double.
 */
using System.Collections.Generic;
using Lorvomex.Common.DAL;
using Sage.PL.Handel.Interfaces.Repositories;
using Sage.PL.HandelBusinessLayer.Entities;

namespace Sage.PL.Handel.Dal.Repositories
{
    /// <summary>
    /// The program's numeric settings in dbo.HmfSettings.
    /// </summary>
    public class HmfSettingsRepository : IHmfSettingsRepository
    {
        public List<HmfSetting> GetHmfSettingsList()
        {
            return SqlAccess.Query("SELECT Id, Name, Value FROM dbo.HmfSettings ORDER BY Id",
                r => new HmfSetting { Id = r.Get<int>("Id"), Name = r.Get<string>("Name"), Value = r.Get<double>("Value") });
        }
    }
}
