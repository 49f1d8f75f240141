using System;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using System.Text;
using UnityEngine;

namespace Launch
{
    /// <summary>
    /// The input device's stand-in (--taps FILE): the player's taps, one a line, played in order.
    /// "TARGET METHOD [ARG]" sends METHOD to the first object on show that carries the game component
    /// TARGET, as that screen's button sends it (SendMessage); ARG is text where the method takes
    /// text, else an int when it parses as one, else the child object of that name when the target
    /// has one, else text. "cell TARGET N" taps
    /// cell N of the scroll list whose taps go to TARGET. "type TEXT" types TEXT
    /// on the keyboard on show (a text field on show is tapped to open it); "key NAME" presses a key
    /// for one frame (Escape is the phone's back key); "row TARGET [LIST] N" taps row N of the list
    /// on show under TARGET (its child object LIST, else the one under it nearest the screen's
    /// middle, else the list whose taps go to a TARGET), a press and release where the row is drawn; "hold TARGET [LIST] N" holds
    /// the finger on it; "hand METHOD" sends METHOD to the object the tutorial's hand is on; "fight" waits for the battle in "Game" to end (the arena's and the
    /// contest's played with the auto battle) and the menu to be back. Empty lines and lines
    /// starting with # are skipped.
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
        private static bool announced;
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

        /// <summary>
        /// The tap to be played next, else null.
        /// </summary>
        public static string Next
        {
            get { return lines.Count > 0 ? lines.Peek() : null; }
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
            held = null;
            waited = 0;
            announced = false;
            handOn = null;
            handPut = false;
            quiet = 0;
            fighting = false;
            screens = alert = bar = "";
            held = null;
            seen.Clear();
        }

        public static void Frame()
        {
            // where the tutorial's hand is, and whether it was put there (or shown again) since the
            // last tap (after the guide's words, the hand moves on)
            GameObject hand = BanHelpTool.HasInstance && BanHelpTool.Active() ? BanHelpTool.Instance.Target : null;
            if (hand != handOn || Player.TALVENOHelpWomanShowing())
            {
                handPut = hand != null && (handPut || hand != handOn);
                handOn = hand;
                handSince = Time.time;
            }
            HttpThread http = onApplicationLaunched.networkEngine != null ? onApplicationLaunched.networkEngine.httpEngine : null;
            quiet = http != null && http.pending > 0 ? 0 : quiet + 1;
            // (before login, taps on the login and register screens and in a resumed fight; the menu's
            // once logged in)
            if (lines.Count == 0 || quiet < QUIET_FRAMES || !onApplicationLaunched.hasLoggedIn && EmptyLoad.str_LoadedLevelName == "Menu2_")
            {
                return;
            }
            string line = lines.Peek();
            string[] words = line.Split(new[] { ' ' }, 3);
            if (!announced)
            {
                announced = true;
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
                    string[] row = line.Split(' ');
                    played = (row.Length == 3 || row.Length == 4) && Row(row[1], row.Length == 4 ? row[2] : null,
                        int.Parse(row[row.Length - 1], CultureInfo.InvariantCulture), row[0] == "hold");
                    break;
                case "fight":
                    played = Fight();
                    break;
                case "hand":
                    played = Hand(words[1]);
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
                handPut = false;
                announced = false;
                waited = 0;
                quiet = 0;
            }
            // (a battle in "Game" is waited out: its result screens come when the match is decided)
            // (before login the target may come after a registration: no limit)
            else if (onApplicationLaunched.hasLoggedIn && EmptyLoad.str_LoadedLevelName != "Game" && ++waited > WAIT_FRAMES)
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

        private static readonly object[] WIN_SCREEN_RESTS = { 0, 1, 3, 15 };
        private static readonly FieldInfo WinScreenStage = typeof(TALVENOFightWin).GetField("mStateView", BindingFlags.Instance | BindingFlags.NonPublic);

        private static bool Tap(string target, string method, string arg)
        {
            System.Type type = typeof(InstanceOnce).Assembly.GetType(target);
            Component c = null;
            foreach (Component found in type != null ? UnityEngine.Object.FindObjectsOfType(type) : new UnityEngine.Object[0])
            {
                if (c == null && OnShow(found))
                {
                    c = found;
                }
            }
            if (c == null)
            {
                return false;
            }
            // a view of a battle screen's stack (the result screens): the one the stack made last
            // (its placeholder's copy is under it too), once it has slid in
            BanViewConroller stack = c.transform.parent != null ? c.transform.parent.GetComponent<BanViewConroller>() : null;
            if (stack != null)
            {
                c = Array.FindLast(stack.GetComponentsInChildren<Component>(), v => type.IsInstanceOfType(v));
                if (stack.InMove)
                {
                    return false;
                }
            }
            // the win screen takes a tap only between its animations (OnBtnClose: its level-up, its
            // gems, its share card, its end), as a player taps it once each comes to rest
            if (c is TALVENOFightWin && Array.IndexOf(WIN_SCREEN_RESTS, WinScreenStage.GetValue(c)) < 0)
            {
                return false;
            }
            // the argument as the method takes it: text stays text
            object value = arg;
            int number;
            bool text = TakesText(c, method);
            if (arg != null && !text && int.TryParse(arg, NumberStyles.Integer, CultureInfo.InvariantCulture, out number))
            {
                value = number;
            }
            else if (arg != null && !text && Find(c.transform, arg) != null)
            {
                value = Find(c.transform, arg).gameObject;
            }
            if (OnScreen(c))
            {
                seen.Add(c);
            }
            Battle.Tap(() => c.gameObject.SendMessage(method, value, SendMessageOptions.RequireReceiver));
            return true;
        }

        /// <summary>
        /// Not on show: shrunk to nothing (a dialog hidden and not destroyed), a list's row moved off
        /// the list (a row the list keeps for later), or a view a tap found on the screen that the game
        /// has moved off it since (a view it keeps to show again).
        /// </summary>
        private static bool OnShow(Component c)
        {
            for (Transform t = c.transform; t != null; t = t.parent)
            {
                if (t.localScale.x == 0f || t.GetComponent<TALVENOScrollViewCell>() != null && !OnScreen(t.position))
                {
                    return false;
                }
            }
            return !seen.Contains(c) || OnScreen(c);
        }

        /// <summary>
        /// The views taps went to while they were on the screen.
        /// </summary>
        private static readonly HashSet<Component> seen = new HashSet<Component>();

        /// <summary>
        /// The view on the main camera's screen (one under a camera of its own, a view stack's, is
        /// placed by its stack; with no main camera it is taken as on the screen).
        /// </summary>
        private static bool OnScreen(Component c)
        {
            for (Transform t = c.transform; t != null; t = t.parent)
            {
                if (t.GetComponent<Camera>() != null)
                {
                    return true;
                }
            }
            return Camera.mainCamera == null || OnScreen(c.transform.position);
        }

        private static bool OnScreen(Vector3 position)
        {
            float x = Camera.mainCamera.WorldToScreenPoint(position).x;
            return x >= 0f && x < Screen.width;
        }

        private static bool TakesText(Component target, string method)
        {
            foreach (MethodInfo m in target.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
            {
                if (m.Name == method && m.GetParameters().Length == 1 && m.GetParameters()[0].ParameterType == typeof(string))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// The tutorial's hand: the object it was last seen on (null: not on show), whether it was
        /// put there (or shown again) since the last tap, and since when it is there.
        /// </summary>
        private static GameObject handOn;
        private static bool handPut;

        /// <summary>
        /// The object the tutorial's hand was on at the last frame (null: not on show).
        /// </summary>
        internal static GameObject HandOn
        {
            get { return handOn; }
        }
        private static float handSince;

        /// <summary>
        /// How long the hand stays where it is, with the guide silent, before a player taps it (the
        /// guide moves it on after its words with a delay: TALVENOHelpManager.showTargetWithKey).
        /// </summary>
        private const float HAND_STILL_SECONDS = 1.5f;

        /// <summary>
        /// "hand METHOD": a tap where the tutorial's hand points, once it has been put there since
        /// the last tap and stays, METHOD sent to the object it is on ("hand tap": the button there pressed
        /// and let go, or the list's row there tapped).
        /// </summary>
        private static bool Hand(string method)
        {
            GameObject on = handOn;
            SQYUIController hub = SQYUIController.uiCtrlInstance;
            // (the win screen's taps are the player's: Player; the bottom bar takes none while the menu moves)
            if (on == null || !handPut || Time.time - handSince < HAND_STILL_SECONDS || !on.activeInHierarchy || on.name == GUIDE_TARGET.GT_FightWin.ToString()
                || hub != null && System.Array.IndexOf(hub.go_PartButtons, on) >= 0
                    && (!SQYUIController.CanTouch || SQYUIController.LockTouch || hub.IsSwitching || !hub.bCanClickButtons))
            {
                return false;
            }
            RedUILisener button = on.GetComponent<RedUILisener>();
            TALVENOScrollView list = Above<TALVENOScrollView>(on.transform);
            int row = list != null ? RowOf(list, on.transform) : -1;
            Console.WriteLine("hand: on " + on.name + (row >= 0 ? " (" + list.name + " row " + row + ")" : ""));
            if (method == "tap" && row >= 0)
            {
                // a list's row under the hand: tapped where the list draws it
                Press(list, row, false);
            }
            else if (method == "tap" && button != null)
            {
                Press(button);
            }
            else
            {
                Battle.Tap(() => on.SendMessage(method, SendMessageOptions.RequireReceiver));
            }
            return true;
        }

        /// <summary>
        /// A button pressed and let go.
        /// </summary>
        internal static void Press(RedUILisener button)
        {
            Battle.Tap(() => { button.OnRedMouseDown(Vector3.zero); button.OnRedMouseUp(Vector3.zero); });
        }

        /// <summary>
        /// The row of the list that holds the object (a cell's place, else the place of its item),
        /// else -1.
        /// </summary>
        private static int RowOf(TALVENOScrollView list, Transform on)
        {
            TALVENOScrollViewCell cell = Above<TALVENOScrollViewCell>(on);
            if (cell != null)
            {
                // where the list put it (TALVENOScrollView.GetPos; reloadData keeps no index)
                Vector3 at = cell.transform.localPosition;
                int across = Mathf.RoundToInt((at.x - list.f_EndSpace - list.f_TileWidth / 2f) / (list.f_TileWidth + list.f_LieSpace));
                int down = Mathf.RoundToInt((-at.y - list.f_EndSpace - list.f_TileHeight / 2f) / (list.f_TileHeight + list.f_HangSpace));
                return down * list.I_Lie + across;
            }
            for (int i = 0; i < list.GetScrollListCount(); i++)
            {
                for (Transform t = on; t != null; t = t.parent)
                {
                    if (t.gameObject == list.GetObjUseIndex(i))
                    {
                        return i;
                    }
                }
            }
            return -1;
        }

        private static T Above<T>(Transform t) where T : Component
        {
            for (; t != null; t = t.parent)
            {
                if (t.GetComponent<T>() != null)
                {
                    return t.GetComponent<T>();
                }
            }
            return null;
        }

        /// <summary>
        /// A hold under way: the list pressed and when.
        /// </summary>
        private static TALVENOScrollView held;
        private static float heldSince;

        /// <summary>
        /// "fight": the battle in "Game" to its end, and back to the menu. A PVE fight is played by
        /// Battle; the arena's and the contest's are played here with the auto battle, their result
        /// screens tapped through.
        /// </summary>
        private static bool Fight()
        {
            if (EmptyLoad.str_LoadedLevelName == "Game")
            {
                fighting = true;
                waited = 0;
                if (!BanBattle.g_B_UseBall)
                {
                    Battle.Auto();
                    Battle.Results();
                }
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
        /// A press on row N of the list on show under TARGET (its child object LIST, else the list
        /// under it nearest the screen's middle, else the list whose taps go to a TARGET), where that row is drawn
        /// (TALVENOScrollView.ClickWhat), and its release at once (a tap) or after the hold time.
        /// </summary>
        private static bool Row(string target, string listName, int index, bool hold)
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
            TALVENOScrollView list = List(target, listName);
            // the row has to be there (a list fills once its reply is in)
            if (list == null || !SQYUIController.CanTouch
                || index >= (list.csDelegate != null ? list.csDelegate.NumberOfScrollCells() : list.GetScrollListCount()))
            {
                return false;
            }
            return Press(list, index, hold);
        }

        /// <summary>
        /// A press on row N of the list where it is drawn (TALVENOScrollView.ClickWhat), and its
        /// release at once (a tap, true) or after the hold time (false: Row lets go).
        /// </summary>
        private static bool Press(TALVENOScrollView list, int index, bool hold)
        {
            int across = index % list.I_Lie;
            int down = index / list.I_Lie;
            Vector3 point = new Vector3(list.f_EndSpace + list.f_TileWidth / 2f + across * (list.f_TileWidth + list.f_LieSpace),
                -list.f_EndSpace - list.f_TileHeight / 2f - down * (list.f_TileHeight + list.f_HangSpace) + list.GetOffset(), 0f);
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

        private static TALVENOScrollView List(string target, string listName)
        {
            System.Type type = typeof(InstanceOnce).Assembly.GetType(target);
            Component c = type != null ? UnityEngine.Object.FindObjectOfType(type) as Component : null;
            if (c != null && listName != null)
            {
                // of the lists of that name, TARGET's own, else the one on screen
                TALVENOScrollView named = null;
                foreach (TALVENOScrollView shown in c.GetComponentsInChildren<TALVENOScrollView>())
                {
                    if (shown.name == listName && (named == null || Rank(shown, c) > Rank(named, c)))
                    {
                        named = shown;
                    }
                }
                return named;
            }
            // of the lists under it, the one on the screen nearest its middle (the others slid out)
            TALVENOScrollView list = null;
            float best = float.MaxValue;
            foreach (TALVENOScrollView under in c != null ? c.GetComponentsInChildren<TALVENOScrollView>() : new TALVENOScrollView[0])
            {
                float x = Camera.mainCamera.WorldToScreenPoint(under.transform.position).x;
                float off = Mathf.Abs(x - Screen.width / 2f);
                if (under.gameObject.activeInHierarchy && x >= 0f && x < Screen.width && off < best)
                {
                    list = under;
                    best = off;
                }
            }
            if (list != null)
            {
                return list;
            }
            foreach (TALVENOScrollView shown in UnityEngine.Object.FindObjectsOfType(typeof(TALVENOScrollView)))
            {
                object to = shown.myOnTapDeletate != null ? shown.myOnTapDeletate.Target : shown.csDelegate;
                if (to != null && to.GetType().Name == target)
                {
                    return shown;
                }
            }
            return null;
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
            TALVENOAlertView view = null;
            foreach (TALVENOAlertView found in UnityEngine.Object.FindObjectsOfType(typeof(TALVENOAlertView)))
            {
                view = view == null && OnShow(found) ? found : view;
            }
            Transform message = view != null ? view.transform.Find("lab_Message") : null;
            BanTextView text = message != null ? message.GetComponent<BanTextView>() : null;
            return text != null && text.targetString != null ? text.targetString : "";
        }
    }
}
