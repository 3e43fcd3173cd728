namespace Sage.PL.Common.Business.Infrastructure.Constants
{
    /// <summary>Rights of the trade program checked by the business layer, in the permissions manager's form.</summary>
    public static class HMFRights
    {
        /// <summary>Assigning contractor groups to contractors.</summary>
        public const string HMF2406 = "{'Lorvomex':'2406','LorvomexERP':'HMF2406'}";
    }
}
