using System.Collections.Generic;

namespace Sage.PL.Common.Business.Interfaces.HtmlPreview.Repositories
{
    /// <summary>Reads the data of one record as XML for its preview.</summary>
    public interface IHtmlPreviewDataRepository
    {
        string GetData(HtmlPreviewDefinition definition, int id, Dictionary<string, object> additionalParameters);
    }
}
