// Stand-in for the native application's parameters of an object to load (automation object).
public class XParams
{
    public int id { get; set; }
}
