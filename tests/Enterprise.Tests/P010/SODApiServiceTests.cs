/*
 * Exercises SODApiService against a SodStandIn server started for each test: logging in after a
 * refused first call, failing on a wrong password, reading invoices, details, attachments and
 * dictionaries, and writing a number and a status back. Each test builds its client from that
 * server's settings and Dispose stops the server; the SOD collection keeps these tests from
 * overlapping the other classes that start one.
 */
using System;
using System.Linq;
using System.Net.Http;
using System.Text;
using Sage.PL.SODImport.Services;
using Xunit;

namespace Enterprise.Tests.P010
{
    /// <summary>The import's REST client against the SOD server stand-in.</summary>
    [Collection("SOD")]
    public class SODApiServiceTests : IDisposable
    {
        private readonly SodStandIn _sod = new SodStandIn();

        /// <summary>
        /// The default matches the one SodStandIn.Settings uses, which the tests expect the server
        /// to accept; any other password makes the login fail.
        /// </summary>
        private SODApiService Api(string password = "api-secret") =>
            new SODApiService(new TestSettingsService { Settings = _sod.Settings(password) });

        public void Dispose() => _sod.Dispose();

        [Fact]
        public void FirstCallIsRefused_ClientLogsInAndReadsStates()
        {
            var states = Api().GetDocumentStates().ToList();

            // The third state is read with an empty tpguid, not null.
            Assert.Equal(new[] { "g-accepted", "g-booking", "" }, states.Select(s => s.tpguid));
        }

        [Fact]
        public void WrongPassword_EndsInHttpError403()
        {
            // The refusal surfaces as HttpRequestException whose message carries the 403 status.
            var error = Assert.Throws<HttpRequestException>(() => Api("wrong").GetAccountingUnits());
            Assert.Contains("403", error.Message);
        }

        [Fact]
        public void InvoiceList_HoldsNotExportedInvoicesOfTheGivenStates()
        {
            var list = Api().GetPurchaseInvoiceList(new[] { "g-accepted", "g-booking" }).ToList();

            // 103 is in a state not asked for, 104 is exported already; 101 comes with "exchange_rate":[].
            Assert.Equal(new int?[] { 101, 102 }, list.Select(x => x.doc_id));
            Assert.Equal("526-000-12-46", list[0].seller.nip___);
        }

        [Fact]
        public void InvoiceDetails_AndAttachmentInBase64()
        {
            var api = Api();
            var details = api.GetInvoiceDetails(101);
            var attachment = api.GetDocumentAttachment(101, 7);

            Assert.Equal("FV/101/2024", details.number);
            // An empty exchange_rate array is read as null, while invoice 102 carries a rate
            // object whose cr_avg keeps its comma.
            Assert.Null(details.exchange_rate);
            Assert.Equal(new decimal?[] { 100.00m, 100.00m }, details.fk_vat_decomposition_list.Select(x => x.netto_));
            Assert.Equal(new[] { "WN", "MA" }, details.basic_accounting.Select(x => x.side__));
            Assert.Equal(new int?[] { 12, 7 }, details.attachments.Select(x => x.fileid));
            Assert.Equal("4,3215", api.GetInvoiceDetails(102).exchange_rate.cr_avg);
            Assert.Equal("zamowienie.txt", attachment.filenm);
            // The attachment content is base64 of UTF-8 text.
            Assert.Equal("Zamówienie nr 7", Encoding.UTF8.GetString(Convert.FromBase64String(attachment.content)));
        }

        [Fact]
        public void AccountingSymbolAndStatus_ChangeWhatTheServerServesNext()
        {
            var api = Api();

            // Both calls change the server's data, which each test gets as a fresh copy; after
            // UpdateDocumentStatus invoice 101 no longer appears in the list.
            Assert.True(api.SetDocumentNumber(101, "FZ 7/2024"));
            Assert.True(api.UpdateDocumentStatus(101));

            Assert.Equal("FZ 7/2024", api.GetInvoiceDetails(101).ex_sym);
            Assert.Equal(new int?[] { 102 }, api.GetPurchaseInvoiceList(new[] { "g-accepted", "g-booking" }).Select(x => x.doc_id));
        }

        [Fact]
        public void Dictionaries_TypesOfPurchaseInvoicesOnlyAndVatRates()
        {
            var api = Api();

            Assert.Equal(new[] { "FZ", "FZW" }, api.GetDocumentTypes().Select(x => x.code__));
            // calc__ keeps its trailing space as read.
            Assert.Equal("NP ", api.GetVatRates().Single(x => x.vat_id == 2).calc__);
        }

        [Fact]
        public void DocumentLink_PointsAtTheTenantsDocument()
        {
            // The tenant becomes a subdomain of the given domain, and the document id ends the
            // query string.
            Assert.Equal("https://firma.sod.example/apps/edokumenty/engine/firma?DOCUMENT=101",
                Api().GetDocumentLink("sod.example", "firma", 101));
        }
    }
}
