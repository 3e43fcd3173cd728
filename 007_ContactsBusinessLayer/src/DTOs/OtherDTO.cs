/*
 * Small lookup and display types for payment types and registers, orders, scheduler activities,
 * VAT rates, price types and units. Only ShowOrderDTO and SchedulerActivityDTO hold any logic: a
 * convenience constructor and two computed display properties.
 */
using System;
using Contacts.BusinessLayer.Entities;
using Contacts.BusinessLayer.Model;

namespace Contacts.BusinessLayer.DTOs
{
    public class PaymentTypeDTO
    {
        public int Id { get; set; }
        public string TypeName { get; set; }
        public int PaymentRegisterId { get; set; }
    }

    public class PaymentRegisterDTO
    {
        public int Id{ get; set; }
        public string RegisterName { get; set; }
        public int PaymentID { get; set; }
        public int RegistryType { get; set; }        
        public string Code { get; set; }
    }

    public class ShowOrderDTO
    {        
        public Status Status { get; set; }
        public DateTime OrderDate { get; set; }
        public int OrderId { get; set; }
        public string OrderNumber { get; set; }

        /// <summary>
        /// Keeps a no-argument constructor next to the full one, so the type can still be created
        /// empty and filled through property setters.
        /// </summary>
        public ShowOrderDTO()
        {

        }

        public ShowOrderDTO(int id, string number, DateTime date, Status status)
        {
            Status = status;
            OrderDate = date;
            OrderId = id;
            OrderNumber = number;
        }
    }

    public class SchedulerActivityDTO
    {
        #region properties
        public int Id { get; set; }
        public DateTime StartDate { get; set; }
        public DateTime EndDate { get; set; }
        public string Subject { get; set; }
        public string Description { get; set; }
        public string Result { get; set; }
        public Status Status { get; set; }
        public string ContactsString { get; set; }
        public string ContractorsString { get; set; }
        public string UsersString { get; set; }
        /// <summary>
        /// Reads through ActivityType, so it throws NullReferenceException whenever ActivityType is
        /// null.
        /// </summary>
        public string AstivityTypeString => ActivityType.Value;
        /// <summary>
        /// Any Status other than its default value shows as "Zakończony" (finished), and only the
        /// default shows as "Aktywny" (active). For example, a Status that was never set shows
        /// "Aktywny".
        /// </summary>
        public string TranslatedStatus => (Status != default(Status) ? "Zakończony" : "Aktywny");
        public ActivityType ActivityType { get; set; }
        public int Type { get; set; }
        #endregion
    }

    public class VatRateDTO
    {
        public int Id { get; set; }
        public string Name { get; set; }
        /// <summary>
        /// The rate value is a double, while amounts elsewhere in these DTOs are decimal.
        /// </summary>
        public double Value { get; set; }
    }
    
    public class PriceTypeDTO
    {
        public int Id { get; set; }
        public char Symbol { get; set; }
        public string Name { get; set; }
        public bool IsGrossPrice { get; set; }
    }

    public class UnitOfMeasurement
    {
        public int Id { get; set; }
        public string Shortcut { get; set; }
    }
}
