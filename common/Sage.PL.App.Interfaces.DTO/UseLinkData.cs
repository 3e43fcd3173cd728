namespace Sage.PL.App.Interfaces.DTO
{
    /// <summary>What a linked list hands back to its client when the user picks a record: the record's id.</summary>
    public class UseLinkData
    {
        public int Id { get; set; }

        /// <summary>The ids of several picked records; null when a single record is in <see cref="Id"/>.</summary>
        public System.Collections.Generic.List<int> Items { get; set; }
    }
}
