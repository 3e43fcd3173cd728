// Stand-in for one link of the native application's list of links (BUzgodnienie). Saving is
// done by the native application only, so Save answers "not done".
public class BUzgodnienieItem
{
    public int typ { get; set; }
    public int IdNadawcy { get; set; }
    public int idNasz { get; set; }
    public int? idObcy { get; set; }
    public string kodObcy { get; set; }

    public int Save()
    {
        return BFunkcja.NotDone;
    }

    public void undo()
    {
    }
}
