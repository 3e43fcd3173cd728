// Stand-in for the native application's list of accounting schemes (automation object): empty.
public class BKsSchZk
{
    public int Count => 0;

    public void Load()
    {
    }
}
