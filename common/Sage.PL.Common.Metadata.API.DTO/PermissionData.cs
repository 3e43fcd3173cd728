namespace Sage.PL.Common.Metadata.API.DTO
{
    /// <summary>Whether the logged-on user holds one right.</summary>
    public class PermissionData
    {
        public string Permission { get; set; }

        public bool Access { get; set; }
    }
}
