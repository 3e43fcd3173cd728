// Stand-in for one row of the native application's list of document ids.
public class IdRow
{
    public int id { get; set; }
}
