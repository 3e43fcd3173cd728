// Stand-in for the native application's automation factory: creates the stand-in automation
// objects by name; a name it does not know gives null.
public class XFactory
{
    public object NewObject(string name)
    {
        switch (name)
        {
            case "BFunkcja": return new BFunkcja();
            case "IdRows": return new IdRows();
            default: return null;
        }
    }
}
