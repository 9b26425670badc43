// Stand-in for the game engine's runtime services: Time, Input, Screen, Debug, Application,
// PlayerPrefs (kept in a file), Resources, JsonUtility, WWW and the script attributes.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Text.Encodings.Web;
using System.Text.Json;
using System.Text.Json.Serialization.Metadata;

namespace UnityEngine
{
    public static class Time
    {
        public static float time { get; internal set; }

        /// <summary>
        /// This is always 0.02 here, whatever time has passed, unlike the engine, which reports the
        /// real length of the last frame.
        /// </summary>
        public static float deltaTime
        {
            get { return 0.02f; }
        }
    }

    /// <summary>
    /// What the host pressed, for the frame in which it happened.
    /// </summary>
    public static class Input
    {
        private static bool down;
        private static bool held;
        private static bool up;

        public static Vector3 mousePosition { get; private set; }

        /// <summary>
        /// For the host: the touch for the next frame.
        /// </summary>
        public static void SetTouch(Vector3 position, bool pressed, bool released)
        {
            mousePosition = position;
            down = pressed;
            up = released;
            held = !released;
        }

        internal static void endFrame()
        {
            down = false;
            if (up)
            {
                up = false;
                held = false;
            }
        }

        /// <summary>
        /// Only button 0 is ever reported by these three methods here; the engine also reports the
        /// right and middle buttons as 1 and 2.
        /// </summary>
        public static bool GetMouseButtonDown(int button)
        {
            return button == 0 && down;
        }

        public static bool GetMouseButtonUp(int button)
        {
            return button == 0 && up;
        }

        public static bool GetMouseButton(int button)
        {
            return button == 0 && held;
        }
    }

    public static class Screen
    {
        /// <summary>
        /// Fixed at 1080 by 1920 here, unlike the engine, which reports the real screen or window
        /// size.
        /// </summary>
        public static int width
        {
            get { return 1080; }
        }

        public static int height
        {
            get { return 1920; }
        }
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Console.Out.WriteLine(message);
        }

        public static void LogError(object message)
        {
            Console.Error.WriteLine(message);
        }
    }

    public enum SystemLanguage
    {
        Chinese, English, French, German, Japanese, Korean, Russian, ChineseSimplified, ChineseTraditional, Swedish, Portuguese, Spanish, Thai, Unknown
    }

    public static class Application
    {
        /// <summary>
        /// From the LANGUAGE or LANG environment variable, else English.
        /// </summary>
        public static SystemLanguage systemLanguage
        {
            get
            {
                string lang = Environment.GetEnvironmentVariable("LANGUAGE");
                if (string.IsNullOrEmpty(lang))
                {
                    lang = Environment.GetEnvironmentVariable("LANG") ?? string.Empty;
                }
                lang = lang.Split(':')[0].Replace('-', '_');
                if (lang.StartsWith("zh_TW") || lang.StartsWith("zh_HK") || lang.StartsWith("zh_Hant"))
                {
                    return SystemLanguage.ChineseTraditional;
                }
                if (lang.StartsWith("zh"))
                {
                    return SystemLanguage.ChineseSimplified;
                }
                string[] codes = { "fr", "de", "ja", "ko", "ru", "sv", "pt", "es", "th" };
                SystemLanguage[] languages = { SystemLanguage.French, SystemLanguage.German, SystemLanguage.Japanese, SystemLanguage.Korean, SystemLanguage.Russian, SystemLanguage.Swedish, SystemLanguage.Portuguese, SystemLanguage.Spanish, SystemLanguage.Thai };
                for (int i = 0; i < codes.Length; i++)
                {
                    if (lang.StartsWith(codes[i]))
                    {
                        return languages[i];
                    }
                }
                return SystemLanguage.English;
            }
        }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class TooltipAttribute : Attribute
    {
        /// <summary>
        /// The text is dropped here; the engine's attribute keeps it in a tooltip field.
        /// </summary>
        public TooltipAttribute(string tooltip)
        {
        }
    }

    /// <summary>
    /// Kept in one file (playerprefs.txt here, or the path in PLAYERPREFS), read at first use and
    /// written on each change. A value is stored with its type: "s:", "i:" or "f:".
    /// </summary>
    public static class PlayerPrefs
    {
        private static Dictionary<string, string> values;

        private static string path
        {
            get { return Environment.GetEnvironmentVariable("PLAYERPREFS") ?? "playerprefs.txt"; }
        }

        private static Dictionary<string, string> prefs
        {
            get
            {
                if (values == null)
                {
                    values = File.Exists(path) ? JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(path)) : new Dictionary<string, string>();
                }
                return values;
            }
        }

        private static string get(string key, string type)
        {
            string value;
            return prefs.TryGetValue(key, out value) && value.StartsWith(type) ? value.Substring(2) : null;
        }

        private static void set(string key, string value)
        {
            prefs[key] = value;
            Save();
        }

        public static string GetString(string key, string defaultValue = "")
        {
            return get(key, "s:") ?? defaultValue;
        }

        public static int GetInt(string key, int defaultValue = 0)
        {
            string value = get(key, "i:");
            return value == null ? defaultValue : int.Parse(value, CultureInfo.InvariantCulture);
        }

        public static float GetFloat(string key, float defaultValue = 0)
        {
            string value = get(key, "f:");
            return value == null ? defaultValue : float.Parse(value, CultureInfo.InvariantCulture);
        }

        public static void SetString(string key, string value)
        {
            set(key, "s:" + value);
        }

        public static void SetInt(string key, int value)
        {
            set(key, "i:" + value.ToString(CultureInfo.InvariantCulture));
        }

        public static void SetFloat(string key, float value)
        {
            set(key, "f:" + value.ToString(CultureInfo.InvariantCulture));
        }

        public static bool HasKey(string key)
        {
            return prefs.ContainsKey(key);
        }

        public static void DeleteKey(string key)
        {
            if (prefs.Remove(key))
            {
                Save();
            }
        }

        public static void Save()
        {
            File.WriteAllText(path, JsonSerializer.Serialize(prefs, new JsonSerializerOptions { Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping }));
        }
    }

    public class TextAsset : Object
    {
        public string text { get; private set; }

        public TextAsset(string text)
        {
            this.text = text;
        }
    }

    public class Sprite : Object
    {
    }

    /// <summary>
    /// Assets under Resources/ beside the program; prefabs that the host registered.
    /// </summary>
    public static class Resources
    {
        private static Dictionary<string, Object> loaded = new Dictionary<string, Object>();

        /// <summary>
        /// For the host: a prefab is kept out of the scene and handed out by Load under its path.
        /// </summary>
        public static void RegisterPrefab(string path, GameObject prefab)
        {
            prefab.transform.SetParent(null, false);
            EngineLoop.roots.Remove(prefab);
            loaded["GameObject:" + path] = prefab;
        }

        public static T Load<T>(string path) where T : Object
        {
            Object asset;
            if (!loaded.TryGetValue(typeof(T).Name + ":" + path, out asset))
            {
                string file = Path.Combine(AppContext.BaseDirectory, "Resources", path);
                string dir = Path.GetDirectoryName(file);
                string[] files = Directory.Exists(dir) ? Directory.GetFiles(dir, Path.GetFileName(file) + ".*") : new string[0];
                if (files.Length == 0)
                {
                    return null;
                }
                if (typeof(T) == typeof(TextAsset))
                {
                    asset = new TextAsset(File.ReadAllText(files[0]));
                }
                else
                {
                    // Any other type comes back as a new, empty instance with nothing read from
                    // the file, unlike the engine, which loads the asset's contents.
                    asset = (Object)Activator.CreateInstance(typeof(T));
                }
                asset.name = Path.GetFileName(file);
                loaded[typeof(T).Name + ":" + path] = asset;
            }
            return asset as T;
        }
    }

    /// <summary>
    /// Reads public and [SerializeField] fields, handing the parsing on to System.Text.Json.
    /// </summary>
    public static class JsonUtility
    {
        private static JsonSerializerOptions options = new JsonSerializerOptions
        {
            IncludeFields = true,
            TypeInfoResolver = new DefaultJsonTypeInfoResolver { Modifiers = { fieldsOnly } }
        };

        private static void fieldsOnly(JsonTypeInfo info)
        {
            if (info.Kind != JsonTypeInfoKind.Object)
            {
                return;
            }
            for (int i = info.Properties.Count - 1; i >= 0; i--)
            {
                if (!(info.Properties[i].AttributeProvider is FieldInfo))
                {
                    info.Properties.RemoveAt(i);
                }
            }
            // This lookup does not return private fields declared in a base class, so a
            // [SerializeField] field there is skipped, unlike the engine's serializer, which
            // includes it.
            foreach (FieldInfo f in info.Type.GetFields(BindingFlags.Instance | BindingFlags.NonPublic))
            {
                if (f.IsDefined(typeof(SerializeField), false))
                {
                    FieldInfo field = f;
                    JsonPropertyInfo property = info.CreateJsonPropertyInfo(f.FieldType, f.Name);
                    property.Get = o => field.GetValue(o);
                    property.Set = (o, v) => field.SetValue(o, v);
                    info.Properties.Add(property);
                }
            }
        }

        public static T FromJson<T>(string json)
        {
            return JsonSerializer.Deserialize<T>(json, options);
        }
    }

    public class WWWForm
    {
    }

    /// <summary>
    /// This machine reaches no web: every request ends with an error.
    /// </summary>
    public class WWW
    {
        public string error { get; private set; }
        public string text { get; private set; }

        public WWW(string url, WWWForm form)
        {
            error = "no network";
            text = string.Empty;
        }
    }
}
