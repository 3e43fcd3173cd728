/*
 * Round-trips an invoice's postings through DecreeService: CreateXML writes them as decree XML,
 * ParseRecords reads them back from UTF-16 bytes, and the tests check the records that come out.
 * The contractor pair given to the test factory service decides what the K segments of the account
 * numbers turn into, as the assertions show for a contractor with and without an accounting id.
 */
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using Sage.PL.SODImport.DTO;
using Sage.PL.SODImport.Services;
using Xunit;

namespace Enterprise.Tests.P010
{
    /// <summary>The SOD postings written as the document's decree XML and read back.</summary>
    public class DecreeServiceTests
    {
        /// <summary>
        /// Two basic postings and one parallel one; the MA account and the parallel account carry a
        /// K segment, and prior_ 1 to 3 is expected back as IdDlaRozliczen in the same order.
        /// </summary>
        private static readonly SODVatNoteDetailDTO Invoice = new SODVatNoteDetailDTO
        {
            basic_accounting = new List<SODDecreeDTO>
            {
                new SODDecreeDTO { side__ = "WN", acount = "402-01", value_ = 430.50m, cvalue = 100.00m, dscrpt = "Koszt", posit_ = 0, prior_ = 1 },
                new SODDecreeDTO { side__ = "MA", acount = "202-K", value_ = 430.50m, cvalue = 100.00m, dscrpt = "Zobowiązanie", posit_ = 0, prior_ = 2 }
            },
            parallel_accounting = new List<SODDecreeDTO>
            {
                new SODDecreeDTO { side__ = "WN", acount = "502--K-3", value_ = 430.50m, cvalue = 100.00m, posit_ = 1, prior_ = 3 }
            }
        };

        /// <summary>
        /// With (1234, 57) the assertions expect 1234 in place of K; with 0 as the first item the K
        /// stays and 57 follows it.
        /// </summary>
        private static List<Zapis> WriteAndReadBack((int, int) contractor)
        {
            var service = new DecreeService(null, new TestFactoryService { Contractor = contractor });
            string xml = service.CreateXML(15, Invoice);
            // Stored as the attachment is: UTF-16 bytes without a byte-order mark.
            return service.ParseRecords(new MemoryStream(Encoding.Unicode.GetBytes(xml))).Accounting;
        }

        [Fact]
        public void Postings_RoundTripThroughTheDecreeXml()
        {
            var records = WriteAndReadBack((1234, 57));

            // 502--K-3 is expected as 502-1234-3, so the empty segment before K does not survive
            // the replacement.
            Assert.Equal(new[] { "402-01", "202-1234", "502-1234-3" }, records.Select(r => r.Konto));
            // WN is read back as side 0 and MA as side 1; KontoKh is 1 for exactly the two
            // accounts that held a K.
            Assert.Equal(new[] { 0, 1, 0 }, records.Select(r => r.Strona));
            Assert.Equal(new[] { 0, 0, 1 }, records.Select(r => r.ZapisRownolegly));
            Assert.Equal(new[] { 0, 1, 1 }, records.Select(r => r.KontoKh));
            Assert.Equal(new int?[] { 1, 2, 3 }, records.Select(r => r.IdDlaRozliczen));
            // The amounts come back as strings with a dot and two decimals, whatever the thread's
            // culture is.
            Assert.All(records, r => Assert.Equal("430.50", r.Kwota));
            Assert.All(records, r => Assert.Equal("100.00", r.WKwota));
        }

        [Fact]
        public void Amounts_AreReadBackAlikeUnderADotDecimalCulture()
        {
            var record = WriteAndReadBack((1234, 57))[0];
            var culture = Thread.CurrentThread.CurrentCulture;
            // en-US uses a dot as its decimal separator; the culture is set only around
            // StringToDouble and put back in finally, so later tests on this thread keep theirs.
            Thread.CurrentThread.CurrentCulture = new CultureInfo("en-US");
            try
            {
                var service = new DecreeService(null, new TestFactoryService());
                Assert.Equal(430.50, service.StringToDouble(record.Kwota));
                Assert.Equal(100.00, service.StringToDouble(record.WKwota));
            }
            finally
            {
                Thread.CurrentThread.CurrentCulture = culture;
            }
        }

        [Fact]
        public void ContractorWithoutAccountingId_GetsKAndItsId()
        {
            // Index 1 is the MA posting, whose account 202-K keeps its K and gains 57 when the
            // contractor has 0 as its first item.
            Assert.Equal("202-K57", WriteAndReadBack((0, 57))[1].Konto);
        }
    }
}
