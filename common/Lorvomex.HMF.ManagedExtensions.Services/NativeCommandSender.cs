using System;
using System.Diagnostics;
using System.Runtime.InteropServices;
using Sage.PL.Navigation.Interfaces;

namespace Lorvomex.HMF.ManagedExtensions.Services
{
    /// <summary>
    /// Sends a menu command to the native application: a WM_COMMAND message posted to its main
    /// window.
    /// </summary>
    public class NativeCommandSender : INativeCommandSender
    {
        private const uint WM_COMMAND = 0x0111;

        [DllImport("user32.dll")]
        private static extern bool PostMessage(IntPtr hWnd, uint msg, IntPtr wParam, IntPtr lParam);

        public void SendCommand(int commandId)
        {
            IntPtr mainWindow = Process.GetCurrentProcess().MainWindowHandle;
            if (mainWindow != IntPtr.Zero)
                PostMessage(mainWindow, WM_COMMAND, new IntPtr(commandId), IntPtr.Zero);
        }
    }
}
