// Stand-in for the native application's automation factory: creates the stand-in automation
// objects by name; a name it does not know gives null, and it finds no object it is asked to load.
public class XFactory
{
    public object NewObject(string name)
    {
        switch (name)
        {
            case "BFunkcja": return new BFunkcja();
            case "IdRows": return new IdRows();
            case "BIORec": return new BIORec();
            case "BDokumentZk": return new BDokumentZk();
            case "BKsSchZk": return new BKsSchZk();
            case "BUzgodnienie": return new BUzgodnienie();
            case "XUzgodnienieParams": return new XUzgodnienieParams();
            case "XParams": return new XParams();
            default: return null;
        }
    }

    public object GetObject(string name)
    {
        return NewObject(name);
    }

    public object getObject(string name, XParams parameters)
    {
        return null;
    }
}
