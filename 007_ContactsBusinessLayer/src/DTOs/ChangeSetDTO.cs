/*
 * Groups the field changes made by one user at one audit date.
 */
using System;
using System.Collections.Generic;

namespace Contacts.BusinessLayer.DTOs
{
	public class ChangeSetDTO
	{
		public string AuditUserName { get; set; }
		public DateTime AuditDate { get; set; }
		public List<FieldChangeDTO> Changes { get; set; }

	}
}
