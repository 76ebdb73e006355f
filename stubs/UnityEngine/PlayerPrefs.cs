// Stand-in for the Unity engine's PlayerPrefs: ints by key in PlayerPrefs.txt in the working
// directory, one key=value a line, read on each call and written on each SetInt.
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        const string FileName = "PlayerPrefs.txt";

        public static int GetInt(string key, int defaultValue = 0) =>
            Read().TryGetValue(key, out var value) ? value : defaultValue;

        public static bool HasKey(string key) => Read().ContainsKey(key);

        public static void SetInt(string key, int value)
        {
            var prefs = Read();
            prefs[key] = value;
            File.WriteAllLines(FileName, prefs.Select(pair => pair.Key + "=" + pair.Value));
        }

        static Dictionary<string, int> Read()
        {
            var prefs = new Dictionary<string, int>();
            if (!File.Exists(FileName)) return prefs;
            foreach (var line in File.ReadAllLines(FileName))
            {
                var at = line.IndexOf('=');
                if (at > 0) prefs[line.Substring(0, at).Trim()] = int.Parse(line.Substring(at + 1));
            }
            return prefs;
        }
    }
}
