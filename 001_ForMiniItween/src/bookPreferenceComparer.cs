using System.Collections.Generic;

/// <summary>
/// Skill book order with the books marked as favourite first; books that tie keep the order they were got in (smaller id first).
/// </summary>
public class bookPreferenceComparer : IComparer<SkillBook>
{
    public int Compare(SkillBook x, SkillBook y)
    {
        int result = y.isPreference.CompareTo(x.isPreference);
        return result != 0 ? result : x.id.CompareTo(y.id);
    }
}
