/*
 * Loads enemy speech lines by numeric id from a line-per-JSON text asset and serves them through
 * GetString. The lone instance is created on the first getInstance call, and its constructor
 * parses the whole asset.
 */
using System;
using System.IO;
using UnityEngine;
using System.Collections.Generic;

public class EnemySpeakString
{
    public static EnemySpeakString getInstance()
    {
        if (stringsCtrl == null)
            stringsCtrl = new EnemySpeakString();
        return stringsCtrl;
    }

    /// <summary>
    /// Field initialisers run before this body, so strings already exists when loading fills it.
    /// </summary>
    private EnemySpeakString()
    {
        loadStringResource();
    }

    private void loadStringResource()
    {
        GeneralDebugger.ConsoleDebug("Load EnemySpeak Information data here..");
        using (StreamReader textReader = new StreamReader(new MemoryStream(InstanceOnce.St_Self.text_EnemySpeak.bytes)))
        {
            string jdata;
            while ((jdata = textReader.ReadLine()) != null)
            {
                // Lines starting with "#" and blank lines are skipped.
                if (jdata.StartsWith("#") || jdata.Trim().Equals(string.Empty))
                {
                    continue;
                }
                try
                {
                    Strings str = fastJSON.JSON.Instance.ToObject<Strings>(jdata);
                    // In the stored text, "/(" and "/)" become "{" and "}".
                    str.txt = str.txt.Replace("/(", "{");
                    str.txt = str.txt.Replace("/)", "}");
                    // On a duplicate id the first entry is kept and the later one only logged.
                    if (strings.ContainsKey(str.id))
                    {
                        TALVENO.LogWarning("strings contains key = " + str.id);
                    }
                    else
                    {
                        strings.Add(str.id, str);
                    }
                }
                catch (Exception)
                {
                    Debug.LogError(jdata);
                }
            }
        }
    }

    public static string GetString(int id)
    {
        Strings str = null;
        EnemySpeakString stringCtrl = getInstance();

        if (stringCtrl.strings.TryGetValue(id, out str))
        {
            return str.txt;
        }
        // An unknown id gives an empty string rather than null.
        return string.Empty;
    }


    #region Fields
    public Dictionary<int, Strings> strings = new Dictionary<int, Strings>();
    private static EnemySpeakString stringsCtrl;
    #endregion
}
