/*
 * Checks how ToTaxPayerData handles white-list addresses given as JSON. A working address written
 * as street, number/apartment, postal code and city is split into those fields. A residence
 * address with neither numbers nor a postal code is left unmatched.
 */
using System;
using Newtonsoft.Json.Linq;
using Sage.PL.Subjects.Services.TaxPayer;
using Xunit;

namespace Enterprise.Tests.P011
{
    public class ContractorsSynchronizationServiceTests
    {
        [Fact]
        public void WhiteListAddressIsSplitIntoTheAddressFields()
        {
            var subject = JObject.Parse("{ name: 'ABC', workingAddress: 'ul. Długa 5/3, 00-950 Warszawa', residenceAddress: 'Długa, Warszawa' }");

            var addresses = ContractorsSynchronizationService.ToTaxPayerData(subject, DateTime.Today).Addresses;

            // The working address comes first in Addresses, and the residence address second.
            var address = addresses[0];
            Assert.True(address.IsAddressMatched);
            // 'ul. Długa 5/3, 00-950 Warszawa' splits at the slash and the comma into the five
            // fields below.
            Assert.Equal(new[] { "ul. Długa", "5", "3", "00-950", "Warszawa" },
                new[] { address.Street, address.HouseNumber, address.ApartmentNumber, address.PostalCode, address.City });
            Assert.False(addresses[1].IsAddressMatched);
        }
    }
}
