/*
 * Carries a contact's personal and contact data, its owning user, and its optional contractor with
 * that contractor's name and NIP.
 */
namespace Contacts.BusinessLayer.DTOs
{
    public class ContactDTO
    {
        public int Id { get; set; }
        public string NameAndSurname { get; set; }
        public string Name { get; set; }
        public string Surname { get; set; }
        public string Position { get; set; }
        public string Phone { get; set; }
        public string Email { get; set; }
        public string OwnerName { get; set; }
        public int OwnerId { get; set; }
        /// <summary>
        /// Nullable, so a contact can exist with no contractor, while OwnerId is always an int.
        /// </summary>
        public int? ContractorId { get; set; }
        public string Contractor { get; set; }
        public string Nip { get; set; }
    }
}
