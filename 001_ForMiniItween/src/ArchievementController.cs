/*
 * Loads the Archievement table into one process-wide instance and hands out copies of its rows
 * sorted by ID. Only the first getInstance call reads its TextAsset; later calls get the same
 * instance. A null asset on that first call leaves the list empty for good.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The avatars (Archievement table).
/// </summary>
public class ArchievementController
{
    private static ArchievementController _instance;

    private List<ArchievementData> archievements = new List<ArchievementData>();

    private ArchievementController(TextAsset text)
    {
        if (text == null)
        {
            return;
        }
        TableReader.Rows<ArchievementData>(text.bytes, "Archievement", archievements.Add);
    }

    public static ArchievementController getInstance(TextAsset text)
    {
        if (_instance == null)
        {
            _instance = new ArchievementController(text);
        }
        return _instance;
    }

    /// <summary>
    /// The avatars in the order of their icons.
    /// </summary>
    public List<ArchievementData> getAvailableHeadView()
    {
        // Sorting a copy leaves the stored rows in table order, and callers can reorder or trim
        // the returned list without touching the stored one.
        List<ArchievementData> list = new List<ArchievementData>(archievements);
        list.Sort((a, b) => a.ID.CompareTo(b.ID));
        return list;
    }
}
