/*
 * Kinds of contact channel, numbered from 1, so zero matches no member.
 */
namespace Contacts.BusinessLayer.Model
{
    public enum ConnectionType
    {
        BusinessPhone = 1,

        PrivatePhone = 2,

        Email = 3,

        Fax = 4,

        Other = 5,
    }
}
