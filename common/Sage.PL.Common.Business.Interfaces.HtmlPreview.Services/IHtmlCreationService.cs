/*
 * Contract for building HtmlCreationResult values. A record preview is built from a data name or
 * an already loaded definition, plus the record id, optional extra parameters and a cancellation
 * source. It also builds an error page and an empty page.
 */
using System;
using System.Collections.Generic;
using System.Threading;

namespace Sage.PL.Common.Business.Interfaces.HtmlPreview.Services
{
    /// <summary>Creates HTML previews of records, and the error and empty pages.</summary>
    public interface IHtmlCreationService
    {
        HtmlCreationResult CreateHtml(string dataName, int id, Dictionary<string, object> additionalParameters = null, CancellationTokenSource cts = null);

        HtmlCreationResult CreateHtml(HtmlPreviewDefinition htmlPreviewDefinition, int id, Dictionary<string, object> additionalParameters = null, CancellationTokenSource cts = null);

        HtmlCreationResult CreateHtml(string title, Exception ex);

        HtmlCreationResult CreateEmptyHtml();
    }
}
