namespace Contacts.BusinessLayer.Common
{
    public interface IObjectWithState
    {
        ObjectState State { get; set; }
    }
    /// <summary>
    /// Unchanged is first and so is the default value 0 for a new object.
    /// </summary>
    public enum ObjectState
    {
        Unchanged,    // no action necessary, not changed in the POCO
        Added,      // INSERT
        Modified,   // UPDATE
        Deleted     // DELETE
    }
}
