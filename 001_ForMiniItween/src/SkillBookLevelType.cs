// Grade of a skill book.
public static class SkillBookLevelType
{
    public const int BOOK_LEVEL_1 = 1;
    public const int BOOK_LEVEL_2 = 2;
}
