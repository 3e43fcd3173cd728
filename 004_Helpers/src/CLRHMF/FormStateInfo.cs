namespace CLRHMF
{
	/// <summary>
	/// The one form state holder, registered with the bridge's services.
	/// </summary>
	public class FormStateInfo : IFormStateInfo
	{
		public FormStateChange State { get; set; }
	}
}
