namespace Sage.PL.Handel.Interfaces.DataPersistence
{
    /// <summary>
    /// Builds a new sale document through the native application's automation objects.
    /// </summary>
    public interface IHmfSaleDocGenerator
    {
    }
}
