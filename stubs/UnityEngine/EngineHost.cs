// Stand-in for the Unity player loop (engine not available here): what a host program drives.

namespace UnityEngine
{
    public static class EngineHost
    {
        internal static bool inFrame;
        internal static bool atEndOfFrame;

        // Folder that Resources.Load reads (a file named after the path, any extension).
        public static string ResourcesPath { get; set; }

        // Folder of the PlayerPrefs file; also Application.dataPath.
        public static string DataPath { get; set; }

        // Told the scene name after a scene load has ended the old scene's objects; the host then
        // creates the new scene's root objects.
        public static event System.Action<string> SceneLoadRequested;

        // Told when the game calls Application.Quit.
        public static event System.Action QuitRequested;

        // Told of each blank placeholder Resources.Load hands out for a prefab, before the game gets
        // it: the host gives it what the prefab file would hold.
        public static event System.Action<GameObject> PlaceholderMade;

        // One frame: pending Start, Update, coroutines, Invoke, LateUpdate, OnGUI, end-of-frame
        // coroutines, the destroys that are due, then a requested scene load.
        public static void Frame(float deltaTime)
        {
            Time.Advance(deltaTime);
            inFrame = true;
            atEndOfFrame = false;
            MonoBehaviour.RunStarts();
            MonoBehaviour.RunUpdates("Update");
            Coroutine.RunDue(false);
            MonoBehaviour.RunInvokes();
            MonoBehaviour.RunUpdates("LateUpdate");
            MonoBehaviour.RunUpdates("OnGUI");
            atEndOfFrame = true;
            Coroutine.RunDue(true);
            Object.RunPendingDestroys(false);
            inFrame = false;
            Input.pressed = KeyCode.None;
            Input.finger = Input.finger == 1 ? 2 : Input.finger == 3 ? 0 : Input.finger;
            Application.RunPendingLoad();
        }

        // The player types on the on-screen keyboard on show and taps done; false when none is on show.
        public static bool Type(string text)
        {
            return TouchScreenKeyboard.TypeOnShown(text);
        }

        // A key held down for the next frame (Escape: the phone's back key).
        public static void PressKey(KeyCode key)
        {
            Input.pressed = key;
        }

        // The finger put down at a screen point for the next frames (the mouse button down with it),
        // and lifted.
        public static void Press(Vector3 screenPoint)
        {
            Input.mouse = screenPoint;
            Input.finger = 1;
        }

        public static void Release()
        {
            Input.finger = 3;
        }

        // The finger (the mouse) at a screen point, as a press on a list reads it.
        public static void PointAt(Vector3 screenPoint)
        {
            Input.mouse = screenPoint;
        }

        // Destroys every object and clears time, coroutines, invokes, the PlayerPrefs cache and the keyboard (for tests).
        public static void Reset()
        {
            Object.RunPendingDestroys(true);
            GameObject.DestroySceneObjects(true);
            Coroutine.ClearAll();
            MonoBehaviour.ClearAll();
            Resources.ClearCache();
            Application.Clear();
            PlayerPrefs.ClearCache();
            TouchScreenKeyboard.Clear();
            Time.Clear();
            Input.mouse = Vector3.zero;
            Input.finger = 0;
        }

        internal static void RaiseSceneLoad(string levelName)
        {
            if (SceneLoadRequested != null)
            {
                SceneLoadRequested(levelName);
            }
        }

        internal static void RaisePlaceholderMade(GameObject placeholder)
        {
            if (PlaceholderMade != null)
            {
                PlaceholderMade(placeholder);
            }
        }

        internal static void RaiseQuit()
        {
            if (QuitRequested != null)
            {
                QuitRequested();
            }
        }
    }
}
