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
    /// on the keyboard on show (a text field on show is tapped to open it); "row TARGET LIST N" taps
    /// row N of the list on TARGET's child object LIST; "fight" plays the battle in "Game" to its end
    /// with the auto battle; "key NAME" presses a key
    /// for one frame (Escape is the phone's back key). Empty lines and lines starting with # are skipped.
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
        private static bool fighting;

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
            fighting = false;
            screens = alert = bar = "";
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
                    string[] row = line.Split(' ');
                    played = row.Length == 4 && Row(row[1], row[2], int.Parse(row[3], CultureInfo.InvariantCulture));
                    break;
                case "fight":
                    played = Fight();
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
        /// "fight": the battle in "Game" played with the auto battle, its result screens tapped
        /// through (Battle), until the game is back in the menu.
        /// </summary>
        private static bool Fight()
        {
            if (EmptyLoad.str_LoadedLevelName == "Game")
            {
                fighting = true;
                waited = 0;
                Battle.Auto();
                Battle.Results();
                return false;
            }
            if (fighting && EmptyLoad.str_LoadedLevelName == "Menu2_" && SQYUIController.uiCtrlInstance != null)
            {
                fighting = false;
                return true;
            }
            return false;
        }

        /// <summary>
        /// A tap on row N of the list (a TALVENOScrollView) on the child object LIST of the first
        /// active TARGET: pressed and let go at once on the row's place on screen, as the UI camera
        /// hands a touch to the list.
        /// </summary>
        private static bool Row(string target, string list, int n)
        {
            System.Type type = typeof(InstanceOnce).Assembly.GetType(target);
            Component c = type != null ? UnityEngine.Object.FindObjectOfType(type) as Component : null;
            // of the lists of that name, TARGET's own, else the one on screen
            TALVENOScrollView view = null;
            foreach (TALVENOScrollView shown in c != null ? c.gameObject.GetComponentsInChildren<TALVENOScrollView>() : new TALVENOScrollView[0])
            {
                if (shown.name == list && (view == null || Rank(shown, c) > Rank(view, c)))
                {
                    view = shown;
                }
            }
            if (view == null || n >= (view.csDelegate != null ? view.csDelegate.NumberOfScrollCells() : view.GetScrollListCount()))
            {
                return false;
            }
            // the row's middle where the list looks for it (TALVENOScrollView.ClickWhat)
            int hang = n / view.I_Lie;
            int lie = n % view.I_Lie;
            float offset = view.getCurrentPos().y - view.transform.position.y;
            Vector3 world = view.transform.position + new Vector3(lie * (view.f_LieSpace + view.f_TileWidth) + view.f_EndSpace + view.f_TileWidth / 2,
                -hang * (view.f_HangSpace + view.f_TileHeight) - view.f_EndSpace - view.f_TileHeight / 2 + offset, 0);
            Vector3 screen = Camera.mainCamera.WorldToScreenPoint(world);
            Battle.Tap(() =>
            {
                view.OnRedMouseDown(screen);
                view.OnRedMouseUp(screen);
            });
            return true;
        }

        private static int Rank(TALVENOScrollView view, Component target)
        {
            Vector3 p = Camera.mainCamera.WorldToScreenPoint(view.transform.position);
            bool onScreen = p.x >= 0 && p.x < Screen.width && p.y >= 0 && p.y <= Screen.height;
            return (view.transform.parent == target.transform ? 2 : 0) + (onScreen ? 1 : 0);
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
        /// The keyboard on show takes the text; else the text field on show (the one in front) is
        /// tapped to open it.
        /// </summary>
        private static bool Type(string text)
        {
            if (EngineHost.Type(text))
            {
                return true;
            }
            // the field in front (a dialog's over the screen's)
            MDInputArea field = null;
            foreach (MDInputArea shown in UnityEngine.Object.FindObjectsOfType(typeof(MDInputArea)))
            {
                if (field == null || shown.transform.position.z < field.transform.position.z)
                {
                    field = shown;
                }
            }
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
