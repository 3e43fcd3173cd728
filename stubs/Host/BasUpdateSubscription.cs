// Stand-in for the native application's database change notifications: the handlers are kept per
// table, and no notification arrives here (only the native application sends them).
using System;
using System.Collections.Generic;
using Sage.PL.App.Interfaces.BasUpdate;

public class BasUpdateSubscription : IBasUpdateSubscription
{
    private readonly List<KeyValuePair<string, Action<BasUpdateInfoEx>>> handlers = new List<KeyValuePair<string, Action<BasUpdateInfoEx>>>();

    public void Subscribe(Action<BasUpdateInfoEx> handler, string table)
    {
        handlers.Add(new KeyValuePair<string, Action<BasUpdateInfoEx>>(table, handler));
    }

    public void UnSubscribe()
    {
        handlers.Clear();
    }
}
