/// <summary>
/// Type that stands behind the ICalculateVat interop interface.
/// </summary>
public class HmfCalculateVatManager : Sage.PL.Handel.Interfaces.HmfInterop.ICalculateVat
{
}
