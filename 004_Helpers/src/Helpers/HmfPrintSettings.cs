/*
 * Implements IHmfPrintSettings; the code here adds only an empty constructor.
 */
namespace Helpers
{
    using Sage.PL.Handel.Interfaces.HmfInterop;

    public class HmfPrintSettings : IHmfPrintSettings
    {
        public HmfPrintSettings()
        {

        }
    }
}
