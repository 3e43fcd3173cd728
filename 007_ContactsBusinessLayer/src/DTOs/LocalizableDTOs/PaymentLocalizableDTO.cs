/*
 * Display-labelled payment details for an offer: the register and payment form as text, plus
 * nested bank account details that stay null until assigned.
 */
using System.ComponentModel;

namespace Contacts.BusinessLayer.DTOs.LocalizableDTOs
{
    public class PaymentLocalizableDTO
    {
        [DisplayName("Rejestr płatności")]
        public string PaymentRegister { get; set; }

        [DisplayName("Forma płatności")]
        public string PaymentType { get; set; }

        [DisplayName("Rachunek bankowy")]
        public BankLocalizableDTO BankDetails { get; set; }
    }
}
