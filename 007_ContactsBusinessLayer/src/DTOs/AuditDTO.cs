/*
 * Pairs an audit timestamp with the user who made the change.
 */
using System;

namespace Contacts.BusinessLayer.DTOs
{
	public class AuditDto
    {

        public DateTime AuditDate { get; set; }
        public string AuditUser { get; set; }
	}
}
