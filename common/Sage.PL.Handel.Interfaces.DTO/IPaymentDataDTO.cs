namespace Sage.PL.Handel.Interfaces.DTO
{
    /// <summary>
    /// Payment form and payment register of a document.
    /// </summary>
    public interface IPaymentDataDTO
    {
        int? PaymentFormId { get; set; }
        string PaymentFormName { get; set; }
        int? PaymentRegisterId { get; set; }
        string PaymentRegisterCode { get; set; }
    }
}
