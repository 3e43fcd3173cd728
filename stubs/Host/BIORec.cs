// Stand-in for the native application's import record (automation object) that a document is
// described in before it is imported; it keeps nothing, as no document is made from it here.
public class BIORec
{
    public void Clear()
    {
    }

    public void SetAtFirst()
    {
    }

    public void BeginSection(string name)
    {
    }

    public void EndSection()
    {
    }

    public void SetField(string name, string value)
    {
    }
}
