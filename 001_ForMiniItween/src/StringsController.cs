// The game's text table: GetString(id) gives the text of an id from the strings table.
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Texts by id, read from the strings table (one {"id","txt"} object per line, as EnemySpeak). The
/// LANG_ constants name ids by the screen that shows them; the number at the end is the id.
/// </summary>
public class StringsController
{
    public const int LANG_TALVENO_PETBOX_STRING_1004 = 1004;
    public const int LANG_TALVENO_PETBOX_STRING_1005 = 1005;
    public const int LANG_TALVENO_PETBOX_STRING_1006 = 1006;
    public const int LANG_TALVENO_PETBOX_STRING_1007 = 1007;
    public const int LANG_TALVENO_PETBOX_STRING_1008 = 1008;
    public const int LANG_TALVENO_PETBOX_STRING_1009 = 1009;
    public const int LANG_TALVENO_PETBOX_STRING_1010 = 1010;
    public const int LANG_TALVENO_PETBOX_STRING_1011 = 1011;
    public const int LANG_TALVENO_PETBOX_STRING_1012 = 1012;
    public const int LANG_TALVENO_PETBOX_STRING_1013 = 1013;
    public const int LANG_TALVENO_PETBOX_STRING_1040 = 1040;
    public const int LANG_TALVENO_PETBOX_STRING_1041 = 1041;
    public const int LANG_TALVENO_PETBOX_STRING_1042 = 1042;
    public const int LANG_TALVENO_PETBOX_STRING_1050 = 1050;
    public const int LANG_TALVENO_PETBOX_STRING_1056 = 1056;
    public const int LANG_TALVENO_PETBOX_STRING_1059 = 1059;
    public const int LANG_TALVENO_PETBOX_STRING_1060 = 1060;
    public const int LANG_TALVENO_PETBOX_STRING_1067 = 1067;
    public const int LANG_TALVENO_PETBOX_STRING_1068 = 1068;
    public const int LANG_TALVENO_PETBOX_STRING_1076 = 1076;
    public const int LANG_TALVENO_PETBOX_STRING_1080 = 1080;
    public const int LANG_TALVENO_PETBOX_STRING_1120 = 1120;
    public const int LANG_TALVENO_PETBOX_STRING_1121 = 1121;
    public const int LANG_TALVENO_PETBOX_STRING_1126 = 1126;
    public const int LANG_TALVENO_PETBOX_STRING_1131 = 1131;
    public const int LANG_TALVENO_PETBOX_STRING_1132 = 1132;
    public const int LANG_TALVENO_PETBOX_STRING_1133 = 1133;
    public const int LANG_TALVENO_PETBOX_STRING_1134 = 1134;
    public const int LANG_TALVENO_PETBOX_STRING_1157 = 1157;
    public const int LANG_TALVENO_PETBOX_STRING_1158 = 1158;
    public const int LANG_TALVENO_PETBOX_STRING_1159 = 1159;
    public const int LANG_TALVENO_PETBOX_STRING_1160 = 1160;
    public const int LANG_TALVENO_PETBOX_STRING_1161 = 1161;
    public const int LANG_TALVENO_PETBOX_STRING_1291 = 1291;
    public const int LANG_TALVENO_PETBOX_STRING_1292 = 1292;
    public const int LANG_TALVENO_PETBOX_STRING_1293 = 1293;
    public const int LANG_TALVENO_TOOLS_DESCRIPTION_1239 = 1239;

    private static Dictionary<int, Strings> strings = new Dictionary<int, Strings>();

    /// <summary>
    /// Replaces the table with the lines of the asset. Lines starting with "#" and blank lines are
    /// comments; "/(" and "/)" stand for "{" and "}". On a repeated id the first line wins.
    /// </summary>
    public static void loadStringResource(TextAsset asset)
    {
        strings = new Dictionary<int, Strings>();
        if (asset == null)
        {
            Debug.LogError("strings table not found");
            return;
        }
        foreach (string line in TableReader.Lines(asset.bytes))
        {
            if (line.StartsWith("#"))
            {
                continue;
            }
            try
            {
                Strings str = fastJSON.JSON.Instance.ToObject<Strings>(line);
                str.txt = str.txt.Replace("/(", "{").Replace("/)", "}");
                if (strings.ContainsKey(str.id))
                {
                    Debug.LogWarning("strings contains key = " + str.id);
                }
                else
                {
                    strings.Add(str.id, str);
                }
            }
            catch (Exception)
            {
                Debug.LogError(line);
            }
        }
    }

    /// <summary>
    /// An unknown id gives an empty string.
    /// </summary>
    public static string GetString(int id)
    {
        Strings str = null;
        if (strings.TryGetValue(id, out str))
        {
            return str.txt;
        }
        return string.Empty;
    }
}
