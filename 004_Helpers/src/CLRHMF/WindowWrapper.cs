/*
 * Adapts a raw window handle to IWin32Window so the handle can be passed to WinForms calls that
 * expect one.
 */
using System;
using System.Windows.Forms;

namespace CLRHMF
{
	internal class WindowWrapper : IWin32Window
	{
		private IntPtr _hwnd;

		public virtual IntPtr Handle => _hwnd;

		public WindowWrapper(IntPtr handle)
		{
			_hwnd = handle;
		}
	}
}
