namespace Sage.PL.Common.Metadata.API.DTO
{
    /// <summary>A dictionary held only in memory, filled by the program.</summary>
    public class MemoryDictionary : Dictionary
    {
    }
}
