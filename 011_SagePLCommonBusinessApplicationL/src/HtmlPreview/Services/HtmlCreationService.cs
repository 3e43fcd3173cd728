/*
 * Builds an HTML preview for one record. It fetches the record's XML, embeds image attachments
 * into it as data URIs, runs the definition's XSLT over it, inlines the images and stylesheets the
 * output refers to, and applies text replacements whose conditions hold for the data. The public
 * CreateHtml overload taking a definition drives these steps in that fixed order and checks the
 * cancellation source between them, returning whatever result exists so far. The attachment steps
 * share one lazily parsed XDocument through a Func that returns the current document or else
 * parses the raw data, so each attachment definition sees the changes made by the ones before it.
 * ValueProvider lets the replacement conditions read values from the same XML by path.
 */
using Sage.PL.Common.Business.Interfaces.Attachments;
using Sage.PL.Common.Business.Interfaces.Attachments.DTO;
using Sage.PL.Common.Business.Interfaces.HtmlPreview;
using Sage.PL.Common.Business.Interfaces.HtmlPreview.Repositories;
using Sage.PL.Common.Business.Interfaces.HtmlPreview.Services;
using Sage.PL.Common.Metadata.API.Services;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using System.Xml;
using System.Xml.Linq;
using System.Xml.XPath;
using System.Xml.Xsl;
using Sage.PL.Common.Business.Interfaces.HtmlPreview.Enums;
using Sage.PL.Common.Metadata.ApplicationLayer.Server.Filtering;
using Sage.PL.Common.Metadata.API.Extensions;

namespace Sage.PL.Common.Business.ApplicationLayer.HtmlPreview.Services
{
    public class HtmlCreationService : IHtmlCreationService
    {
        private readonly IHtmlPreviewDefinitionRepository htmlPreviewDefinitionRepository;
        private readonly IHtmlPreviewDataRepository htmlPreviewDataRepository;
        private readonly IDataToValuesService dataToValuesService;
        private readonly IAttachmentsRepository attachmentsRepository;
        /// <summary>
        /// Prefix of every data URI built here; also used to recognise img sources that are already
        /// inlined.
        /// </summary>
        private const string imageHeader = "data:image/";

        public HtmlCreationService(IHtmlPreviewDefinitionRepository htmlPreviewDefinitionRepository, IHtmlPreviewDataRepository htmlPreviewDataRepository, IDataToValuesService dataToValuesService, IAttachmentsRepository attachmentsRepository)
        {
            this.htmlPreviewDefinitionRepository = htmlPreviewDefinitionRepository;
            this.htmlPreviewDataRepository = htmlPreviewDataRepository;
            this.dataToValuesService = dataToValuesService;
            this.attachmentsRepository = attachmentsRepository;
        }

        /// <summary>
        /// Applies the definition's XSLT file to the data and writes the output into a new
        /// XDocument. Non-null additional parameters are passed first. A definition parameter is
        /// passed only when no additional parameter has its name, even one whose value is null, so
        /// callers can override definition values by name. All parameters use the empty namespace.
        /// </summary>
        private XDocument Transform(TransformDefinition def, string data, Dictionary<string, object> additionalParameters = null)
        {
            var xsltFilePath = htmlPreviewDefinitionRepository.GetFilePath(def.XsltFileName);


            XDocument xhtml = new XDocument();
            using (var writer = xhtml.CreateWriter())
            {
                using (var dataReader = XDocument.Parse(data).CreateReader())
                using (var xsltReader = XmlReader.Create(xsltFilePath))
                {
                    var argumentList = new XsltArgumentList();
                    if (additionalParameters != null)
                    {
                        foreach (var param in additionalParameters.Where(x => x.Value != null))
                        {
                            argumentList.AddParam(param.Key, string.Empty, param.Value ?? string.Empty);
                        }
                    }
                    foreach (var param in def.Parameters.Where(x => !(additionalParameters?.ContainsKey(x.Name) ?? false)).OrderBy(x => x.Order))
                    {
                        argumentList.AddParam(param.Name, string.Empty, param.Value ?? string.Empty);
                    }


                    var xslt = new XslCompiledTransform();
                    // document() calls and embedded script blocks in the stylesheet are allowed,
                    // and references in it are resolved through XmlUrlResolver.
                    xslt.Load(xsltReader, new XsltSettings(enableDocumentFunction: true, enableScript: true), new XmlUrlResolver());
                    xslt.Transform(dataReader, argumentList, writer);
                }
            }
            return xhtml;
        }

        /// <summary>
        /// Builds a data URI: type "png" with content "iVBO" gives "data:image/png;base64,iVBO"; an
        /// empty type gives "data:image/;base64,...".
        /// </summary>
        private string GetImageValue(string type, string base64Content)
        {
            return imageHeader + type + ";base64," + base64Content;
        }

        private string GetImageValue(string type, byte[] content)
        {
            return GetImageValue(type, Convert.ToBase64String(content));
        }

        /// <summary>
        /// Reads the whole file from disk and inlines it, taking the type from its extension; an
        /// unknown extension gives an empty type.
        /// </summary>
        private string GetImageValue(string fileName)
        {
            var content = File.ReadAllBytes(fileName);
            var extension = GetImageType(fileName);

            return GetImageValue(extension, content);
        }

        /// <summary>
        /// add xml to xData in 'xPath' path
        /// if the parent node in xPath is missing, it is created under its own parent
        /// </summary>
        private XDocument AddAttachment(AttachmentMetadata attachment, string htmlContent, string xPath, XDocument xData)
        {
            var pathArray = xPath.Split(new[] { XPathExtensions.Separator }, StringSplitOptions.RemoveEmptyEntries);
            // Paths with fewer than three segments leave the document unchanged. The last segment
            // names the new element. It is added under the first element matched by
            // xPath.Parent(). If nothing matches, an element named by the second-to-last segment
            // is first created under the first match of Parent() applied again. If that finds
            // nothing too, nothing is added.
            if (pathArray.Count() >= 3)
            {
                var nodeName = pathArray[pathArray.Count() - 1];
                var parentNodeName = pathArray[pathArray.Count() - 2];
                var parentXPath = xPath.Parent();


                var parents = xData.XPathSelectElements(parentXPath);
                var parent = parents.FirstOrDefault();
                if (parent == null)
                {
                    var pParents = xData.XPathSelectElements(parentXPath.Parent());
                    var pParent = pParents.FirstOrDefault();
                    if (pParent != null)
                    {
                        parent = new XElement(parentNodeName);
                        pParent.Add(parent);
                    }
                }

                if (parent != null)
                {
                    // The element's text is the data URI and its attributes copy the attachment
                    // metadata; a null description becomes empty because XAttribute rejects a null
                    // value.
                    var element = new XElement(nodeName, htmlContent);
                    element.Add(new XAttribute(nameof(attachment.Id), attachment.Id));
                    element.Add(new XAttribute(nameof(attachment.Name), attachment.Name));
                    element.Add(new XAttribute(nameof(attachment.Description), attachment.Description ?? string.Empty));
                    element.Add(new XAttribute(nameof(attachment.OwnerType), attachment.OwnerType));
                    element.Add(new XAttribute(nameof(attachment.OwnerId), attachment.OwnerId));
                    element.Add(new XAttribute(nameof(attachment.CreatedByUserId), attachment.CreatedByUserId));
                    element.Add(new XAttribute(nameof(attachment.CreatedDateTime), attachment.CreatedDateTime));


                    parent.Add(element);
                }
            }
            return xData;
        }

        /// <summary>
        /// Maps a file extension, ignoring case, to the image subtype used in data URIs:
        /// "Photo.JPG" gives "jpeg" and "a.svg" gives "svg+xml". Anything else, including no
        /// extension, gives an empty string, which marks the file as not an image.
        /// </summary>
        private string GetImageType(string fileName)
        {
            string type = Path.GetExtension(fileName).TrimStart('.').ToLower();

            switch (type)
            {
                case "apng":
                case "avif":
                case "gif":
                case "png":
                case "webp":
                    return type;
                case "svg": return "svg+xml";
                case "jfif":
                case "jpg":
                case "jpeg":
                case "pjp":
                case "pjpeg": return "jpeg";
                default: return string.Empty;
            }
        }

        /// <summary>
        /// An attachment qualifies only if its name has an image extension. A definition with no
        /// tags then accepts it. Otherwise one comma-separated definition tag must equal, ignoring
        /// case, one of the attachment's tags, its image type or its file name without extension.
        /// For example, tags "logo,gif" accept "Logo.png" by name. Tags are not trimmed, so " gif"
        /// does not match "gif".
        /// </summary>
        private bool IsAttachmentCompatibleWithDefinition(AttachmentMetadata attachment, AttachmentDefinition def)
        {
            var attachmentType = GetImageType(attachment.Name);

            if (string.IsNullOrEmpty(attachmentType))
            {
                return false;
            }


            if (string.IsNullOrEmpty(def.Tags))
            {
                return true;
            }

            var attachmentTags = attachment.Tags.ToList();
            attachmentTags.Add(attachmentType);
            attachmentTags.Add(Path.GetFileNameWithoutExtension(attachment.Name));
            var defTags = def.Tags.Split(',');
            foreach (var tag in defTags)
            {
                if (attachmentTags.Contains(tag, StringComparer.OrdinalIgnoreCase))
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// The document is obtained only when the first compatible attachment is found, then reused
        /// for the rest. When none qualifies it is still obtained through dataProvider, so the
        /// caller always gets one back. Cancellation stops the loop but keeps attachments already
        /// added.
        /// </summary>
        private XDocument ProcessBuildInAttachment(string dataName, int id, AttachmentDefinition def, Func<XDocument> dataProvider, CancellationTokenSource cts)
        {
            XDocument xData = null;
            var xDataFunc = new Func<XDocument>(() => xData ?? dataProvider());
            var attachments = attachmentsRepository.GetAttachmentsByOwner(dataName, id);
            foreach (var attachment in attachments)
            {
                if (cts?.IsCancellationRequested == true)
                {
                    break;
                }

                if (IsAttachmentCompatibleWithDefinition(attachment, def))
                {
                    var content = attachmentsRepository.GetAttachmentContent(attachment.Id);
                    xData = AddAttachment(attachment, GetImageValue(GetImageType(attachment.Name), content), def.Path, xDataFunc());
                }
            }
            return xDataFunc();
        }

        /// <summary>
        /// Treats the text of every child of the element at the path's parent as base64 content and
        /// wraps it in a data URI. The subtype comes from the child's Type attribute, or is empty
        /// when that attribute is missing. A path with fewer than three segments, or whose parent
        /// isn't found, leaves the document as it is.
        /// </summary>
        private XDocument ProcessExternalAttachment(AttachmentDefinition def, Func<XDocument> dataProvider)
        {
            var xData = dataProvider();
            var path = def.Path;
            var pathArray = path.Split(new[] { XPathExtensions.Separator }, StringSplitOptions.RemoveEmptyEntries);
            XAttribute typeAttribute;

            if (pathArray.Count() >= 3)
            {
                var parentXPath = path.Parent();

                var parents = xData.XPathSelectElements(parentXPath);

                var parent = parents.FirstOrDefault();
                if (parent != null)
                {
                    var elements = parent.Elements().ToArray();
                    for (int i = 0; i < elements.Count(); i++)
                    {
                        var element = elements[i];
                        typeAttribute = element.Attribute("Type");
                        element.Value = (GetImageValue(typeAttribute == null ? "" : typeAttribute.Value, element.Value));
                    }
                }
            }

            return xData;
        }

        /// <summary>
        /// Each definition receives xDataFunc, which closes over the local xData, so later
        /// definitions work on the document produced by earlier ones instead of reparsing the raw
        /// data. With no attachment definitions the original string comes back untouched; otherwise
        /// the XML is reserialized even if nothing changed. Kinds other than the two handled are
        /// ignored.
        /// </summary>
        private string ProcessAttachments(HtmlPreviewDefinition def, int id, string data, CancellationTokenSource cts)
        {
            XDocument xData = null;
            Func<XDocument> xDataFunc = new Func<XDocument>(() => xData ?? XDocument.Parse(data));
            foreach (var attachmentDef in def.Attachments)
            {
                switch (attachmentDef.Kind)
                {
                    case AttachmentKind.BuildIn:
                        xData = ProcessBuildInAttachment(def.DataName, id, attachmentDef, xDataFunc, cts);
                        break;

                    case AttachmentKind.External:
                        xData = ProcessExternalAttachment(attachmentDef, xDataFunc);
                        break;
                }
            }
            if (xData == null)
            {
                return data;
            }
            return xData.ToString();
        }

        /// <summary>
        /// Returns null when no preview definition exists for the data name, rather than throwing.
        /// </summary>
        public HtmlCreationResult CreateHtml(string dataName, int id, Dictionary<string, object> additionalParameters = null, CancellationTokenSource cts = null)
        {
            var htmlPreviewDefinition = htmlPreviewDefinitionRepository.GetDefinition(dataName);
            if (htmlPreviewDefinition == null)
            {
                return null;
            }
            return CreateHtml(htmlPreviewDefinition, id, additionalParameters, cts);
        }

        /// <summary>
        /// Inlines resources referenced by the transformed HTML and records each original reference
        /// in RelatedFiles. Image sources that aren't already data URIs are read from the
        /// repository's file path and embedded.
        /// </summary>
        private HtmlCreationResult ProcessRelatedFiles(XDocument xHtml, HtmlCreationResult result)
        {
            var styleElements = new Dictionary<string, string>();
            result.RelatedFiles = new List<string>();
            foreach (var element in xHtml.Root.Descendants("img").ToList())
            {
                var src = element.Attribute("src")?.Value;

                if (!string.IsNullOrEmpty(src) && !src.StartsWith(imageHeader))
                {
                    result.RelatedFiles.Add(src);
                    element.Attribute("src").Value = GetImageValue(htmlPreviewDefinitionRepository.GetFilePath(src));
                }
            }
            
            var links = xHtml.Root.Descendants("link").ToList();
            for (int i = 0; i < links.Count; i++)
            {
                var element = links[i];
                var href = element.Attribute("href")?.Value;

                if (!string.IsNullOrEmpty(href))
                {
                    result.RelatedFiles.Add(href);

                    if (element.Attribute("rel")?.Value.Equals("stylesheet") == true)
                    {
                        // A stylesheet link is replaced by a style element holding a unique GUID
                        // placeholder. The CSS is swapped in for that placeholder after
                        // serialization, so characters such as < and & in it are written raw
                        // instead of being XML-escaped.
                        var newElement = new XElement("style", new XAttribute("type", "text/css"));
                        newElement.Value = Guid.NewGuid().ToString();
                        // The file is looked up by its bare name, with any folder part of href
                        // dropped, and decoded with the system default encoding.
                        styleElements[newElement.Value] = Encoding.Default.GetString(htmlPreviewDefinitionRepository.GetFile(Path.GetFileName(href)));
                        element.AddBeforeSelf(newElement);
                        element.Remove();
                    }
                    else
                    {
                        // Other links keep their element but are pointed at the repository's file
                        // path.
                        element.Attribute("href").Value = htmlPreviewDefinitionRepository.GetFilePath(href);
                    }
                }
            }

            result.Html = xHtml.ToString();
            foreach (var element in styleElements)
            {
                result.Html = result.Html.Replace(element.Key, element.Value);
            }

            return result;
        }

        /// <summary>
        /// Applies each modifier whose condition is empty or evaluates true against the data. Its
        /// actions replace text in the HTML and in every related file path, one after another, so
        /// later actions see the results of earlier ones. The data here is the XML after
        /// attachments were added.
        /// </summary>
        private HtmlCreationResult Postprocessing(HtmlPreviewDefinition def, string data, HtmlCreationResult result)
        {
            var valueProvider = new ValueProvider(dataToValuesService, def.DataName, data);
            foreach (var modifier in def.Modifiers)
            {
                if (string.IsNullOrEmpty(modifier.Condition) || ODataCompileHelper.Compile(modifier.Condition).Evaluate(valueProvider))
                {
                    foreach (var element in modifier.Actions)
                    {
                        result.Html = result.Html.Replace(element.OldValue, element.NewValue);
                        for (int i = 0; i < result.RelatedFiles.Count; i++)
                        {
                            result.RelatedFiles[i] = result.RelatedFiles[i].Replace(element.OldValue, element.NewValue);
                        }
                    }
                }
            }


            return result;
        }

        /// <summary>
        /// Each cancellation check returns the result as built so far. Before ProcessRelatedFiles
        /// only DataName and Id are set; after it, Html and RelatedFiles are filled but modifiers
        /// are not applied.
        /// </summary>
        public HtmlCreationResult CreateHtml(HtmlPreviewDefinition htmlPreviewDefinition, int id, Dictionary<string, object> additionalParameters = null, CancellationTokenSource cts = null)
        {
            var result = new HtmlCreationResult
            {
                DataName = htmlPreviewDefinition.DataName,
                Id = id,
            };

            if (cts?.IsCancellationRequested == true)
            {
                return result;
            }

            var data = htmlPreviewDataRepository.GetData(htmlPreviewDefinition, id, additionalParameters);

            // Missing or empty data is an error, unlike a missing definition, which yields null.
            if (string.IsNullOrEmpty(data))
            {
                throw new Exception("Błąd odczytu danych.");
            }

            if (cts?.IsCancellationRequested == true)
            {
                return result;
            }

            // atachments
            data = ProcessAttachments(htmlPreviewDefinition, id, data, cts);

            if (cts?.IsCancellationRequested == true)
            {
                return result;
            }

            var xhtml = Transform(htmlPreviewDefinition.Transform, data, additionalParameters);

            if (cts?.IsCancellationRequested == true)
            {
                return result;
            }

            result = ProcessRelatedFiles(xhtml, result);

            if (cts?.IsCancellationRequested == true)
            {
                return result;
            }

            return Postprocessing(htmlPreviewDefinition, data, result);
        }

        /// <summary>
        /// Builds an error page holding the title, the exception message and each non-empty line of
        /// the exception's full text, stack trace included, in a div of its own.
        /// </summary>
        public HtmlCreationResult CreateHtml(string title, Exception ex)
        {
            StringBuilder sb = new StringBuilder();
            sb.Append("<!DOCTYPE html><html lang=\"pl\"><body>" +
                      $"<h1>{title}</h1>" +
                      $"<p>{ex.Message}</p>");

            foreach (var text in ex.ToString().Split(new [] { Environment.NewLine }, StringSplitOptions.RemoveEmptyEntries))
            {
                sb.Append($"<div>{text}</div>");
            }
            sb.Append("</body></html>");

            return new HtmlCreationResult
            {
                Html = sb.ToString()
            };
        }

        public HtmlCreationResult CreateEmptyHtml()
        {
            return new HtmlCreationResult
            {
                Html = "<!DOCTYPE html><html/>"
            };
        }
    }

    /// <summary>
    /// Supplies values to compiled modifier conditions by reading them from the record's XML; only
    /// property lookups are supported.
    /// </summary>
    internal class ValueProvider : IValueProvider
    {
        private readonly IDataToValuesService dataToValuesService;
        private readonly string dataName;
        private readonly string xmlData;
        private XDocument xData;

        public ValueProvider(IDataToValuesService dataToValuesService, string dataName, string xmlData)
        {
            this.dataToValuesService = dataToValuesService;
            this.dataName = dataName;
            this.xmlData = xmlData;
        }

        public object Get(PropertyExpression property)
        {
            // The XML is parsed only on the first lookup, so modifiers without conditions never
            // trigger a parse.
            if (xData == null)
            {
                xData = XDocument.Parse(xmlData);
            }

            var propertyName = property.Name;

            // A bare name such as "Number" is joined with the data name as root, while a name
            // already containing the separator is used as a full path. Values are always requested
            // as strings.
            if (!propertyName.Contains(XPathExtensions.Separator))
            {
                propertyName = XPathExtensions.JoinWithRoot(dataName, propertyName);
            }

            return dataToValuesService.GetValueByXPath(xData, propertyName, typeof(string));
        }

        public object Get(FunctionExpression function)
        {
            // A condition that calls a function fails with NotSupportedException when it is
            // evaluated.
            throw new NotSupportedException();
        }
    }
}
