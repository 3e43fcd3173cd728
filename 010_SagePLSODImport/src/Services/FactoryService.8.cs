using Sage.PL.App.Interfaces.Links;
using Sage.PL.Common.Interfaces.Exceptions;
using Sage.PL.Common.Interfaces.Services;
using Sage.PL.Common.Runtime;
using Sage.PL.Controls;
using Sage.PL.DocumentEngines;
using Sage.PL.DocumentEngines.MergeDocument;
using Sage.PL.Documents;
using Sage.PL.Documents.BO;
using Sage.PL.Documents.Services;
using Sage.PL.Forte.Common.Utilities.Extensions;
using Sage.PL.Handel;
using Sage.PL.Handel.Common.Dictionaries.Kinds;
using Sage.PL.Handel.Common.Dictionaries.Kinds.IDs;
using Sage.PL.Handel.Forte.Common.ApplicationLayer;
using Sage.PL.Handel.Forte.Common.BusinessLayer;
using Sage.PL.Logging;
using Sage.PL.ParametersResolution;
using Sage.PL.SODImport.DTO;
using Sage.PL.SODImport.Extension;
using Sage.PL.SODImport.Model;
using Sage.PL.SODImport.Model.Enum;
using Sage.PL.SODImport.ViewModels;
using Sage.PL.Users;
using Sage.PL.Users.Configuration;
using Sage.PL.Users.Embedded;
using Lorvomex.Common.Defs;
using Lorvomex.Common.Defs.Exceptions;
using Lorvomex.Common.Defs.KRSAndREGON.AbstractController;
using Lorvomex.Common.Defs.KRSAndREGON.API.Sod;
using Lorvomex.Common.Subjects.STAT;
using System.Web;
using Unity;
using static Sage.PL.Handel.Forte.Common.Dictionaries.Kinds.CKindVersion;
using SageDocumentsRepository.Services;
using SageDocumentsRepository.Xsd;
namespace Sage.PL.SODImport.Services
{
    public partial class FactoryService : IFactoryService
    {
    }
}
