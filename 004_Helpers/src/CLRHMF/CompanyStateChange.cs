namespace CLRHMF
{
	/// <summary>
	/// Company state reported by the native application.
	/// </summary>
	public enum CompanyStateChange
	{
		Closed = 0,
		Opened = 1
	}
}
