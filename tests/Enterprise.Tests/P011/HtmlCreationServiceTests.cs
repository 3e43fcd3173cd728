/*
 * Tests the HTML preview service. Each test instance builds its own definition folder in the temp
 * directory, holding a Doc.xml definition, an XSLT, a stylesheet and a logo, and Dispose deletes
 * it. Data serves one fixed XML string for any request. Attachments lists three attachments, but
 * only id 1 has the photo bytes. The tests check several behaviours: the output inlines the CSS
 * and images, applies parameters over the definition's default, and runs modifiers. An unknown
 * definition gives null, and empty data throws. The error page renders, and the product definition
 * the program ships with also works.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Sage.PL.Common.Business.ApplicationLayer.HtmlPreview.Services;
using Sage.PL.Common.Business.Infrastructure.HtmlPreview.Repositories;
using Sage.PL.Common.Business.Interfaces.Attachments;
using Sage.PL.Common.Business.Interfaces.Attachments.DTO;
using Sage.PL.Common.Business.Interfaces.HtmlPreview;
using Sage.PL.Common.Business.Interfaces.HtmlPreview.Repositories;
using Sage.PL.Common.Metadata.ApplicationLayer.Server.Services;
using Xunit;

namespace Enterprise.Tests.P011
{
    public class HtmlCreationServiceTests : IDisposable
    {
        private static readonly byte[] Logo = { 137, 80, 78, 71 };
        private static readonly byte[] Photo = { 255, 216, 255 };
        /// <summary>
        /// A fresh GUID per instance. xUnit creates a new instance for each test, so no two tests
        /// share this folder.
        /// </summary>
        private readonly string folder = Path.Combine(Path.GetTempPath(), "h011-preview-" + Guid.NewGuid().ToString("N"));

        public HtmlCreationServiceTests()
        {
            Directory.CreateDirectory(folder);
            // The definition names one built-in attachment path tagged photo, a default Title, and
            // two modifiers conditioned on Name. The first turns @@ into !! and the second turns
            // !! into ??, so the output shows which modifier ran.
            File.WriteAllText(Path.Combine(folder, "Doc.xml"),
                "<HtmlPreview DataName='Doc'><DataQuery>unused</DataQuery>" +
                "<Attachments><Attachment Kind='BuildIn' Path='/Doc/Images/Image' Tags='photo' /></Attachments>" +
                "<Transform XsltFileName='doc.xslt'><Parameters><Parameter Name='Title' Value='Domyślny' /></Parameters></Transform>" +
                "<Modifiers><Modifier Condition=\"Name eq 'A &amp; B'\"><Actions><Replace OldValue='@@' NewValue='!!' /></Actions></Modifier>" +
                "<Modifier Condition=\"Name eq 'X'\"><Actions><Replace OldValue='!!' NewValue='??' /></Actions></Modifier></Modifiers></HtmlPreview>");
            // The XSLT links css/style.css and refers to logo.png. It writes @@ before the name
            // and emits one img per Image node, using the node text as src.
            File.WriteAllText(Path.Combine(folder, "doc.xslt"),
                "<xsl:stylesheet version='1.0' xmlns:xsl='http://www.w3.org/1999/XSL/Transform'><xsl:param name='Title' />" +
                "<xsl:template match='/'><html><head><link rel='stylesheet' href='css/style.css' /></head><body>" +
                "<h1><xsl:value-of select='$Title' /></h1><p>@@<xsl:value-of select='/Doc/Name' /></p><img src='logo.png' />" +
                "<xsl:for-each select='/Doc/Images/Image'><img src='{.}' /></xsl:for-each></body></html></xsl:template></xsl:stylesheet>");
            // The stylesheet is written at the folder root. The XSLT links it as css/style.css,
            // which is the path RelatedFiles is expected to report.
            File.WriteAllText(Path.Combine(folder, "style.css"), "p > b { color: red; }");
            File.WriteAllBytes(Path.Combine(folder, "logo.png"), Logo);
        }

        /// <summary>
        /// Recursive delete removes the folder and every file the constructor wrote.
        /// </summary>
        public void Dispose() => Directory.Delete(folder, true);

        /// <summary>
        /// Definitions are read from this test's folder, and the given string is served for every
        /// definition and id.
        /// </summary>
        private HtmlCreationService CreateService(string data) =>
            new HtmlCreationService(new HtmlPreviewDefinitionRepository(folder), new Data(data), new DataToValuesService(), new Attachments());

        [Fact]
        public void CreatesHtmlWithInlinedStylesImagesAsDataUrisParametersAndModifiers()
        {
            // Name contains an ampersand, so the first condition must match the unescaped 'A & B'.
            // Images is empty, so any photo in the output comes from the attachments.
            var result = CreateService("<Doc><Name>A &amp; B</Name><Images /></Doc>")
                .CreateHtml("Doc", 5, new Dictionary<string, object> { { "Title", "Faktura" } });

            // The passed Title wins over the definition's default.
            Assert.Contains("<h1>Faktura</h1>", result.Html);
            Assert.Contains("<style type=\"text/css\">p > b { color: red; }</style>", result.Html);
            // The link element is replaced by the inline style above, not kept beside it.
            Assert.DoesNotContain("<link", result.Html);
            // logo.png from the folder becomes a data URI with the png media type.
            Assert.Contains("src=\"data:image/png;base64," + Convert.ToBase64String(Logo) + "\"", result.Html);
            // The photo-tagged Zdjecie.JPG is inlined as jpeg despite its upper-case extension.
            Assert.Contains("src=\"data:image/jpeg;base64," + Convert.ToBase64String(Photo) + "\"", result.Html);
            // {1, 2} is what ids 2 and 3 return, so neither the untagged png nor the tagged pdf is
            // inlined.
            Assert.DoesNotContain(Convert.ToBase64String(new byte[] { 1, 2 }), result.Html);
            // Only the first modifier ran: @@ became !! and stayed, because Name is not X.
            Assert.Contains("<p>!!A &amp; B</p>", result.Html);
            // The files the XSLT output refers to, in this order.
            Assert.Equal(new[] { "logo.png", "css/style.css" }, result.RelatedFiles);
        }

        [Fact]
        public void DefinitionParameterIsTheDefaultAndMissingDataThrows()
        {
            // With no Title passed, the definition's Domyślny is used.
            Assert.Contains("<h1>Domyślny</h1>", CreateService("<Doc><Name>X</Name></Doc>").CreateHtml("Doc", 5).Html);
            // An unknown definition name yields null rather than an exception.
            Assert.Null(CreateService("<Doc />").CreateHtml("Unknown", 5));
            // Empty data throws a plain Exception with this message.
            Assert.Equal("Błąd odczytu danych.", Assert.Throws<Exception>(() => CreateService("").CreateHtml("Doc", 5)).Message);
        }

        [Fact]
        public void ErrorPageShowsTitleMessageAndStack()
        {
            // This overload takes a title and an exception instead of an id and parameters.
            var html = CreateService("").CreateHtml("Podgląd", new InvalidOperationException("Brak szablonu")).Html;

            // The page starts with the title, then the message, then the exception's ToString
            // text.
            Assert.StartsWith("<!DOCTYPE html><html lang=\"pl\"><body><h1>Podgląd</h1><p>Brak szablonu</p><div>System.InvalidOperationException: Brak szablonu</div>", html);
            Assert.EndsWith("</body></html>", html);
        }

        [Fact]
        public void ProductPreviewThroughTheShippedDefinitionShowsItsCodeAndName()
        {
            // The parameterless repository reads the definitions shipped with the program, not the
            // temp folder.
            var html = new HtmlCreationService(new HtmlPreviewDefinitionRepository(), new Data("<Product><Id>7</Id><Shortcut>KAWA-01</Shortcut>" +
                "<Name>Kawa ziarnista</Name><BasePrice>49.9000</BasePrice></Product>"), new DataToValuesService(), new Attachments()).CreateHtml("Product", 7).Html;

            Assert.Contains("<td>KAWA-01</td>", html);
            Assert.Contains("<h1>Kawa ziarnista</h1>", html);
        }

        private class Data : IHtmlPreviewDataRepository
        {
            private readonly string data;

            public Data(string data) => this.data = data;

            /// <summary>
            /// Ignores the definition, id and parameters.
            /// </summary>
            public string GetData(HtmlPreviewDefinition definition, int id, Dictionary<string, object> additionalParameters) => data;
        }

        private class Attachments : IAttachmentsRepository
        {
            /// <summary>
            /// A photo-tagged JPG, an untagged PNG and a photo-tagged PDF, each stamped with the
            /// owner that was asked for.
            /// </summary>
            public IList<AttachmentMetadata> GetAttachmentsByOwner(string ownerType, int ownerId) => new List<AttachmentMetadata>
            {
                new AttachmentMetadata { Id = 1, Name = "Zdjecie.JPG", Description = "", OwnerType = ownerType, OwnerId = ownerId, Tags = { "photo" } },
                new AttachmentMetadata { Id = 2, Name = "inne.png", Description = "", OwnerType = ownerType, OwnerId = ownerId },
                new AttachmentMetadata { Id = 3, Name = "umowa.pdf", Description = "", OwnerType = ownerType, OwnerId = ownerId, Tags = { "photo" } },
            };

            /// <summary>
            /// Only id 1 returns Photo. Every other id returns {1, 2}, which must not reach the
            /// HTML.
            /// </summary>
            public byte[] GetAttachmentContent(int id) => id == 1 ? Photo : new byte[] { 1, 2 };

            public int CreateAttachment(AttachmentMetadata metadata, byte[] content) => throw new NotSupportedException();

            public void UpdateAttachment(AttachmentUpdate update) => throw new NotSupportedException();

            public void DeleteAttachment(int id) => throw new NotSupportedException();
        }
    }
}
