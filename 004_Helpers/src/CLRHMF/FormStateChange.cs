namespace CLRHMF
{
	/// <summary>
	/// State of the native application's forms reported to managed code.
	/// </summary>
	public enum FormStateChange
	{
		Closed = 0,
		Opened = 1
	}
}
