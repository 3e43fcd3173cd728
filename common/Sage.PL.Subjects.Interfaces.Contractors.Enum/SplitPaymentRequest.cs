namespace Sage.PL.Subjects.Interfaces.Contractors.Enum
{
    /// <summary>
    /// Whether the contractor asks for split-payment (MPP) transfers.
    /// </summary>
    public enum SplitPaymentRequest
    {
        No,
        Yes
    }
}
