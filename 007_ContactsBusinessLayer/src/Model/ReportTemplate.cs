/*
 * Names a report template and its file path.
 */
namespace Contacts.BusinessLayer.Model
{
	public class ReportTemplate //NO IAuditable
	{
		public string Name { get; set; }
		public string FilePath { get; set; }
	}
}
