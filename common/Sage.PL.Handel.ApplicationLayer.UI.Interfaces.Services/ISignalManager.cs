namespace Sage.PL.Handel.ApplicationLayer.UI.Interfaces.Services
{
    /// <summary>Passes signals (events) between the parts of one document screen.</summary>
    public interface ISignalManager
    {
        void Publish(object signal);
    }
}
