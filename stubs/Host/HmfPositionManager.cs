// Stand-in for the native application's handling of document lines; nothing of it is called here.
using Sage.PL.Handel.Interfaces.HmfInterop;

public class HmfPositionManager : IHmfPositionManager
{
}
