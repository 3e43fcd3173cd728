// Stand-in for the native application's filter of the list of links (automation object).
public class XUzgodnienieParams
{
    public int typ { get; set; }
    public int IdNadawcy { get; set; }
    public int idNasz { get; set; }
    public int? idObcy { get; set; }
    public string kodObcy { get; set; }
}
