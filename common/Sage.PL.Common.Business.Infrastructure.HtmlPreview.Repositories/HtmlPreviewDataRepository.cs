using System.Collections.Generic;
using System.Data.SqlClient;
using System.Linq;
using System.Text;
using Lorvomex.Common.DAL;
using Sage.PL.Common.Business.Interfaces.HtmlPreview;
using Sage.PL.Common.Business.Interfaces.HtmlPreview.Repositories;

namespace Sage.PL.Common.Business.Infrastructure.HtmlPreview.Repositories
{
    /// <summary>
    /// Runs the definition's data query against the company database with the record id as @Id
    /// and the additional parameters as parameters of their names; the rows of its one column are
    /// joined into the XML text (as SQL Server returns FOR XML results).
    /// </summary>
    public class HtmlPreviewDataRepository : IHtmlPreviewDataRepository
    {
        public string GetData(HtmlPreviewDefinition definition, int id, Dictionary<string, object> additionalParameters)
        {
            if (string.IsNullOrEmpty(definition.DataQuery))
            {
                return null;
            }
            var parameters = new List<SqlParameter> { new SqlParameter("@Id", id) };
            if (additionalParameters != null)
            {
                parameters.AddRange(additionalParameters
                    .Where(p => p.Value != null && definition.DataQuery.Contains("@" + p.Key))
                    .Select(p => new SqlParameter("@" + p.Key, p.Value)));
            }
            var parts = SqlAccess.Query(definition.DataQuery, r => r.GetValue(0)?.ToString(), parameters.ToArray());
            return parts.Aggregate(new StringBuilder(), (sb, s) => sb.Append(s)).ToString();
        }
    }
}
