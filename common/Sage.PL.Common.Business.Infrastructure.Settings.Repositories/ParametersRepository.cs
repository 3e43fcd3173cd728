using System;
using Lorvomex.Common.DAL;
using Sage.PL.Common.Business.Interfaces.Settings.Repositories;

namespace Sage.PL.Common.Business.Infrastructure.Settings.Repositories
{
    /// <summary>Company parameters read from the database schema.</summary>
    public class ParametersRepository : IParametersRepository
    {
        /// <summary>The length of the contractor shortcut column (characters).</summary>
        public int MaxContractorShortcutLength()
        {
            var bytes = SqlAccess.Scalar("SELECT COL_LENGTH('SSCommon.STContractors', 'Shortcut')");
            var length = Convert.ToInt32(bytes ?? 0) / 2;
            return length > 0 ? length : int.MaxValue;
        }
    }
}
