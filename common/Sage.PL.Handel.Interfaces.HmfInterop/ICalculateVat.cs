namespace Sage.PL.Handel.Interfaces.HmfInterop
{
    /// <summary>
    /// VAT calculation of the native application.
    /// </summary>
    public interface ICalculateVat
    {
    }
}
