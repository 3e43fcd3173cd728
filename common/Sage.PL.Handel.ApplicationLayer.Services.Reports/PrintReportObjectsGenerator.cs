using System;
using System.Collections.Generic;
using System.Dynamic;
using System.Linq;
using Sage.PL.Handel.ApplicationLayer.Interfaces.Reports;
using Sage.PL.Handel.Interfaces.DTO.AdditionalFields;

namespace Sage.PL.Handel.ApplicationLayer.Services.Reports
{
    /// <summary>
    /// Builds printout data as dynamic objects: the root carries the public properties of
    /// <typeparamref name="TRoot"/> and one member per document additional field; the root's
    /// "Positions" list holds one object per line with the properties of
    /// <typeparamref name="TPosition"/> and one member per line additional field.
    /// </summary>
    public class PrintReportObjectsGenerator<TRoot, TPosition> : IPrintReportObjectsGenerator<TRoot, TPosition>
    {
        public object GetDocumentDataSource(
            IList<AdditionalField> documentDynamicProperties,
            IList<AdditionalField> positionDynamicProperties,
            Action<dynamic> assignDocumentData,
            Action<dynamic> assignPositionsData,
            int positionsCount)
        {
            var root = CreateInstance(typeof(TRoot), documentDynamicProperties);
            var positions = new List<object>();
            for (var i = 0; i < positionsCount; i++)
            {
                positions.Add(CreateInstance(typeof(TPosition), positionDynamicProperties));
            }
            ((IDictionary<string, object>)root)["Positions"] = positions;
            assignDocumentData?.Invoke(root);
            assignPositionsData?.Invoke(positions);
            return root;
        }

        private static ExpandoObject CreateInstance(Type shape, IEnumerable<AdditionalField> dynamicProperties)
        {
            var instance = new ExpandoObject();
            IDictionary<string, object> members = instance;
            foreach (var property in shape.GetProperties())
            {
                members[property.Name] = null;
            }
            foreach (var field in dynamicProperties ?? Enumerable.Empty<AdditionalField>())
            {
                members[field.DimensionSymbol] = null;
            }
            return instance;
        }
    }
}
