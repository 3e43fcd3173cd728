using Prism.Events;

namespace CLRHMF
{
	/// <summary>
	/// Published when the native application opens or closes a company.
	/// </summary>
	public class CompanyStateChangedEvent : PubSubEvent<CompanyStateChange>
	{
	}
}
