using System.Collections;

/// <summary>
/// Pet box order by team cost (teamOverload), highest first; pets that tie keep the order they were got in (smaller id first).
/// </summary>
public class overComparer : IComparer
{
    public int Compare(object a, object b)
    {
        Pet x = (Pet)a;
        Pet y = (Pet)b;
        int result = y.teamOverload.CompareTo(x.teamOverload);
        return result != 0 ? result : x.id.CompareTo(y.id);
    }
}
