using Sage.PL.App.Interfaces.Links;
using Sage.PL.Documents;
using Sage.PL.Documents.Services;
using Sage.PL.Handel;
using Sage.PL.SODImport.DTO;
using Sage.PL.SODImport.Model;
using Sage.PL.Users;
using Lorvomex.Common.Defs;
using System.Web;
using Unity;
namespace Sage.PL.SODImport.Services
{
    public partial class FactoryService : IFactoryService
    {
    }
}
