// Start example: stands in for the native application that loads the bridge. It creates the
// bootstrapper and runs it, as the native application does when it starts; the native side
// (its frame, menus and the Module1 entry points) is not here.
using System;

internal static class Program
{
    [STAThread]
    private static void Main()
    {
        var bootstrapper = new HMBootstrapper();
        bootstrapper.Run(true);
    }
}
