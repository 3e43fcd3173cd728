using System;
using System.Collections.Generic;

namespace Contacts.BusinessLayer.Entities
{
	/// <summary>
	/// Obiekt do przechowywania informacji o historii jednego wiersza w tabeli
	/// </summary>
	public class HistoryData // NO AUDITABLE
	{
		/// <summary>
		/// Id wiersza w tabeli contacts
		/// </summary>
		public int Id { get; set; }
		/// <summary>
		/// Id Oryginalnego wiersza z którego pochodzi zmiana.
		/// </summary>
		public int OrignalRowId { get; set; }
		/// <summary>
		/// Json do rekonstrukcji chanega w postaci listy <see cref="KeyValuePair{TKey, TValue}"/> <see cref="string"/>, <see cref="object"/>. Pożądane byłoby, aby w kolekcji <see cref="KeyValuePair{TKey, TValue}"/> było kilka par typu <see cref="DateTime"/>, <see cref="string"/>; gdzie pierwszą wartością jest data modyfikacji, a drugą jest treść, która się zmieniła, natomiast dla pozostałych właściwości: <see cref="string"/>, <see cref="string"/>. 
		/// </summary>
		public string ColumnsChanges { get; set; }
		/// <summary>
		/// Nazwa użytkownika nanoszącego zmiany (imię i nazwisko)
		/// </summary>
		public string AuditUserName { get; set; }
		/// <summary>
		/// (Opcjonalnie) Dodatkwoe informacje
		/// </summary>
		public string AdditionalInfo { get; set; }
		/// <summary>
		/// Data zmiany obiektu
		/// </summary>
		public DateTime AuditDate { get; set; }

	}
}
