namespace Sage.PL.Handel.Interfaces.HmfInterop
{
    /// <summary>
    /// Amount-in-words conversion of the native application.
    /// </summary>
    public interface IHmfAmountToWordsConverter
    {
    }
}
