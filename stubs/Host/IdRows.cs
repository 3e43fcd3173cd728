// Stand-in for the native application's list of document ids (automation object), filled by the
// calls that create documents; 1-based.
using System.Collections.Generic;

public class IdRows
{
    private readonly List<IdRow> rows = new List<IdRow>();

    public int Count()
    {
        return rows.Count;
    }

    public IdRow item(int index)
    {
        return rows[index - 1];
    }
}
