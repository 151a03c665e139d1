// Stand-in for the Unity engine's runtime services (not Unity): time, input, application, settings,
// saved preferences, layers and logging, fed and read by Host.cs.
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    /// <summary>
    /// Imitates Unity's time, input, application, quality, saved-preference, layer and log statics
    /// as fields that Host sets and reads.
    /// </summary>
    public static class Time
    {
        public static float time { get; internal set; }
        public static float deltaTime { get; internal set; }
        public static float timeScale = 1;
    }

    public enum TouchPhase
    {
        Began,
        Moved,
        Stationary,
        Ended,
        Canceled
    }

    public enum KeyCode
    {
        A,
        D,
        S,
        W,
        Escape
    }

    public struct Touch
    {
        public Vector2 position { get; set; }
        public TouchPhase phase { get; set; }
    }

    public static class Input
    {
        internal static Touch[] Touches = new Touch[0];
        internal static List<KeyCode> KeysUp = new List<KeyCode>();

        public static int touchCount
        {
            get { return Touches.Length; }
        }

        public static Touch GetTouch(int Index)
        {
            return Touches[Index];
        }

        // No key is ever held or mouse button released on a phone
        public static bool GetKey(KeyCode Key)
        {
            return false;
        }

        public static bool GetKeyUp(KeyCode Key)
        {
            return KeysUp.Contains(Key);
        }

        public static bool GetMouseButtonUp(int Button)
        {
            return false;
        }
    }

    public static class Application
    {
        public static int targetFrameRate = -1;

        // The scene changes at the end of the frame
        public static void LoadLevel(int Level)
        {
            Host.PendingLevel = Level;
        }

        public static void Quit()
        {
            Host.QuitRequested = true;
        }
    }

    public static class QualitySettings
    {
        public static int vSyncCount = 1;
    }

    // Kept in the file at Host.PrefsPath, one "key=value" a line
    public static class PlayerPrefs
    {
        private static Dictionary<string, int> Values;

        internal static void Forget()
        {
            Values = null;
        }

        private static Dictionary<string, int> Load()
        {
            if (Values == null)
            {
                Values = new Dictionary<string, int>();
                if (File.Exists(Host.PrefsPath))
                {
                    foreach (string Line in File.ReadAllLines(Host.PrefsPath))
                    {
                        string[] Pair = Line.Split('=');
                        Values[Pair[0]] = int.Parse(Pair[1]);
                    }
                }
            }
            return Values;
        }

        public static int GetInt(string Key)
        {
            return GetInt(Key, 0);
        }

        public static int GetInt(string Key, int DefaultValue)
        {
            int Value;
            return Load().TryGetValue(Key, out Value) ? Value : DefaultValue;
        }

        public static void SetInt(string Key, int Value)
        {
            Load()[Key] = Value;
            // Each SetInt rewrites the whole file at once, while Unity keeps changes in memory
            // until Save or quit.
            Save();
        }

        public static void Save()
        {
            List<string> Lines = new List<string>();
            foreach (KeyValuePair<string, int> Pair in Load())
            {
                Lines.Add(Pair.Key + "=" + Pair.Value);
            }
            File.WriteAllLines(Host.PrefsPath, Lines);
        }
    }

    public static class LayerMask
    {
        internal static List<string> Names = new List<string>();

        // -1 when the name is unknown
        public static int NameToLayer(string LayerName)
        {
            int Index = Names.IndexOf(LayerName);
            // Names map to 8 and up, so no name gives a built-in layer from 0 to 7, such as
            // "Default", which is 0 in Unity.
            return Index < 0 ? -1 : Index + 8;
        }
    }

    public static class Debug
    {
        public static void Log(object Message)
        {
            Host.Output.WriteLine(Message);
        }
    }

    public sealed class HideInInspector : System.Attribute
    {
    }

    public sealed class AddComponentMenu : System.Attribute
    {
        public AddComponentMenu(string MenuName)
        {
        }
    }
}
