/*
 * Holds the permission code string for the purchase document list.
 */
namespace Sage.PL.SODImport.Common
{
    public static class PermissionCodes
    {
        public const string PurchaseDocumentList = "{'Lorvomex':'0','LorvomexERP':'F7AA5AEF-10FF-47F9-B3CD-56E15EE3C2F7'}";
    }
}
