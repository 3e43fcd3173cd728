using System;

internal partial class StatusBarProc
{
	/// <summary>
	/// The status text of a WM_SETTEXT message: lParam points to the native (ANSI) string; no
	/// string gives an empty text.
	/// </summary>
	internal static unsafe string GetTranslatedText(IntPtr wParam, IntPtr lParam)
	{
		if (lParam == IntPtr.Zero)
		{
			return string.Empty;
		}
		return new string((sbyte*)lParam.ToPointer());
	}
}
