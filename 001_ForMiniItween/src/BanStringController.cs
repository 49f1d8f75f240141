/*
 * Loads localized strings once into a lazily created singleton and looks them up by numeric id.
 * The first read of Instance runs the constructor. It picks the Japanese resource when the saved
 * Language preference is Japanese, and the default one otherwise. It then parses one JSON object
 * per line into BanString entries keyed by id. Loading happens only once, so a later change of the
 * language preference has no effect on this instance.
 */
using UnityEngine;
using System.Collections.Generic;
using System.IO;
public class BanStringController {

    /// <summary>Ids of the BanStrings texts the quit dialog asks for by name.</summary>
    public enum PublicString
    {
        Title_QuitConfirm = 100,
        Content_QuitConfirm = 101,
        Button_Confirm = 102,
        Button_Cancel = 103,
    }

	private static BanStringController _Instance; 
    Dictionary<int, BanString> dic_BanString = new Dictionary<int, BanString>();
    private BanStringController() 
    {
        LoadStringResource();
    }
    public static BanStringController Instance
    {
        get
        {
            if (_Instance == null)
            {
                _Instance = new BanStringController();
            }
            return _Instance;
        }
    }

    void LoadStringResource()
    {
        string aPath = "UnPack/BanStrings";
        if (PlayerPrefs.GetString("Language") == SystemLanguage.Japanese.ToString())
        {
            aPath = "UnPack/JP_AssetText/BanStrings";
        }
        GeneralDebugger.ConsoleDebug("Load BanStrings Information data here..");

        using (StreamReader sr = new StreamReader(new MemoryStream((PrefabLoader.unPackLoader(aPath) as TextAsset).bytes)))
        {
            
            string strTemp = string.Empty;
            while((strTemp=sr.ReadLine())!=null)
            {
                // Lines starting with # are skipped, as are blank lines; a # after leading spaces
                // is not treated as a comment.
                if (strTemp.StartsWith("#") || strTemp.Trim().Equals(string.Empty))
                {
                    continue;
                }
                try
                {
                    BanString tempData = JsonFx.Json.JsonReader.Deserialize<BanString>(strTemp);
                    dic_BanString.Add(tempData.id, tempData);
                }
                catch (System.Exception)
                {
                    Debug.LogError(strTemp);
                }
            }
        }
    }

    /// <summary>
    /// An unknown id logs a warning and returns the text Error.
    /// </summary>
    public string GetString(int id)
    {
        BanString tempStr = null;
        if (!dic_BanString.TryGetValue(id, out tempStr))
        {
            Debug.LogWarning("can not find the id:"+id);
            return "Error";
        }
        return tempStr.text;
    }

}
public class BanString
{
    public int id;
    public string text;
}
