namespace Sage.PL.Common.Interfaces.CardIndex
{
    /// <summary>
    /// A list that can export its grid data.
    /// </summary>
    public interface IExport
    {
        void ExportGridDataToExcel();
    }
}
