using System.Collections.Generic;
using System.IO;
using UnityEngine;

/// <summary>
/// Reads the game's line tables (one JSON row a line) from their bytes.
/// </summary>
public static class TableReader
{
    /// <summary>
    /// The lines of a table that hold more than white space (none when there is no table).
    /// </summary>
    public static List<string> Lines(byte[] bytes)
    {
        List<string> list = new List<string>();
        if (bytes == null)
        {
            return list;
        }
        using (StreamReader sr = new StreamReader(new MemoryStream(bytes)))
        {
            string line;
            while ((line = sr.ReadLine()) != null)
            {
                if (line.Trim().Length > 0)
                {
                    list.Add(line);
                }
            }
        }
        return list;
    }

    /// <summary>
    /// Reads every line of a table as a T and hands it to add. A line that fails (to read or to
    /// add) is logged with the table's name and skipped.
    /// </summary>
    public static void Rows<T>(byte[] bytes, string table, System.Action<T> add)
    {
        using (StreamReader sr = new StreamReader(new MemoryStream(bytes)))
        {
            string line;
            while ((line = sr.ReadLine()) != null)
            {
                try
                {
                    add(JsonFx.Json.JsonReader.Deserialize<T>(line));
                }
                catch (System.Exception ex)
                {
                    Debug.LogError(table + ": " + line + " " + ex.Message);
                }
            }
        }
    }
}
