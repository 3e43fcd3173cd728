/*
 * Checks the helpers that map an offer DTO onto the Offer entity and an offer position onto an
 * article line, plus the grouped-by-contact list row built from an Offer. A new offer gets fresh
 * entity objects filled from the document. An existing offer is updated in place, keeping its
 * creator and its contractor-and-receiver record. The tests also pin two refusals: a document
 * without a department, and a position of a different DTO type.
 */
using System;
using Contacts.BusinessLayer.DTOs;
using Contacts.BusinessLayer.DTOs.NewOffer;
using Contacts.BusinessLayer.Helpers;
using Contacts.BusinessLayer.Model;
using Sage.PL.Handel.Interfaces.DTO.Contractors;
using Sage.PL.Handel.Interfaces.DTO.Positions;
using Xunit;

namespace Enterprise.Tests.P007
{
    public class OfferMappingTests
    {
        /// <summary>
        /// A plain property bag, so the document can carry contractor and receiver addresses.
        /// </summary>
        private class Address : IContractorAddressDataDTO
        {
            public string Name { get; set; }
            public string AddressName { get; set; }
            public string Street { get; set; }
            public string HouseNumber { get; set; }
            public string FlatNumber { get; set; }
            public string NIP { get; set; }
            public string PostalCode { get; set; }
            public string City { get; set; }
            public string CountrySymbol { get; set; }
        }

        /// <summary>
        /// Implements the position interface without being an OfferPositionDTO, which trips the
        /// type check in the position mapping.
        /// </summary>
        private class OtherPosition : ISalePositionDTO
        {
        }

        /// <summary>
        /// Values differ from field to field so each assertion can tell which source field it came
        /// from. Tag "3" is a numeric string, and the two NIPs are written in different formats.
        /// </summary>
        private static OfferDocumentDTO Document() => new OfferDocumentDTO
        {
            Id = 12,
            CreatorId = 4,
            OfferNumber = "OF 1/2024",
            Subject = "Meble",
            ContractorId = 30,
            ReceiverId = 31,
            ContractorAddressData = new Address { Name = "Firma A", Street = "Polna", HouseNumber = "1", FlatNumber = "2", NIP = "1234563218", PostalCode = "00-001", City = "Warszawa", CountrySymbol = "PL", AddressName = "adres domyślny" },
            ReceiverAddressData = new Address { Name = "Odbiorca B", Street = "Leśna", City = "Kraków", NIP = "123-456-32-18", AddressName = "magazyn" },
            PaymentFormId = 2, PaymentFormName = "przelew", PaymentRegisterId = 3, PaymentRegisterCode = "BANK",
            DepartmentId = 5, IsGross = true, Currency = "EUR", CurrencyRate = 4.5m, SellingPriceTypeId = 1,
            Tag = "3", ValueVat = 23m, ValueNet = 100m, GrossValue = 123m, OfferStatusId = 9
        };

        [Fact]
        public void NewOffer_CopiesDocumentContractorAndReceiver()
        {
            var offer = OfferAndOfferDtoMapHelper.MaptOfferDtoToOfferEntity(Document());

            Assert.Equal(12, offer.Id);
            Assert.Equal(4, offer.OfferCreatorId);
            Assert.Equal("OF 1/2024", offer.OfferNumber);
            Assert.Equal(5, offer.DeprtmentId);
            Assert.True(offer.IsGrossPrice);
            // The string Tag "3" becomes the short Marker 3, and KindId stays 0 because the
            // document sets none.
            Assert.Equal((short)3, offer.Marker);
            Assert.Equal(0, offer.KindId);
            Assert.Equal(23m, offer.ValueVatPLN);
            Assert.Equal(100m, offer.NetValue);
            // The register's code, not its id, lands in PaymentRegisterName, and the payment form
            // id becomes PaymentType.
            Assert.Equal("BANK", offer.PaymentRegisterName);
            Assert.Equal(2, offer.PaymentType);
            var parties = offer.OfferContractorAndReceiver;
            Assert.Equal(30, parties.ContractorId);
            Assert.Equal("Firma A", parties.ContractorName);
            Assert.Equal("Warszawa", parties.ContractorCity);
            Assert.Equal("adres domyślny", parties.ContractorAddressName);
            Assert.Equal(31, parties.ReceiverId);
            Assert.Equal("Odbiorca B", parties.ReceiverName);
            // The receiver's NIP is expected exactly as given, dashes included.
            Assert.Equal("123-456-32-18", parties.ReceiverNIP);
            Assert.Equal("magazyn", parties.ReceiverAddressName);
        }

        [Fact]
        public void ExistingOffer_KeepsCreatorAndItsContractorRecord()
        {
            var parties = new Contacts.BusinessLayer.Model.NewOffer.OfferContractorAndReceiver { Id = 77 };
            var existing = new Offer { OfferCreatorId = 1, OfferContractorAndReceiver = parties };
            var document = Document();
            document.Tag = null;
            document.KindId = 6;

            var offer = OfferAndOfferDtoMapHelper.MaptOfferDtoToOfferEntity(document, existing);

            // The existing entity itself is returned. It keeps creator 1 over the document's 4,
            // and its parties object (Id 77) is filled in place.
            Assert.Same(existing, offer);
            Assert.Equal(1, offer.OfferCreatorId);
            Assert.Same(parties, offer.OfferContractorAndReceiver);
            Assert.Equal("Firma A", parties.ContractorName);
            // A null Tag gives Marker 0.
            Assert.Equal((short)0, offer.Marker);
            Assert.Equal(6, offer.KindId);
        }

        [Fact]
        public void Offer_WithoutDepartment_IsRejected()
        {
            var document = Document();
            document.DepartmentId = null;
            // A null DepartmentId makes the mapping throw InvalidOperationException.
            Assert.Throws<InvalidOperationException>(() => OfferAndOfferDtoMapHelper.MaptOfferDtoToOfferEntity(document));
        }

        [Fact]
        public void Position_IsCopiedToArticleLine()
        {
            var line = new OfferArticle { Id = 8 };
            OfferAndOfferDtoMapHelper.MapPositionDtoToOfferArticle(line, new OfferPositionDTO
            {
                ProductId = 40, ProductCode = "KRZ", ProductDescription = "Krzesło", UnitOfMeasurement = "szt.",
                Quantity = 2m, Price = 50m, PriceListPriceInCurrency = 55m, DiscountPercent = 10m,
                DiscountAmountInCurrency = 10m, ValueBeforDiscount = 110m, ValueAfterDiscount = 100m,
                ValueNet = 100m, ValueVat = 23m, ValueGross = 123m, OrdinalNumber = 1
            });

            Assert.Equal(8, line.Id);
            Assert.Equal(40, line.ArticleId);
            Assert.Equal("Krzesło", line.ProductDescription);
            // The in-currency discount and price-list price feed DiscountAmount and
            // PriceListPrice, and VatRateId stays 0 because the DTO gives none.
            Assert.Equal(10m, line.DiscountAmount);
            Assert.Equal(55m, line.PriceListPrice);
            Assert.Equal(0, line.VatRateId);
            Assert.Equal(23m, line.ValueVAT);

            // Mapping again onto the same line overwrites Id with 9 and takes the VAT rate from
            // the new DTO.
            OfferAndOfferDtoMapHelper.MapPositionDtoToOfferArticle(line, new OfferPositionDTO { Id = 9, VatRateId = 2 });
            Assert.Equal(9, line.Id);
            Assert.Equal(2, line.VatRateId);
        }

        [Fact]
        public void Position_OfAnotherType_IsRejected()
        {
            // An ISalePositionDTO of any other type is rejected with ArgumentException.
            Assert.Throws<ArgumentException>(() => OfferAndOfferDtoMapHelper.MapPositionDtoToOfferArticle(new OfferArticle(), new OtherPosition()));
        }

        [Theory]
        [InlineData(true, "Wysłana", "Wysłana")]
        [InlineData(true, null, "")]
        [InlineData(false, null, "")]
        public void OfferListRow_TakesStatusName(bool withStatus, string statusName, string expected)
        {
            var contact = new Contact { Id = 2 };
            var offer = new Offer { Id = 5, OfferNumber = "OF 5", ContractorId = 30, Contact = contact, ContactId = 2, SummaryGrossPrice = 123m,
                OfferStatus = withStatus ? new OfferStatus { Name = statusName } : null };

            // The status name is copied when present; a null name and a missing status both give
            // an empty string.
            var row = new OfferGroupedByContactDTO(offer);

            Assert.Equal(expected, row.OfferStatus);
            Assert.Equal("OF 5", row.OfferNumber);
            Assert.Same(contact, row.Contact);
            Assert.Equal(123m, row.SummaryGrossPrice);
        }
    }
}
