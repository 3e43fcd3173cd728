namespace Sage.PL.Handel.ApplicationLayer.Interfaces
{
    /// <summary>What decides whether a document may be locked for editing.</summary>
    public interface ILockAndReadOnlyCheck
    {
        bool HmImported { get; }

        bool IsArchived { get; }
    }
}
