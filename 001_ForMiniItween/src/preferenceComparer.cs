using System.Collections;

/// <summary>
/// Pet box order with the pets marked as favourite first; pets that tie keep the order they were got in (smaller id first).
/// </summary>
public class preferenceComparer : IComparer
{
    public int Compare(object a, object b)
    {
        Pet x = (Pet)a;
        Pet y = (Pet)b;
        int result = y.isPreference.CompareTo(x.isPreference);
        return result != 0 ? result : x.id.CompareTo(y.id);
    }
}
