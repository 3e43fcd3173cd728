using Sage.PL.Common.Interfaces;
using System;

namespace Contacts.BusinessLayer.Model
{
	/// <summary>
	/// Rodzajów ofert
	/// </summary>
	public class OfferKind : ICartIndexKind
	{
		/// <summary>
		/// Id rodzaju oferty
		/// </summary>
		public int Id { get; set; }

		/// <summary>
		/// Nazwa rodzaju zapisana na karcie
		/// </summary>
		public string CardName { get; set; }

		/// <summary>
		/// Rodzaj Dokumentu
		/// </summary>
		public Int16 DocumentBaseType { get; set; }

		/// <summary>
		/// Rodzaj dokumentu Specyficzny
		/// </summary>
		public string DocumentType { get; set; }

		/// <summary>
		/// Seria dokumentu
		/// </summary>
		public string DocumentSeries { get; set; }

		/// <summary>
		/// Id Kasy lub Banku
		/// </summary>
		public int? PaymentRegisterId { get; set; }

		/// <summary>
		/// Id Metody Płatności
		/// </summary>
		public int? PaymentFormId { get; set; }

		/// <summary>
		/// Id Z Rodzaju Ceny Sprzedaży
		/// </summary>
		public int? SellingPriceTypeId { get; set; }
		/// <summary>
		/// Cena brutto, netto Defaultowa
		/// </summary>
		public bool? IsGross { get; set; }
		/// <summary>
		/// Pole Tag dla dokumentu
		/// </summary>
		public string TagField { get; set; }
		/// <summary>
		/// Id działu
		/// </summary>
		public int? DepartmentId { get; set; }
		/// <summary>
		/// Rodzaj nieusuwalny
		/// </summary>
		public bool Irremovable { get; set; }
		/// <summary>
		/// true jeżeli dokument domyślnie w walucie jeżeli false to dokument domyślnie w złotówkach.
		/// </summary>
		public bool OfferInCurrency { get; set; }

	}
}
