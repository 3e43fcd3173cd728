namespace CLRHMF
{
	/// <summary>
	/// Holds the last form state the native application reported.
	/// </summary>
	public interface IFormStateInfo
	{
		FormStateChange State { get; set; }
	}
}
