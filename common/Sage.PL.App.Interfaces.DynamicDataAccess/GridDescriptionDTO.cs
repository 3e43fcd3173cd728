namespace Sage.PL.App.Interfaces.DynamicDataAccess
{
    /// <summary>
    /// The data a list grid reads: the view (or table) name.
    /// </summary>
    public class GridDescriptionDTO
    {
        public string TableName { get; set; }
    }
}
