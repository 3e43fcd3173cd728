namespace Contacts.BusinessLayer.Entities
{
	/// <summary>
	/// Zmiany zachodzące w ofertach
	/// </summary>
	public class OfferHistory : HistoryData
	{
	}
}
