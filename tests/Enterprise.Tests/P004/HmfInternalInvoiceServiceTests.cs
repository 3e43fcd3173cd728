/*
 * Pins down when an internal invoice may be created for a document: only when it is issued and not
 * cancelled, with neither an internal invoice nor related documents. The first row allows it, and
 * each other row breaks exactly one condition.
 */
using Xunit;

namespace Enterprise.Tests.P004
{
    public class HmfInternalInvoiceServiceTests
    {
        [Theory]
        [InlineData(false, true, false, false, true)]
        [InlineData(false, false, false, false, false)]
        [InlineData(true, true, false, false, false)]
        [InlineData(false, true, true, false, false)]
        [InlineData(false, true, false, true, false)]
        public void CanCreate_OnlyForAnIssuedUncancelledDocumentWithoutInvoiceOrRelatedDocuments(bool isCanceled, bool isIssued, bool hasInternalInvoice, bool hasRelated, bool expected)
        {
            Assert.Equal(expected, new HmfInternalInvoiceService().CanCreate(isCanceled, isIssued, hasInternalInvoice, hasRelated));
        }
    }
}
