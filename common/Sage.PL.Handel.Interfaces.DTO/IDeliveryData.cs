namespace Sage.PL.Handel.Interfaces.DTO
{
    /// <summary>
    /// The receiver of a document's delivery.
    /// </summary>
    public interface IDeliveryData
    {
        int? ReceiverId { get; set; }
        Sage.PL.Handel.Interfaces.DTO.Contractors.IContractorAddressDataDTO ReceiverAddressData { get; set; }
    }
}
