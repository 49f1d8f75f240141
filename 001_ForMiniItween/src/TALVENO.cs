using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Shorthands of the TALVENO screens: strings of the strings table with their "#" filled in, the
/// screens' prefabs (by language or not), logging and analytics events.
/// </summary>
public static class TALVENO
{
    private const string PREFAB_FOLDER = "Pack/TALVENOResources/";
    private const string LOCAL_PREFAB_FOLDER = "UnPack/TALVENOResources/";

    public static void Log(object message)
    {
        Debug.Log(message);
    }

    public static void LogWarning(object message)
    {
        Debug.LogWarning(message);
    }

    /// <summary>
    /// Records an analytics event (no analytics service here: the event goes to the log).
    /// </summary>
    public static void logEvent(string eventName)
    {
        Debug.Log("event " + eventName);
    }

    /// <summary>
    /// String id with its "#" replaced by value; with several values, each "#" in turn by the next
    /// one (TALVENOMissionInfoView passes four, Lottery one in an array).
    /// </summary>
    /// <summary>
    /// The text with its "#" replaced by the value.
    /// </summary>
    public static string Replace(string text, object value)
    {
        return text.Replace("#", System.Convert.ToString(value));
    }

    public static string Replace(int id, params object[] values)
    {
        if (values == null || values.Length == 1)
        {
            return StringsController.GetString(id).Replace("#", System.Convert.ToString(values == null ? null : values[0]));
        }
        string text = StringsController.GetString(id);
        for (int i = 0; i < values.Length; i++)
        {
            int at = text.IndexOf('#');
            if (at < 0)
            {
                break;
            }
            text = text.Substring(0, at) + System.Convert.ToString(values[i]) + text.Substring(at + 1);
        }
        return text;
    }

    /// <summary>
    /// The arguments joined into one text: ids from the strings table, strings as they are
    /// (YEString(1241, ":", name) gives "Your Skill:" and the name).
    /// </summary>
    public static string YEString(params object[] args)
    {
        return string.Concat(YEStrings(args));
    }

    /// <summary>
    /// Each argument as text: ids from the strings table, strings as they are (alert view
    /// message and button titles).
    /// </summary>
    public static List<string> YEStrings(params object[] args)
    {
        List<string> texts = new List<string>(args.Length);
        for (int i = 0; i < args.Length; i++)
        {
            texts.Add(toText(args[i]));
        }
        return texts;
    }

    public static Object YEObject(string name)
    {
        return Resources.Load(languageFolder() + PREFAB_FOLDER + name);
    }

    /// <summary>
    /// A copy of the prefab of this name (see YEObject) and its T, which is added when the prefab
    /// has none; null when there is no such prefab.
    /// </summary>
    public static T YEComponent<T>(string name) where T : Component
    {
        Object o = YEObject(name);
        if (o == null)
        {
            return null;
        }
        GameObject g = Object.Instantiate(o) as GameObject;
        T view = g.GetComponent<T>();
        if (view == null)
        {
            view = g.AddComponent<T>();
        }
        return view;
    }

    public static Object YELocalObject(string name)
    {
        return Resources.Load(languageFolder() + LOCAL_PREFAB_FOLDER + name);
    }

    public static Object YENotLanguageObj(string name)
    {
        return Resources.Load(PREFAB_FOLDER + name);
    }

    public static Object YENotLanguageLocalObj(string name)
    {
        return Resources.Load(LOCAL_PREFAB_FOLDER + name);
    }

    private static string toText(object value)
    {
        if (value is int)
        {
            return StringsController.GetString((int)value);
        }
        return System.Convert.ToString(value);
    }

    private static string languageFolder()
    {
        return PlayerPrefs.GetString("Language") == "Japanese" ? "JP/" : "US/";
    }
}
