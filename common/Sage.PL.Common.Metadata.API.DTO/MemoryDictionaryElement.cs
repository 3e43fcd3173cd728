namespace Sage.PL.Common.Metadata.API.DTO
{
    /// <summary>An element of a dictionary held in memory.</summary>
    public class MemoryDictionaryElement : DictionaryElement
    {
    }
}
