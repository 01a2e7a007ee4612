// Stand-in for the Unity engine, which is not rebuilt: assets read from the Resources folder in
// plain forms (WAV clips, prefabs and assets as JSON) and player preferences kept in a file.
using System;
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace UnityEngine
{
    public class ScriptableObject : Object
    {
    }

    /// <summary>
    /// Reads Application.dataPath/Resources/path with the ending of its type: .wav for an
    /// AudioClip, .prefab for a GameObject (a JSON object from each component's assembly-qualified
    /// type name to its field values) and .asset for a ScriptableObject (its field values in JSON). Null when no file is
    /// there.
    /// </summary>
    public static class Resources
    {
        public static T Load<T>(string path) where T : Object
        {
            string extension = typeof(T) == typeof(AudioClip) ? ".wav" : typeof(T) == typeof(GameObject) ? ".prefab" : ".asset";
            string file = Path.Combine(Application.dataPath, "Resources", path + extension);
            string name = Path.GetFileName(path);
            if (!File.Exists(file))
                return null;
            if (typeof(T) == typeof(AudioClip))
                return AudioClip.FromWav(file, name) as T;
            if (typeof(T) == typeof(GameObject))
                return LoadPrefab(file, name) as T;

            var asset = JsonConvert.DeserializeObject<T>(File.ReadAllText(file));
            Serialization.FillDefaults(asset, 0);
            asset.name = name;
            return asset;
        }

        private static GameObject LoadPrefab(string file, string name)
        {
            var prefab = new GameObject(name, true);
            foreach (JProperty component in JObject.Parse(File.ReadAllText(file)).Properties())
            {
                Type type = Type.GetType(component.Name, true);
                JsonConvert.PopulateObject(component.Value.ToString(), prefab.AddComponent(type));
            }
            return prefab;
        }
    }

    /// <summary>
    /// Ints kept in memory, written to filePath on Save and read back on the next run.
    /// </summary>
    public static class PlayerPrefs
    {
        private static string path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "unity-stand-in", "playerprefs.json");
        private static Dictionary<string, int> values;

        public static string filePath
        {
            get { return path; }
            set
            {
                path = value;
                values = null;
            }
        }

        private static Dictionary<string, int> Values
        {
            get
            {
                if (values == null)
                    values = File.Exists(path) ? JsonConvert.DeserializeObject<Dictionary<string, int>>(File.ReadAllText(path)) : new Dictionary<string, int>();
                return values;
            }
        }

        public static int GetInt(string key, int defaultValue)
        {
            return Values.TryGetValue(key, out int value) ? value : defaultValue;
        }

        public static void SetInt(string key, int value)
        {
            Values[key] = value;
        }

        public static void Save()
        {
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            File.WriteAllText(path, JsonConvert.SerializeObject(Values));
        }
    }
}
