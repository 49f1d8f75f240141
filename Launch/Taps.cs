using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using UnityEngine;

namespace Launch
{
    /// <summary>
    /// The input device's stand-in (--taps FILE): the player's taps, one a line, played in order.
    /// "TARGET METHOD [ARG]" sends METHOD to the first active object that carries the game component
    /// TARGET, as that screen's button sends it (SendMessage); ARG is an int when it parses as one,
    /// else the child object of that name when the target has one, else text. "type TEXT" types TEXT
    /// on the keyboard on show (a text field on show is tapped to open it); "key NAME" presses a key
    /// for one frame (Escape is the phone's back key); "row TARGET N" taps row N of the list on show
    /// under TARGET (a press and release on it), "hold TARGET N" holds the finger on it. Empty lines and lines starting with # are skipped.
    /// A tap is played once its target is on show and the replies to the previous tap are in; after it
    /// the host prints what a player would see change: the screens on show, an alert's text, the
    /// player bar.
    /// </summary>
    public static class Taps
    {
        /// <summary>
        /// Frames a tap waits for its target before the run stops.
        /// </summary>
        public const int WAIT_FRAMES = 900;

        /// <summary>
        /// Frames with no request under way before the next tap (the replies are handed on, the
        /// screens have moved in).
        /// </summary>
        public const int QUIET_FRAMES = 20;

        private static readonly Queue<string> lines = new Queue<string>();
        private static int waited;
        private static int quiet;
        private static string screens = "";
        private static string alert = "";
        private static string bar = "";

        /// <summary>
        /// Why the run stopped (a tap whose target never showed), else null.
        /// </summary>
        public static string Stopped;

        /// <summary>
        /// Every tap is played (or the run stopped).
        /// </summary>
        public static bool Done
        {
            get { return lines.Count == 0; }
        }

        public static void Load(IEnumerable<string> taps)
        {
            foreach (string line in taps)
            {
                string tap = line.Trim();
                if (tap.Length > 0 && !tap.StartsWith("#", StringComparison.Ordinal))
                {
                    lines.Enqueue(tap);
                }
            }
        }

        /// <summary>
        /// No tap left, nothing seen (a new run in the same process).
        /// </summary>
        public static void Reset()
        {
            lines.Clear();
            Stopped = null;
            waited = 0;
            quiet = 0;
            screens = alert = bar = "";
            held = null;
        }

        public static void Frame()
        {
            HttpThread http = onApplicationLaunched.networkEngine != null ? onApplicationLaunched.networkEngine.httpEngine : null;
            quiet = http != null && http.pending > 0 ? 0 : quiet + 1;
            if (lines.Count == 0 || quiet < QUIET_FRAMES || !onApplicationLaunched.hasLoggedIn)
            {
                return;
            }
            string line = lines.Peek();
            string[] words = line.Split(new[] { ' ' }, 3);
            if (waited == 0)
            {
                Console.WriteLine("tap: " + line);
            }
            bool played;
            switch (words[0])
            {
                case "type":
                    played = Type(line.Length > 5 ? line.Substring(5) : "");
                    break;
                case "row":
                case "hold":
                    played = words.Length == 3 && Row(words[1], words[2], words[0] == "hold");
                    break;
                case "key":
                    played = true;
                    EngineHost.PressKey((KeyCode)Enum.Parse(typeof(KeyCode), words[1]));
                    break;
                default:
                    played = words.Length >= 2 && Tap(words[0], words[1], words.Length > 2 ? words[2] : null);
                    break;
            }
            if (played)
            {
                lines.Dequeue();
                waited = 0;
                quiet = 0;
            }
            else if (++waited > WAIT_FRAMES)
            {
                Stopped = "tap \"" + line + "\": " + (words[0] == "type" ? "no text field" : words[0]) + " never on show";
                Console.WriteLine("taps stopped: " + Stopped);
                lines.Clear();
            }
        }

        /// <summary>
        /// After each frame: what the player sees, printed where it changed.
        /// </summary>
        public static void Show()
        {
            Print("screens: ", ref screens, Screens());
            Print("alert: ", ref alert, Alert());
            PlayerController player = onApplicationLaunched.playerController;
            if (player != null && onApplicationLaunched.hasLoggedIn)
            {
                Print("player: ", ref bar, "level " + player.ur_level + ", coin " + player.ur_coin + ", stone " + player.ur_stone
                    + ", power " + player.ur_power + ", " + onApplicationLaunched.petController.ownedPetsArray.Count + " pets");
            }
        }

        private static void Print(string what, ref string seen, string now)
        {
            if (now != seen)
            {
                seen = now;
                if (now.Length > 0)
                {
                    Console.WriteLine(what + now);
                }
            }
        }

        private static bool Tap(string target, string method, string arg)
        {
            System.Type type = typeof(InstanceOnce).Assembly.GetType(target);
            Component c = type != null ? UnityEngine.Object.FindObjectOfType(type) as Component : null;
            if (c == null)
            {
                return false;
            }
            object value = arg;
            int number;
            if (arg != null && int.TryParse(arg, NumberStyles.Integer, CultureInfo.InvariantCulture, out number))
            {
                value = number;
            }
            else if (arg != null && Find(c.transform, arg) != null)
            {
                value = Find(c.transform, arg).gameObject;
            }
            Battle.Tap(() => c.gameObject.SendMessage(method, value, SendMessageOptions.RequireReceiver));
            return true;
        }

        /// <summary>
        /// A hold under way: the list pressed and when.
        /// </summary>
        private static TALVENOScrollView held;
        private static float heldSince;

        /// <summary>
        /// A press on row N of the first active list under TARGET, where that row is drawn, and
        /// its release at once (a tap) or after the hold time (a hold).
        /// </summary>
        private static bool Row(string target, string row, bool hold)
        {
            if (held != null)
            {
                TALVENOScrollView pressed = held;
                Battle.Tap(() => pressed.OnRedMouseMove(Input.mousePosition));
                if (Time.time - heldSince < TALVENOScrollView.F_HoldDownTime + 0.05f)
                {
                    return false;
                }
                Battle.Tap(() => held.OnRedMouseUp(Input.mousePosition));
                held = null;
                return true;
            }
            System.Type type = typeof(InstanceOnce).Assembly.GetType(target);
            Component c = type != null ? UnityEngine.Object.FindObjectOfType(type) as Component : null;
            TALVENOScrollView list = null;
            if (c != null)
            {
                foreach (TALVENOScrollView l in c.GetComponentsInChildren<TALVENOScrollView>())
                {
                    list = list ?? l;
                }
            }
            if (list == null || !SQYUIController.CanTouch)
            {
                return false;
            }
            int index = int.Parse(row, CultureInfo.InvariantCulture);
            int across = index % list.I_Lie;
            int down = index / list.I_Lie;
            float offset = (float)typeof(TALVENOScrollView).GetField("f_Offset", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(list);
            Vector3 point = new Vector3(list.f_EndSpace + list.f_TileWidth / 2f + across * (list.f_TileWidth + list.f_LieSpace),
                -list.f_EndSpace - list.f_TileHeight / 2f - down * (list.f_TileHeight + list.f_HangSpace) + offset, 0f);
            EngineHost.PointAt(Camera.mainCamera.WorldToScreenPoint(point));
            Battle.Tap(() => list.OnRedMouseDown(Input.mousePosition));
            if (hold)
            {
                held = list;
                heldSince = Time.time;
                return false;
            }
            Battle.Tap(() => list.OnRedMouseUp(Input.mousePosition));
            return true;
        }

        private static Transform Find(Transform parent, string name)
        {
            for (int i = 0; i < parent.childCount; i++)
            {
                Transform child = parent.GetChild(i);
                Transform found = child.name == name ? child : Find(child, name);
                if (found != null)
                {
                    return found;
                }
            }
            return null;
        }

        /// <summary>
        /// The keyboard on show takes the text; else the text field on show is tapped to open it.
        /// </summary>
        private static bool Type(string text)
        {
            if (EngineHost.Type(text))
            {
                return true;
            }
            MDInputArea field = UnityEngine.Object.FindObjectOfType(typeof(MDInputArea)) as MDInputArea;
            if (field != null)
            {
                field.OnRedMouseDown(Vector3.zero);
            }
            return false;
        }

        /// <summary>
        /// The prefab screens on show: the active objects made from a prefab that no other such
        /// object holds, and the Part on show.
        /// </summary>
        private static string Screens()
        {
            SortedSet<string> names = new SortedSet<string>(StringComparer.Ordinal);
            foreach (GameObject go in UnityEngine.Object.FindObjectsOfType(typeof(GameObject)))
            {
                if (go.activeInHierarchy && go.name.EndsWith("(Clone)", StringComparison.Ordinal) && !InClone(go.transform.parent))
                {
                    names.Add(go.name.Substring(0, go.name.Length - "(Clone)".Length));
                }
            }
            StringBuilder text = new StringBuilder();
            if (EmptyLoad.str_LoadedLevelName == "Menu2_" && SQYUIController.uiCtrlInstance != null)
            {
                text.Append("Part ").Append(SQYUIController.uiCtrlInstance.CurrentPartIndex + 1);
            }
            foreach (string name in names)
            {
                text.Append(text.Length > 0 ? ", " : "").Append(name);
            }
            return text.ToString();
        }

        private static bool InClone(Transform t)
        {
            for (; t != null; t = t.parent)
            {
                if (t.name.EndsWith("(Clone)", StringComparison.Ordinal))
                {
                    return true;
                }
            }
            return false;
        }

        private static string Alert()
        {
            TALVENOAlertView view = UnityEngine.Object.FindObjectOfType(typeof(TALVENOAlertView)) as TALVENOAlertView;
            Transform message = view != null ? view.transform.Find("lab_Message") : null;
            BanTextView text = message != null ? message.GetComponent<BanTextView>() : null;
            return text != null && text.targetString != null ? text.targetString : "";
        }
    }
}
