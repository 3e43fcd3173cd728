/*
 * One scheduler activity: its type, time span, text fields, status, label, assigned users,
 * reminder and recurrence data, linked contacts, contractors and attachments, plus untyped custom
 * field lists.
 */
using System;
using System.Collections.Generic;

namespace Contacts.BusinessLayer.Model
{
	public class SchedulerActivity
	{
		public int Id { get; set; }
		public int Type { get; set; }
		/// <summary>
		/// Start and end are plain DateTime values, so they are always set. AllDay marks whole-day
		/// activities.
		/// </summary>
		public DateTime StartDate { get; set; }
		public DateTime EndDate { get; set; }
		public bool AllDay { get; set; }
		public string Subject { get; set; }
		public string Location { get; set; }
		public string Description { get; set; }
		public string Result { get; set; }
		public Status Status { get; set; }
		public int Label { get; set; }
		/// <summary>
		/// A text list of user ids, kept next to the single optional SchedulerUserId below; this
		/// class does not fix the text's format.
		/// </summary>
		public string SchedulerUserIds { get; set; }
		public int? SchedulerUserId { get; set; }
		public string SchedulerUser { get; set; }
		public string ReminderInfo { get; set; }
		public string RecurrenceInfo { get; set; }
		public int? RecurrencePatternId { get; set; }
		public ActivityType ActivityType { get; set; }
		public ICollection<Contact> Contacts { get; set; }
		public ICollection<SchedulerActivityContractor> SchedulerAppointmentContractors { get; set; }
		public ICollection<SchedulerActivityAttachment> Attachments { get; set; }
		/// <summary>
		/// These four lists hold untyped objects, so their element types are decided by whatever
		/// code fills them.
		/// </summary>
		public List<object> ContactsCustomField { get; set; }
		public List<object> ContractorsCustomField { get; set; }
		public List<object> SchedulerUsersCustomField { get; set; }
		public List<object> AttachmentsCustomField { get; set; }
	}
}
