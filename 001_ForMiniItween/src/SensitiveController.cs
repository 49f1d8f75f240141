using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The words a player name may not contain (SensitiveData table: one word a line).
/// </summary>
public class SensitiveController
{
    private static SensitiveController _instance;

    private List<string> words = new List<string>();

    private SensitiveController(TextAsset text)
    {
        if (text == null)
        {
            return;
        }
        foreach (string line in TableReader.Lines(text.bytes))
        {
            words.Add(line.Trim().ToLowerInvariant());
        }
    }

    public static SensitiveController getInstance(TextAsset text)
    {
        if (_instance == null)
        {
            _instance = new SensitiveController(text);
        }
        return _instance;
    }

    /// <summary>
    /// True when the text contains one of the words (case does not matter).
    /// </summary>
    public bool check(string text)
    {
        if (string.IsNullOrEmpty(text))
        {
            return false;
        }
        string lower = text.ToLowerInvariant();
        foreach (string word in words)
        {
            if (lower.Contains(word))
            {
                return true;
            }
        }
        return false;
    }
}
