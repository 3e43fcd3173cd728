using System.Collections.Generic;

namespace Sage.PL.Handel.Interfaces.Services
{
    /// <summary>Picks the KSeF XML files to import and the folder to export to.</summary>
    public interface IKsefFileService
    {
        IEnumerable<string> GetFilesPath();

        string GetSavePath();
    }
}
