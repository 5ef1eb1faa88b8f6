// Stand-in for Unity's time, input, application, screen, logging, saved preferences and resources.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public static class Time
    {
        public static float timeScale = 1f;
        public static float time;
        public static int frameCount { get { return Engine.frameCount; } }

        /// <summary>
        /// This stub uses a fixed 0.02 seconds per frame scaled by timeScale, whereas Unity
        /// measures the real time between frames.
        /// </summary>
        public static float deltaTime { get { return 0.02f * timeScale; } }
        public static float fixedDeltaTime { get { return 0.02f; } }
    }

    public enum KeyCode
    {
        None,
        Escape
    }

    public static class Input
    {
        public static Vector3 mousePosition;
        public static bool mouseHeld;
        public static bool mouseDown;
        public static KeyCode keyDown;

        /// <summary>
        /// Only button 0 is ever reported here; Unity reports every mouse button.
        /// </summary>
        public static bool GetMouseButtonDown(int button)
        {
            return button == 0 && mouseDown;
        }

        public static bool GetMouseButton(int button)
        {
            return button == 0 && mouseHeld;
        }

        public static bool GetKeyDown(KeyCode key)
        {
            return keyDown == key;
        }
    }

    public enum SystemLanguage
    {
        Korean,
        English,
        Spanish,
        French,
        German,
        Japanese,
        ChineseSimplified,
        ChineseTraditional,
        Russian,
        Indonesian,
        Portuguese,
        Thai,
        Vietnamese,
        Unknown
    }

    public enum NetworkReachability
    {
        NotReachable,
        ReachableViaLocalAreaNetwork
    }

    public static class Application
    {
        public static int targetFrameRate;
        public static SystemLanguage systemLanguage = language(CultureInfo.CurrentUICulture.IsNeutralCulture ? CultureInfo.CurrentUICulture : CultureInfo.CurrentUICulture.Parent);
        public static NetworkReachability internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
        public static bool quitRequested;

        /// <summary>
        /// Logs and sets quitRequested instead of closing the player as Unity does.
        /// </summary>
        public static void Quit()
        {
            Debug.Log("Application.Quit");
            quitRequested = true;
        }

        static SystemLanguage language(CultureInfo culture)
        {
            return Enum.TryParse(new string(culture.EnglishName.Where(char.IsLetter).ToArray()), out SystemLanguage l) ? l : SystemLanguage.Unknown;
        }
    }

    public static class Screen
    {
        public static int width = 720;
        public static int height = 1280;
        public static Rect safeArea = new Rect(0, 0, 720, 1280);
    }

    public static class SystemInfo
    {
        public static string deviceUniqueIdentifier { get { return Environment.MachineName; } }
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Console.WriteLine(message);
        }

        public static void LogError(object message)
        {
            Console.WriteLine("Error: " + message);
        }
    }

    public static class PlayerPrefs
    {
        static string file = "playerprefs.txt";
        static Dictionary<string, int> values;

        public static string path
        {
            get { return file; }
            set { file = value; values = null; }
        }

        static Dictionary<string, int> load()
        {
            if (values == null)
            {
                values = new Dictionary<string, int>();
                if (File.Exists(file))
                    foreach (string line in File.ReadAllLines(file))
                        values[line.Substring(0, line.LastIndexOf('='))] = int.Parse(line.Substring(line.LastIndexOf('=') + 1));
            }
            return values;
        }

        static void save()
        {
            File.WriteAllLines(file, values.Select(v => v.Key + "=" + v.Value));
        }

        public static int GetInt(string key, int defaultValue = 0)
        {
            return load().TryGetValue(key, out int value) ? value : defaultValue;
        }

        public static void SetInt(string key, int value)
        {
            load()[key] = value;
            save();
        }

        public static bool HasKey(string key)
        {
            return load().ContainsKey(key);
        }

        public static void DeleteAll()
        {
            load().Clear();
            save();
        }
    }

    public class TextAsset : Object
    {
        public string text;

        public TextAsset(string text)
        {
            this.text = text;
        }
    }

    public static class Resources
    {
        public static Object Load(string path)
        {
            string dir = Path.Combine(AppContext.BaseDirectory, "Resources");
            // Any file of that name under a Resources folder beside the program comes back as a
            // TextAsset, whereas Unity loads built assets of any type.
            string file = Directory.GetFiles(dir, path + ".*").FirstOrDefault();
            return file == null ? null : new TextAsset(File.ReadAllText(file)) { name = path };
        }
    }

    public class HideInInspector : Attribute
    {
    }

    public class RequireComponent : Attribute
    {
        /// <summary>
        /// The type is dropped, so nothing adds the required component as Unity does.
        /// </summary>
        public RequireComponent(Type type)
        {
        }
    }
}
