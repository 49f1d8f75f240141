// Stand-in for the game's server: the game's own data tables (AssetText), read-only.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;
using System.Text.Json.Nodes;

namespace GameServer
{
    /// <summary>
    /// The tables the server shares with the client, read from the client's AssetText folder (one
    /// JSON object per line): petData (pets: number, rarity, minHP, minAtt, minCure, speed),
    /// userlevel (player levels), task (daily tasks), text_MainTask (main-task steps), dungeous
    /// (dungeons: cityid, type), subdungeous (floors: floorid, waves, costPower), shop (shopId, stone)
    /// bulletin (the notice board: tc picture file, lty jump type, tl link) and systemreward (the
    /// operators' gifts each new player finds in the inbox: coin, stone, pets), systemmail (the
    /// operators' mail in each new player's mailbox: title, message), limitedtime (the
    /// bundles on sale each day between startHour and endHour: message, prices, banner),
    /// festival (the festival on, its egg: title, subtitle, stone its price, pets drawn) and update
    /// (what an app too old is told: text, and url where the new app is).
    /// A missing file gives an empty table.
    /// </summary>
    public class Tables
    {
        public const string DEFAULT_RELATIVE_FOLDER = "001_ForMiniItween/Resources/UnPack/AssetText";

        // the folder the tables were read from
        public string Folder;
        public List<JsonObject> Pets = new List<JsonObject>();
        public List<JsonObject> Levels = new List<JsonObject>();
        public List<JsonObject> Tasks = new List<JsonObject>();
        public List<JsonObject> MainTaskSteps = new List<JsonObject>();
        public List<JsonObject> Dungeons = new List<JsonObject>();
        public List<JsonObject> Floors = new List<JsonObject>();
        public List<JsonObject> Shop = new List<JsonObject>();
        public List<JsonObject> Bulletins = new List<JsonObject>();
        public List<JsonObject> SystemRewards = new List<JsonObject>();
        public List<JsonObject> SystemMails = new List<JsonObject>();
        public List<JsonObject> LimitedTimeBundles = new List<JsonObject>();
        public List<JsonObject> Festivals = new List<JsonObject>();
        public List<JsonObject> Updates = new List<JsonObject>();

        public static Tables Load(string folder)
        {
            Tables tables = new Tables();
            tables.Folder = folder;
            tables.Pets = ReadLines(folder, "petData");
            tables.Levels = ReadLines(folder, "userlevel");
            tables.Tasks = ReadLines(folder, "task");
            tables.MainTaskSteps = ReadLines(folder, "text_MainTask");
            tables.Dungeons = ReadLines(folder, "dungeous");
            tables.Floors = ReadLines(folder, "subdungeous");
            tables.Shop = ReadLines(folder, "shop");
            tables.Bulletins = ReadLines(folder, "bulletin");
            tables.SystemRewards = ReadLines(folder, "systemreward");
            tables.SystemMails = ReadLines(folder, "systemmail");
            tables.LimitedTimeBundles = ReadLines(folder, "limitedtime");
            tables.Festivals = ReadLines(folder, "festival");
            tables.Updates = ReadLines(folder, "update");
            return tables;
        }

        /// <summary>
        /// The repository's AssetText folder: the first folder from start upwards that holds it.
        /// </summary>
        public static string FindDefaultFolder(string start)
        {
            DirectoryInfo dir = new DirectoryInfo(start);
            while (dir != null)
            {
                string candidate = Path.Combine(dir.FullName, DEFAULT_RELATIVE_FOLDER);
                if (Directory.Exists(candidate))
                {
                    return candidate;
                }
                dir = dir.Parent;
            }
            return Path.Combine(start, DEFAULT_RELATIVE_FOLDER);
        }

        /// <summary>
        /// The objects of the table file named name (with or without an extension such as .txt).
        /// </summary>
        public static List<JsonObject> ReadLines(string folder, string name)
        {
            List<JsonObject> rows = new List<JsonObject>();
            string path = FindFile(folder, name);
            if (path == null)
            {
                return rows;
            }
            foreach (string line in File.ReadAllLines(path))
            {
                string text = line.Trim();
                if (!text.StartsWith("{"))
                {
                    continue;
                }
                try
                {
                    JsonObject row = JsonNode.Parse(text) as JsonObject;
                    if (row != null)
                    {
                        rows.Add(row);
                    }
                }
                catch (JsonException)
                {
                    Console.Error.WriteLine("table " + name + ": skipped a line that is not JSON");
                }
            }
            return rows;
        }

        private static string FindFile(string folder, string name)
        {
            if (!Directory.Exists(folder))
            {
                return null;
            }
            foreach (string file in Directory.GetFiles(folder))
            {
                string fileName = Path.GetFileName(file);
                if (fileName == name || (Path.GetFileNameWithoutExtension(file) == name && !fileName.EndsWith(".meta")))
                {
                    return file;
                }
            }
            return null;
        }

        public static int Int(JsonObject row, string name, int otherwise = 0)
        {
            JsonNode node;
            if (row != null && row.TryGetPropertyValue(name, out node) && node != null)
            {
                JsonValue value = node as JsonValue;
                int number;
                if (value != null && value.TryGetValue(out number))
                {
                    return number;
                }
                double real;
                if (value != null && value.TryGetValue(out real))
                {
                    return (int)real;
                }
                string text;
                if (value != null && value.TryGetValue(out text) && int.TryParse(text, out number))
                {
                    return number;
                }
            }
            return otherwise;
        }

        public static string Str(JsonObject row, string name)
        {
            JsonNode node;
            if (row != null && row.TryGetPropertyValue(name, out node) && node != null)
            {
                return node is JsonValue ? node.ToString() : node.ToJsonString();
            }
            return null;
        }

        public JsonObject Pet(int number)
        {
            foreach (JsonObject row in Pets)
            {
                if (Int(row, "number") == number)
                {
                    return row;
                }
            }
            return null;
        }

        /// <summary>
        /// The userlevel row of a level (its "level" or "lv" field), null when the table lacks it.
        /// </summary>
        public JsonObject Level(int level)
        {
            foreach (JsonObject row in Levels)
            {
                if (Int(row, "level", Int(row, "lv", -1)) == level)
                {
                    return row;
                }
            }
            return null;
        }
    }
}
