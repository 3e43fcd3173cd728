/*
 * Declares the ContractorOffer type, which holds no members of its own.
 */
namespace Contacts.BusinessLayer.DTOs
{
	public class ContractorOffer
	{
	}
}
