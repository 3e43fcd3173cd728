namespace Lorvomex.HMF.ManagedExtensions.Interfaces.MenuItems
{
    /// <summary>
    /// When a main-menu item is shown.
    /// </summary>
    public enum MenuItemVisibilityCondition
    {
        /// <summary>Always shown.</summary>
        Always,
        /// <summary>Only while a company is open.</summary>
        WhenCompanyOpened,
        /// <summary>Only while no company is open.</summary>
        WhenCompanyClosed,
        /// <summary>Only while a company is open and the user is the system administrator.</summary>
        WhenCompanyOpenedAsSystemAdministrator,
        /// <summary>As above, for data migrated from the earlier program version.</summary>
        WhenCompanyOpenedAsSystemAdministratorMigration,
        /// <summary>While a company is open and the new card indexes are in use.</summary>
        NewCardIndex,
        /// <summary>While a company is open and the old card indexes are in use.</summary>
        OldCardIndex,
        /// <summary>While a company is open with the BI reports available.</summary>
        WhenCompanyOpened_BI,
        /// <summary>While a company is open with Smart BI available.</summary>
        WhenCompanyOpened_SmartBI,
        /// <summary>While a company is open with KSeF available.</summary>
        WhenCompanyOpened_KSEF
    }
}
