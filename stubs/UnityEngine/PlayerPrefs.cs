// Stands in for the Unity engine: preferences kept in a file between runs, as an installed game keeps
// them. PLAYERPREFS_FILE names the file; without it, PlayerPrefs.txt in the working folder.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        static string loadedFile;
        static Dictionary<string, float> values;

        public static string FilePath
        {
            get { return Environment.GetEnvironmentVariable("PLAYERPREFS_FILE") ?? "PlayerPrefs.txt"; }
        }

        static Dictionary<string, float> Values
        {
            get
            {
                if (FilePath != loadedFile)
                {
                    loadedFile = FilePath;
                    values = File.Exists(loadedFile)
                        ? File.ReadLines(loadedFile).Select(line => line.Split('=')).ToDictionary(pair => pair[0], pair => float.Parse(pair[1], CultureInfo.InvariantCulture))
                        : new Dictionary<string, float>();
                }
                return values;
            }
        }

        public static int GetInt(string key)
        {
            return GetInt(key, 0);
        }

        public static int GetInt(string key, int defaultValue)
        {
            // Ints are kept as floats here, whereas Unity keeps int and float values apart.
            return (int)GetFloat(key, defaultValue);
        }

        public static void SetInt(string key, int value)
        {
            SetFloat(key, value);
        }

        public static float GetFloat(string key)
        {
            return GetFloat(key, 0);
        }

        /// <summary>
        /// A missing key reads the default.
        /// </summary>
        public static float GetFloat(string key, float defaultValue)
        {
            return Values.TryGetValue(key, out float value) ? value : defaultValue;
        }

        public static void SetFloat(string key, float value)
        {
            Values[key] = value;
            // Unity saves on Save() or at quit; this stub rewrites the whole file on every set.
            File.WriteAllLines(loadedFile, values.Select(pair => pair.Key + "=" + pair.Value.ToString(CultureInfo.InvariantCulture)));
        }
    }
}
