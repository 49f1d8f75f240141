using System.Collections;

/// <summary>
/// Pet box order by recovery, highest first; pets that tie keep the order they were got in (smaller id first).
/// </summary>
public class cureComparer : IComparer
{
    public int Compare(object a, object b)
    {
        Pet x = (Pet)a;
        Pet y = (Pet)b;
        int result = y.getRecover().CompareTo(x.getRecover());
        return result != 0 ? result : x.id.CompareTo(y.id);
    }
}
