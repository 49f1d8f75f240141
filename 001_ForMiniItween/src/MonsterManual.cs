using System.Collections.Generic;

/// <summary>
/// The pet book's "new" marks: the pets and skill books the player got and has not looked at in
/// the book yet (by number). Kept in the player's Preference (lastedPets, lastedSkillbook), where
/// PetDataController writes the lists back when it changes them.
/// </summary>
public class MonsterManual
{
    private static MonsterManual _manual;

    public List<int> lastedPets;
    public List<int> lastedSkillbook;

    private MonsterManual(Preference prefs)
    {
        lastedPets = new List<int>();
        lastedSkillbook = new List<int>();
        if (prefs != null)
        {
            if (prefs.lastedPets != null)
            {
                lastedPets.AddRange(prefs.lastedPets);
            }
            if (prefs.lastedSkillbook != null)
            {
                lastedSkillbook.AddRange(prefs.lastedSkillbook);
            }
        }
    }

    public static MonsterManual getInstance(Preference prefs)
    {
        if (_manual == null)
        {
            _manual = new MonsterManual(prefs);
        }
        return _manual;
    }

    /// <summary>
    /// A new book from these preferences (another account, or its files were deleted).
    /// </summary>
    public static MonsterManual getReloadInstance(Preference prefs)
    {
        _manual = new MonsterManual(prefs);
        return _manual;
    }
}
