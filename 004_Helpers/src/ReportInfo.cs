/// <summary>
/// A report operation offered on a form: the report list it belongs to and its caption.
/// </summary>
public class ReportInfo
{
	public ushort ReportId;

	public string Caption;

	public ReportInfo(ushort reportId, string caption)
	{
		ReportId = reportId;
		Caption = caption;
	}
}
