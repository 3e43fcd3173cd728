// Stand-in for the native application's purchase document (automation object). No document
// exists here, so none loads (Load answers not 0).
public class BDokumentZk
{
    public int Load(string parameters)
    {
        return BFunkcja.NotDone;
    }
}
