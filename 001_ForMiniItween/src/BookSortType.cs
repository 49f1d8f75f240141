// Order of the skill-book list in the pet box.
public enum BookSortType
{
    SORT_BY_ID = 0,
    SORT_BY_NUMBER = 1,
    SORT_BY_TYPE = 2,
    SORT_BY_PREFERENCE = 3,
}
