// Stand-in for the native application's list of links between its records and another
// system's (automation object): it finds none, and a new link is never saved.
public class BUzgodnienie
{
    public int Count => 0;

    public void Load(XUzgodnienieParams parameters)
    {
    }

    public BUzgodnienieItem AddNew()
    {
        return new BUzgodnienieItem();
    }
}
