namespace Sage.PL.Handel.Core.Interfaces.DTO.Contractors
{
    /// <summary>
    /// A contractor kind of the company's dictionary.
    /// </summary>
    public class ContractorKind
    {
        public int Id { get; set; }
        public string Shortcut { get; set; }
        public string Name { get; set; }
    }
}
