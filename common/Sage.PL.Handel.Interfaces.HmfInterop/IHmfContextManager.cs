namespace Sage.PL.Handel.Interfaces.HmfInterop
{
    /// <summary>
    /// The native application's working context: the department and warehouse selected for the
    /// logged-in user.
    /// </summary>
    public interface IHmfContextManager
    {
        /// <summary>Id of the selected department; 0 when none is selected.</summary>
        int GetSelectedDepartment();

        /// <summary>Selects the department.</summary>
        void SetDepartment(int departmentId);

        /// <summary>Id of the logged-in user's default department.</summary>
        int GetDefaultDepartmentForCurrentUser();

        /// <summary>Selects the warehouse.</summary>
        void SetInventory(int inventoryId);

        /// <summary>Id of the logged-in user's default warehouse.</summary>
        int GetDefaultInventoryForCurrentUser();

        /// <summary>Warehouse chosen in the application's status bar; 0 or less when none.</summary>
        int GetSelectedInventory();
    }
}
