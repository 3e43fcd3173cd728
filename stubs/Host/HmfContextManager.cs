// Stand-in for the native application's working context (department and warehouse chosen for the
// user). It keeps what is set; the user's defaults live in the native application, so none is known
// here (0).
using Sage.PL.Handel.Interfaces.HmfInterop;

public class HmfContextManager : IHmfContextManager
{
    private int departmentId;
    private int inventoryId;

    public int GetSelectedDepartment()
    {
        return departmentId;
    }

    public void SetDepartment(int departmentId)
    {
        this.departmentId = departmentId;
    }

    public int GetDefaultDepartmentForCurrentUser()
    {
        return 0;
    }

    public void SetInventory(int inventoryId)
    {
        this.inventoryId = inventoryId;
    }

    public int GetDefaultInventoryForCurrentUser()
    {
        return 0;
    }

    /// <summary>The warehouse last set; 0 when none was set.</summary>
    public int GetSelectedInventory()
    {
        return inventoryId;
    }
}
