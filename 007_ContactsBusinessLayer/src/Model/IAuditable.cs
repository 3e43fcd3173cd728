/*
 * Contract for entities that record the auditing user name and the audit timestamp.
 */
using System;

namespace Contacts.BusinessLayer.Model
{
    public interface IAuditable
    {
        string AuditUserName { get; set; }
        DateTime AuditDate { get; set; }
    }
}
