// Stand-in for the Unity services the scripts read (UnityEngine, UnityEngine.SceneManagement):
// PlayerPrefs kept for the life of the process, JsonUtility, Resources and scene loading.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;
using System.Text.Json.Serialization;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        static readonly Dictionary<string, object> values = new Dictionary<string, object>();

        public static void SetInt(string key, int value) => values[key] = value;
        public static void SetFloat(string key, float value) => values[key] = value;
        public static void SetString(string key, string value) => values[key] = value;
        public static int GetInt(string key, int defaultValue = 0) => values.TryGetValue(key, out object v) && v is int i ? i : defaultValue;
        public static float GetFloat(string key, float defaultValue = 0) => values.TryGetValue(key, out object v) && v is float f ? f : defaultValue;
        public static string GetString(string key, string defaultValue = "") => values.TryGetValue(key, out object v) && v is string s ? s : defaultValue;
        public static void DeleteAll() => values.Clear();
    }

    /// <summary>The public fields of a serializable class; a Sprite is kept by its name.</summary>
    public static class JsonUtility
    {
        static readonly JsonSerializerOptions options = new JsonSerializerOptions { IncludeFields = true, Converters = { new SpriteByName() } };

        public static string ToJson(object obj) => JsonSerializer.Serialize(obj, obj.GetType(), options);
        public static T FromJson<T>(string json) => JsonSerializer.Deserialize<T>(json, options);

        class SpriteByName : JsonConverter<Sprite>
        {
            public override Sprite Read(ref Utf8JsonReader reader, Type typeToConvert, JsonSerializerOptions options)
                => Resources.Load<Sprite>(reader.GetString());

            public override void Write(Utf8JsonWriter writer, Sprite value, JsonSerializerOptions options)
                => writer.WriteStringValue(value.name);
        }
    }

    /// <summary>A Sprite of that name when Resources/name.png ships beside the program, else null.</summary>
    public static class Resources
    {
        static readonly Dictionary<string, Sprite> sprites = new Dictionary<string, Sprite>();

        public static T Load<T>(string path) where T : Object
        {
            if (typeof(T) != typeof(Sprite)) return null;
            if (!sprites.TryGetValue(path, out Sprite sprite))
            {
                sprite = File.Exists(Path.Combine(AppContext.BaseDirectory, "Resources", path + ".png")) ? new Sprite(path) : null;
                sprites[path] = sprite;
            }
            return sprite as T;
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name { get; internal set; }
    }

    public enum LoadSceneMode
    {
        Single
    }

    /// <summary>No scene files exist: at the end of the frame every scene object goes and
    /// sceneLoaded is raised, so that the scene's builder fills it.</summary>
    public static class SceneManager
    {
        static string active = "";

        public static event Action<Scene, LoadSceneMode> sceneLoaded;

        public static Scene GetActiveScene() => new Scene { name = active };

        public static void LoadScene(string sceneName) => Engine.pendingScene = sceneName;

        internal static void Loaded(string sceneName)
        {
            active = sceneName;
            sceneLoaded?.Invoke(GetActiveScene(), LoadSceneMode.Single);
        }

        internal static void Reset()
        {
            active = "";
            sceneLoaded = null;
        }
    }
}
