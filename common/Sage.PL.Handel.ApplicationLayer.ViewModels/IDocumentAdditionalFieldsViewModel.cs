using System.Collections.Generic;

namespace Sage.PL.Handel.ApplicationLayer.ViewModels
{
    /// <summary>The additional fields of a document.</summary>
    public interface IDocumentAdditionalFieldsViewModel<T>
    {
        IDictionary<string, object> Values { get; }
    }
}
