namespace Sage.PL.Subjects.Interfaces.Contractors.DTO
{
    /// <summary>The answer of the EU VAT number check (VIES): whether the number is active and the name and address registered for it.</summary>
    public class ViesInfoDTO
    {
        public bool Valid { get; set; }

        public string RegisteredData { get; set; }
    }
}
