/*
 * Implements IHmfAmountToWordsConverter; the code here adds only an empty constructor.
 */
namespace Helpers
{
    using Sage.PL.Handel.Interfaces.HmfInterop;

    public class HmfAmountToWordsConverter : IHmfAmountToWordsConverter
    {
        public HmfAmountToWordsConverter()
        {
        }
    }
}
