// Stand-in for the native application's document-functions automation object. Issuing,
// importing, correcting and deleting documents is done by the native document engine only, so
// every call answers "not done" (NotDone; issuing: 0), no document is imported (id 0) and no
// document may be edited (0).
public class BFunkcja
{
    /// <summary>Code returned for an operation only the native application can do.</summary>
    public const int NotDone = -1;

    public int CanEditDocument(string parameters)
    {
        return 0;
    }

    public int WystawDokument(string parameters)
    {
        return 0;
    }

    public int ImportZK(BIORec record)
    {
        return 0;
    }

    public int UtworzDokumentMg(string parameters, IdRows idRows)
    {
        return NotDone;
    }

    public int UtworzKorektyMgDoHn(string parameters, IdRows idRows)
    {
        return NotDone;
    }

    public int UsunObiekt(string parameters)
    {
        return NotDone;
    }

    public int UtworzKorekteDoDok(string parameters)
    {
        return NotDone;
    }
}
