using System;

namespace Sage.PL.App.Interfaces.BasUpdate
{
    /// <summary>A subscription of one view model to the change notifications of tables.</summary>
    public interface IBasUpdateSubscription
    {
        void Subscribe(Action<BasUpdateInfoEx> handler, string table);

        void UnSubscribe();
    }
}
