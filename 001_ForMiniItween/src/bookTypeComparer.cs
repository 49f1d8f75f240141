using System.Collections.Generic;

/// <summary>
/// Skill book order by book type, then by the skill taught; books that tie keep the order they were got in (smaller id first).
/// </summary>
public class bookTypeComparer : IComparer<SkillBook>
{
    public int Compare(SkillBook x, SkillBook y)
    {
        int result = x.bookType != y.bookType ? x.bookType.CompareTo(y.bookType) : x.number.CompareTo(y.number);
        return result != 0 ? result : x.id.CompareTo(y.id);
    }
}
