/*
 * Maps the external offer document DTO and its position DTOs onto the offer and offer-article
 * entities. MaptOfferDtoToOfferEntity either updates a loaded entity in place or builds a new one,
 * and also fills the nested contractor and receiver address record. MapPositionDtoToOfferArticle
 * copies one position onto an existing article entity and stamps its audit date. Both methods
 * overwrite the target's fields, so the DTO values win over what the entity held.
 */
using Contacts.BusinessLayer.DTOs.NewOffer;
using Contacts.BusinessLayer.Model.NewOffer;
using Sage.PL.Handel.Interfaces.DTO;
using Sage.PL.Handel.Interfaces.DTO.Positions;
using System;

namespace Contacts.BusinessLayer.Helpers
{
	public static class OfferAndOfferDtoMapHelper
	{
		/// <summary>
		/// Map <see cref="IOfferDocumentDTO"/> to <see cref="Model.Offer"/>
		/// </summary>
		/// <param name="offerDocumentDTO"><see cref="IOfferDocumentDTO"/></param>
		/// <param name="offerDbo">Istniejący obiekt z bazyd ancyh</param>
		/// <returns></returns>
		public static Contacts.BusinessLayer.Model.Offer MaptOfferDtoToOfferEntity(IOfferDocumentDTO offerDocumentDTO, Contacts.BusinessLayer.Model.Offer offerDbo = null)
		{
			// A new entity is created only when no existing one is passed. The creator id is set
			// only in that case, so updating a loaded offer keeps its original creator.
			if (offerDbo == null) {
				offerDbo = new Model.Offer();
				offerDbo.OfferCreatorId = offerDocumentDTO.CreatorId;
			}

			// The DTO's Id replaces the entity's Id even on an existing entity, so callers must
			// pass the DTO that belongs to that row.
			offerDbo.Id = offerDocumentDTO.Id;
			offerDbo.OfferNumber = offerDocumentDTO.OfferNumber;
			offerDbo.OfferNumberFromTemplate = offerDocumentDTO.OfferNumberFromTemplate;
			offerDbo.Subject = offerDocumentDTO.Subject;
			offerDbo.ContactId = offerDocumentDTO.ContactId;
			offerDbo.OfferDate = offerDocumentDTO.OfferDate;
			offerDbo.ExpirationDate = offerDocumentDTO.ExpirationDate;
			offerDbo.PaymentRegister = offerDocumentDTO.PaymentRegisterId;
			offerDbo.PaymentRegisterName = offerDocumentDTO.PaymentRegisterCode;
			offerDbo.PaymentType = offerDocumentDTO.PaymentFormId;
			offerDbo.PaymentTypeName = offerDocumentDTO.PaymentFormName;
			offerDbo.ContractorId = offerDocumentDTO.ContractorId;
			offerDbo.SummaryNetPriceBeforeDiscount = offerDocumentDTO.SummaryNetPriceBeforeDiscount;
			offerDbo.SummaryNetPriceAfterDiscount = offerDocumentDTO.SummaryNetPriceAfterDiscount;
			offerDbo.SummaryGrossPrice = offerDocumentDTO.SummaryGrossPrice;
			offerDbo.Currency = offerDocumentDTO.Currency;
			offerDbo.CurrencyRate = offerDocumentDTO.CurrencyRate;
			// Value on a null DepartmentId throws InvalidOperationException, so the DTO must carry
			// a department. The same holds for IsGross two lines below.
			offerDbo.DeprtmentId = offerDocumentDTO.DepartmentId.Value;
			offerDbo.SellingPriceTypeId = offerDocumentDTO.SellingPriceTypeId;
			offerDbo.IsGrossPrice = offerDocumentDTO.IsGross.Value;
			offerDbo.OfferStatusId = offerDocumentDTO.OfferStatusId;

			// The nested record is created only when missing. An existing one is updated field by
			// field, so its own Id and Code fields are kept.
			if (offerDbo.OfferContractorAndReceiver == null) {
				offerDbo.OfferContractorAndReceiver = new Contacts.BusinessLayer.Model.NewOffer.OfferContractorAndReceiver();

			}
			offerDbo.OfferContractorAndReceiver.ContractorId = offerDocumentDTO.ContractorId;
			// ContractorAddressData is dereferenced without a check, so a null address object
			// throws NullReferenceException here. ReceiverAddressData below has the same
			// requirement.
			offerDbo.OfferContractorAndReceiver.ContractorName = offerDocumentDTO.ContractorAddressData.Name;
			offerDbo.OfferContractorAndReceiver.ContractorAddressName = offerDocumentDTO.ContractorAddressData.AddressName;
			offerDbo.OfferContractorAndReceiver.ContractorStreet = offerDocumentDTO.ContractorAddressData.Street;
			offerDbo.OfferContractorAndReceiver.ContractorHouseNumber = offerDocumentDTO.ContractorAddressData.HouseNumber;
			offerDbo.OfferContractorAndReceiver.ContractorFlatNumber = offerDocumentDTO.ContractorAddressData.FlatNumber;
			offerDbo.OfferContractorAndReceiver.ContractorNIP = offerDocumentDTO.ContractorAddressData.NIP;
			offerDbo.OfferContractorAndReceiver.ContractorPostalCode = offerDocumentDTO.ContractorAddressData.PostalCode;
			offerDbo.OfferContractorAndReceiver.ContractorCity = offerDocumentDTO.ContractorAddressData.City;
			offerDbo.OfferContractorAndReceiver.ContractorCountrySymbol = offerDocumentDTO.ContractorAddressData.CountrySymbol;

			offerDbo.OfferContractorAndReceiver.ReceiverId = offerDocumentDTO.ReceiverId;
			offerDbo.OfferContractorAndReceiver.ReceiverName = offerDocumentDTO.ReceiverAddressData.Name;
			offerDbo.OfferContractorAndReceiver.ReceiverStreet = offerDocumentDTO.ReceiverAddressData.Street;
			offerDbo.OfferContractorAndReceiver.ReceiverHouseNumber = offerDocumentDTO.ReceiverAddressData.HouseNumber;
			offerDbo.OfferContractorAndReceiver.ReceiverFlatNumber = offerDocumentDTO.ReceiverAddressData.FlatNumber;
			offerDbo.OfferContractorAndReceiver.ReceiverNIP = offerDocumentDTO.ReceiverAddressData.NIP;
			offerDbo.OfferContractorAndReceiver.ReceiverPostalCode = offerDocumentDTO.ReceiverAddressData.PostalCode;
			offerDbo.OfferContractorAndReceiver.ReceiverCity = offerDocumentDTO.ReceiverAddressData.City;
			offerDbo.OfferContractorAndReceiver.ReceiverCountrySymbol = offerDocumentDTO.ReceiverAddressData.CountrySymbol;
			offerDbo.OfferContractorAndReceiver.ReceiverAddressName = offerDocumentDTO.ReceiverAddressData.AddressName;
			offerDbo.Tags = offerDocumentDTO.Tags;
			offerDbo.ReferenceField = offerDocumentDTO.ReferenceField;
			// A null Tag gives 0. Otherwise Int16.Parse must succeed: "7" gives 7, non-numeric
			// text throws FormatException, and "40000" throws OverflowException because it is
			// above 32767.
			offerDbo.Marker = offerDocumentDTO.Tag == null ? (Int16)0 : Int16.Parse(offerDocumentDTO.Tag);
			// A missing kind is stored as 0 rather than null, since KindId on the entity is a
			// plain int.
			offerDbo.KindId = offerDocumentDTO.KindId.HasValue ? offerDocumentDTO.KindId.Value : 0;
			offerDbo.AmountToPay = offerDocumentDTO.AmountToPay;
			offerDbo.GrossValue = offerDocumentDTO.GrossValue;
			offerDbo.ValueVatPLN = offerDocumentDTO.ValueVat;
			offerDbo.NetValue = offerDocumentDTO.ValueNet;

			// Entity fields not assigned above, such as PriceType, CurrencyId, NoticeText,
			// DeliveryDetails, Articles and VatValue, keep their previous values on an existing
			// entity or their defaults on a new one.
			return offerDbo;
		}

		/// <summary>
		/// Mutates the passed article in place and returns nothing. Only the concrete
		/// OfferPositionDTO is accepted.
		/// </summary>
		public static void MapPositionDtoToOfferArticle(Contacts.BusinessLayer.Model.OfferArticle offerArticle, ISalePositionDTO salePositionDto)
		{
			// The type pattern is false both for other ISalePositionDTO implementations and for
			// null, so either case ends in ArgumentException.
			if (!(salePositionDto is OfferPositionDTO offerPositionDTO)) {
				throw new ArgumentException("OfferPositionDTO jest poprawną implementacją ISalePositionDTO w mapowaniu ofert.");
			}

			// The Id is copied only when the position has one, so a new position leaves the
			// article's current Id, for example 0, untouched.
			if (offerPositionDTO.Id.HasValue) {
				offerArticle.Id = offerPositionDTO.Id.Value;
			}

			offerArticle.ArticleId = offerPositionDTO.ProductId;
			offerArticle.ArticleCode = offerPositionDTO.ProductCode;
			// Nazwa przehcowywana jako Opis towaru w bazie
			offerArticle.ProductDescription = offerPositionDTO.ProductDescription;
			offerArticle.UnitOfMeasurement = offerPositionDTO.UnitOfMeasurement;
			offerArticle.Quantity = offerPositionDTO.Quantity;

			offerArticle.PriceTypeId = offerPositionDTO.PriceTypeId;
			offerArticle.Price = offerPositionDTO.Price;
			offerArticle.ValueGross = offerPositionDTO.ValueGross;
			offerArticle.ValueVAT = offerPositionDTO.ValueVat;
			offerArticle.ValueNet = offerPositionDTO.ValueNet;
			// A missing VAT rate is stored as 0 because the entity field is not nullable.
			offerArticle.VatRateId = offerPositionDTO.VatRateId.HasValue ? offerPositionDTO.VatRateId.Value : 0;

			offerArticle.OrdinalNumber = offerPositionDTO.OrdinalNumber;
			offerArticle.ReverseCharge = offerPositionDTO.ReverseCharge;

			offerArticle.DiscountAmount = offerPositionDTO.DiscountAmountInCurrency;
			offerArticle.DiscountPercent = offerPositionDTO.DiscountPercent;
			offerArticle.ValueAfterDiscount = offerPositionDTO.ValueAfterDiscount;
			offerArticle.ValueBeforDiscount = offerPositionDTO.ValueBeforDiscount;
			offerArticle.PriceListPriceInCurrency = offerPositionDTO.PriceListPriceInCurrency;
			offerArticle.PriceListPrice = offerPositionDTO.PriceListPriceInCurrency;
			// Stamps the article with the local machine time of this mapping, not the time from
			// the DTO.
			offerArticle.AuditDate = DateTime.Now;
		}
	}
}
