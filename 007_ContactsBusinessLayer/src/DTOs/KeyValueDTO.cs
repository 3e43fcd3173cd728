/*
 * A generic integer id and name pair, used for simple lookups.
 */
namespace Contacts.BusinessLayer.DTOs
{
    public class KeyValueDTO
    {
        public int Id { get; set; }
        public string Name { get; set; }
    }
}
