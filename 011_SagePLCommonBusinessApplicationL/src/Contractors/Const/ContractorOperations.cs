/*
 * Holds contractor operation names as string constants: status checks (general, VAT, KAS,
 * VAT_VIES), data searches (general, GUS, KAS), a white list check, and checking or unchecking all
 * contractor groups.
 */
namespace Sage.PL.Common.Business.ApplicationLayer.Contractors.Const
{
    public static class ContractorOperations
    {
        public const string CheckStatus = "CheckStatus";

        public const string CheckStatusInVAT = "CheckStatusInVAT";

        public const string CheckStatusInKAS = "CheckStatusInKAS";

        public const string CheckStatusInVat_VIES = "CheckStatusInVat_VIES";

        public const string SearchData = "SearchData";

        public const string SearchDataInGUS = "SearchDataInGUS";

        public const string SearchDataInKAS = "SearchDataInKAS";

        public const string CheckWhiteList = "CheckWhiteList";

        public const string CheckAllContractorGroups = "CheckAllContractorGroups";

        public const string UnCheckAllContractorGroups = "UnCheckAllContractorGroups";
    }
}
