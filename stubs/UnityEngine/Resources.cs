// Stand-in for Unity's Resources, ScriptableObject and TextAsset. Resources.Load(name) reads the
// game's Resources folder copied beside the program: name.txt comes back as a TextAsset, and
// name.asset, a JSON file {"Class": full type name, "Data": fields}, as that ScriptableObject.
// The same object comes back for the same name during a run.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;
using System.Text.Json.Serialization;

namespace UnityEngine
{
    public class ScriptableObject : Object { }

    public class TextAsset : Object
    {
        public string text { get; internal set; }
    }

    public static class Resources
    {
        private static readonly Dictionary<string, Object> loaded = new Dictionary<string, Object>();

        // Where the Resources folder lies; a host or a test may point it elsewhere.
        public static string Folder = Path.Combine(AppContext.BaseDirectory, "Resources");

        private static readonly JsonSerializerOptions options = new JsonSerializerOptions
        {
            IncludeFields = true,
            ReferenceHandler = ReferenceHandler.Preserve,
            Converters = { new JsonStringEnumConverter() }
        };

        internal static void Clear()
        {
            loaded.Clear();
        }

        public static Object Load(string path)
        {
            Object obj;
            if (loaded.TryGetValue(path, out obj)) return obj;
            string file = Path.Combine(Folder, path);
            if (File.Exists(file + ".txt"))
            {
                obj = new TextAsset { text = File.ReadAllText(file + ".txt") };
            }
            else if (File.Exists(file + ".asset"))
            {
                using (JsonDocument doc = JsonDocument.Parse(File.ReadAllText(file + ".asset")))
                {
                    string className = doc.RootElement.GetProperty("Class").GetString();
                    Type type = null;
                    foreach (var assembly in AppDomain.CurrentDomain.GetAssemblies())
                    {
                        type = type ?? assembly.GetType(className);
                    }
                    obj = (Object)doc.RootElement.GetProperty("Data").Deserialize(type, options);
                }
            }
            else
            {
                return null;
            }
            obj.name = Path.GetFileName(path);
            loaded[path] = obj;
            return obj;
        }
    }
}
