using System;
using System.Collections.Generic;
using Sage.PL.Handel.Interfaces.DTO.AdditionalFields;

namespace Sage.PL.Handel.ApplicationLayer.Interfaces.Reports
{
    /// <summary>
    /// Builds the data of a printout: a root object of <typeparamref name="TRoot"/>'s shape extended
    /// with the document's additional fields, and a list of <paramref name="positionsCount"/> line
    /// objects, filled by the two callbacks.
    /// </summary>
    public interface IPrintReportObjectsGenerator<TRoot, TPosition>
    {
        object GetDocumentDataSource(
            IList<AdditionalField> documentDynamicProperties,
            IList<AdditionalField> positionDynamicProperties,
            Action<dynamic> assignDocumentData,
            Action<dynamic> assignPositionsData,
            int positionsCount);
    }
}
