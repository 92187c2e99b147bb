// Stand-in for the Unity engine: application, resources, player prefs, scene loading, the purchasing enum and the table decoder.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;

namespace UnityEngine
{
    public static class Application
    {
        public static string persistentDataPath
        {
            get
            {
                Directory.CreateDirectory(EngineHost.DataPath);
                return EngineHost.DataPath;
            }
        }

        public static string temporaryCachePath
        {
            get
            {
                string path = EngineHost.DataPath + "/cache";
                Directory.CreateDirectory(path);
                return path;
            }
        }

        public static string productName
        {
            // This is always "Game" here, unlike Unity, which returns the product name set in the
            // Player Settings.
            get { return "Game"; }
        }

        /// <summary>Reloads that build index at the end of the frame.</summary>
        public static void LoadLevel(int index)
        {
            EngineHost.RequestLoad(index, null);
        }

        public static void Quit()
        {
            // This only sets a flag here; Unity's Quit closes the player.
            EngineHost.QuitRequested = true;
        }

        public static void OpenURL(string url)
        {
            // This only logs here; Unity opens the URL, usually in the browser.
            Debug.Log("OpenURL: " + url);
        }
    }

    public static class Resources
    {
        /// <summary>Reads Resources/&lt;path&gt;.* beside the game assembly as a TextAsset, or null.</summary>
        public static Object Load(string path)
        {
            string full = Path.Combine(AppContext.BaseDirectory, "Resources", path);
            string folder = Path.GetDirectoryName(full);
            string file = Path.GetFileName(full);
            if (!Directory.Exists(folder))
            {
                return null;
            }
            string found = Directory.GetFiles(folder, file + ".*").OrderBy(f => f, StringComparer.Ordinal).FirstOrDefault();
            if (found == null)
            {
                return null;
            }
            // Any file found comes back as a TextAsset, where Unity returns whatever asset type is
            // stored at that path.
            TextAsset asset = new TextAsset(File.ReadAllText(found));
            asset.name = file;
            return asset;
        }

        /// <summary>
        /// This does nothing here; Unity unloads the asset from memory.
        /// </summary>
        public static void UnloadAsset(Object assetToUnload)
        {
        }
    }

    /// <summary>Kept as key=value lines in persistentDataPath/PlayerPrefs.txt, written on every change.</summary>
    public static class PlayerPrefs
    {
        private const string FileName = "PlayerPrefs.txt";
        private static Dictionary<string, string> values;

        internal static void Unload()
        {
            values = null;
        }

        private static Dictionary<string, string> Values
        {
            get
            {
                if (values == null)
                {
                    values = new Dictionary<string, string>();
                    string path = Path.Combine(EngineHost.DataPath, FileName);
                    if (File.Exists(path))
                    {
                        foreach (string line in File.ReadAllLines(path))
                        {
                            int split = line.IndexOf('=');
                            if (split > 0)
                            {
                                values[Unescape(line.Substring(0, split))] = Unescape(line.Substring(split + 1));
                            }
                        }
                    }
                }
                return values;
            }
        }

        public static int GetInt(string key, int defaultValue = 0)
        {
            return Values.TryGetValue(key, out string s) && int.TryParse(s, NumberStyles.Integer, CultureInfo.InvariantCulture, out int v) ? v : defaultValue;
        }

        public static void SetInt(string key, int value)
        {
            Set(key, value.ToString(CultureInfo.InvariantCulture));
        }

        public static string GetString(string key, string defaultValue = "")
        {
            return Values.TryGetValue(key, out string s) ? s : defaultValue;
        }

        public static void SetString(string key, string value)
        {
            Set(key, value ?? string.Empty);
        }

        public static void Save()
        {
            Directory.CreateDirectory(EngineHost.DataPath);
            StringBuilder text = new StringBuilder();
            foreach (var pair in Values)
            {
                text.Append(Escape(pair.Key).Replace("=", "\\e")).Append('=').Append(Escape(pair.Value)).Append('\n');
            }
            File.WriteAllText(Path.Combine(EngineHost.DataPath, FileName), text.ToString());
        }

        private static void Set(string key, string value)
        {
            Values[key] = value;
            // Every change is written to disk here, where Unity keeps changes in memory until Save
            // or quit.
            Save();
        }

        private static string Escape(string s)
        {
            return s.Replace("\\", "\\\\").Replace("\n", "\\n").Replace("\r", "\\r");
        }

        private static string Unescape(string s)
        {
            StringBuilder result = new StringBuilder();
            for (int i = 0; i < s.Length; i++)
            {
                if (s[i] == '\\' && i + 1 < s.Length)
                {
                    i++;
                    result.Append(s[i] == 'n' ? '\n' : s[i] == 'r' ? '\r' : s[i] == 'e' ? '=' : s[i]);
                }
                else
                {
                    result.Append(s[i]);
                }
            }
            return result.ToString();
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        /// <summary>The scene registered under that name replaces the current one at the end of the frame.</summary>
        public static AsyncOperation LoadSceneAsync(string sceneName)
        {
            int index = EngineHost.SceneIndexOf(sceneName);
            if (index < 0)
            {
                Debug.LogError("Scene '" + sceneName + "' couldn't be loaded because it has not been added to the build settings");
                return null;
            }
            AsyncOperation operation = new AsyncOperation();
            EngineHost.RequestLoad(index, operation);
            return operation;
        }
    }
}

namespace UnityEngine.Purchasing
{
    public enum PurchaseFailureReason
    {
        PaymentDeclined
    }
}

namespace ConfigurationLibrary
{
    /// <summary>The downloaded tables are hidden from a reader, so no decoder is written.</summary>
    public static class CryptoString
    {
        public static string Decrypt(string data)
        {
            throw new NotSupportedException("Downloaded tables cannot be decrypted here");
        }
    }
}
