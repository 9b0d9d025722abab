// Stand-in for Unity's services: SceneManager, Resources, PlayerPrefs (a file), JsonUtility (System.Text.Json),
// WWW (file:// URLs), Application, Screen and Input (touches fed by the start, mouse simulated from finger 0).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.Json;

namespace UnityEngine
{
    internal sealed class SceneData
    {
        public string name;
        public bool loaded, building;
        public AsyncOperation unloading;
    }

    public static class Resources
    {
        static readonly Dictionary<string, Object> assets = new Dictionary<string, Object>();
        internal static void Reset() => assets.Clear();
        public static void Register(string path, Object asset) => assets[path] = asset;
        /// <summary>
        /// Only objects passed to Register can be loaded, and no Resources folders are searched; a
        /// missing path gives null, as in Unity.
        /// </summary>
        public static T Load<T>(string path) where T : Object => path != null && assets.TryGetValue(path, out var a) ? a as T : null;
    }

    public static class PlayerPrefs
    {
        static Dictionary<string, string> values = new Dictionary<string, string>();
        public static string FilePath = Environment.GetEnvironmentVariable("GAME_PREFS")
            ?? Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".zombie-throw", "prefs.json");

        internal static void Load() =>
            values = File.Exists(FilePath) ? JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(FilePath)) : new Dictionary<string, string>();

        public static void Save()
        {
            Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(FilePath)));
            File.WriteAllText(FilePath, JsonSerializer.Serialize(values));
        }

        /// <summary>
        /// Each set writes the whole file at once, whereas Unity writes preferences only on Save or
        /// when the application quits.
        /// </summary>
        static void Set(string key, string value) { values[key] = value; Save(); }
        static string Get(string key, char kind) => values.TryGetValue(key, out var v) && v[0] == kind ? v.Substring(2) : null;

        public static bool HasKey(string key) => values.ContainsKey(key);
        public static void DeleteAll() { values.Clear(); Save(); }
        public static int GetInt(string key, int defaultValue = 0) => Get(key, 'i') is string s ? int.Parse(s) : defaultValue;
        public static void SetInt(string key, int value) => Set(key, "i:" + value);
        public static float GetFloat(string key, float defaultValue = 0) => Get(key, 'f') is string s ? float.Parse(s, CultureInfo.InvariantCulture) : defaultValue;
        public static void SetFloat(string key, float value) => Set(key, "f:" + value.ToString(CultureInfo.InvariantCulture));
        public static string GetString(string key, string defaultValue = "") => Get(key, 's') ?? defaultValue;
        public static void SetString(string key, string value) => Set(key, "s:" + value);
    }

    public static class JsonUtility
    {
        static readonly JsonSerializerOptions options = new JsonSerializerOptions { IncludeFields = true };
        /// <summary>
        /// Public properties are filled too and no [Serializable] is needed, whereas Unity's
        /// JsonUtility reads only serializable fields.
        /// </summary>
        public static T FromJson<T>(string json) => JsonSerializer.Deserialize<T>(json, options);
    }

    public class WWW : YieldInstruction
    {
        public string url { get; }
        public string text { get; }
        public string error { get; }
        /// <summary>
        /// The file is read at once in the constructor, so the request is always done, whereas
        /// Unity's WWW downloads in the background.
        /// </summary>
        public bool isDone => true;

        public WWW(string url)
        {
            this.url = url;
            string path = url.StartsWith("file://") ? url.Substring(7) : url;
            try { text = File.ReadAllText(path); }
            catch (IOException e) { text = ""; error = e.Message; }
        }
    }

    public enum RuntimePlatform { LinuxPlayer, Android, IPhonePlayer, WindowsEditor }
    public enum SystemLanguage { English, Chinese, ChineseSimplified, ChineseTraditional, Unknown }

    public static class Application
    {
        /// <summary>
        /// Always LinuxPlayer here, whereas Unity reports the platform that is actually running.
        /// </summary>
        public static RuntimePlatform platform => RuntimePlatform.LinuxPlayer;
        public static string streamingAssetsPath = Path.Combine(AppContext.BaseDirectory, "StreamingAssets");

        public static SystemLanguage systemLanguage
        {
            get
            {
                string n = CultureInfo.CurrentUICulture.Name;
                if (n.StartsWith("zh"))
                    return n.Contains("Hant") || n.EndsWith("TW") || n.EndsWith("HK") || n.EndsWith("MO") ? SystemLanguage.ChineseTraditional
                        : n.Contains("Hans") || n.EndsWith("CN") || n.EndsWith("SG") ? SystemLanguage.ChineseSimplified : SystemLanguage.Chinese;
                return n.StartsWith("en") || n == "" ? SystemLanguage.English : SystemLanguage.Unknown;
            }
        }
    }

    public static class Screen
    {
        /// <summary>
        /// Fixed at 1920 by 1080, whereas Unity reports the actual screen or window size.
        /// </summary>
        public static int width { get; } = 1920;
        public static int height { get; } = 1080;
    }

    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }
    public enum KeyCode { None, UpArrow }

    public struct Touch
    {
        public int fingerId { get; set; }
        public Vector2 position { get; set; }
        public TouchPhase phase { get; set; }
    }

    public static class Input
    {
        static Touch[] current = new Touch[0];
        public static bool multiTouchEnabled { get; set; } = true;
        public static int touchCount => current.Length;
        public static Touch[] touches => (Touch[])current.Clone();
        public static Touch GetTouch(int index) => current[index];
        public static Vector3 mousePosition { get; private set; }
        static TouchPhase? mouse;

        /// <summary>What Input reports from the next frame on (the start feeds the touch screen).</summary>
        public static void SetTouches(params Touch[] touches)
        {
            current = touches;
            var finger = touches.Where(t => t.fingerId == 0).Select(t => (Touch?)t).FirstOrDefault();
            mouse = finger?.phase;
            if (finger.HasValue) mousePosition = finger.Value.position;
        }

        public static bool GetMouseButtonDown(int button) => button == 0 && mouse == TouchPhase.Began;
        public static bool GetMouseButton(int button) => button == 0 && mouse.HasValue && mouse != TouchPhase.Ended && mouse != TouchPhase.Canceled;
        public static bool GetMouseButtonUp(int button) => button == 0 && (mouse == TouchPhase.Ended || mouse == TouchPhase.Canceled);
        /// <summary>
        /// Always false, because this stub reads no keyboard, unlike Unity.
        /// </summary>
        public static bool GetKeyUp(KeyCode key) => false;
    }
}

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single, Additive }

    public struct Scene
    {
        internal SceneData data;
        public string name => data?.name;
        public bool isLoaded => data != null && data.loaded;
        public GameObject[] GetRootGameObjects()
        {
            var d = data;
            return Engine.gameObjects.Where(g => g.scene == d && g.transform.parent == null).ToArray();
        }
    }

    public static class SceneManager
    {
        static readonly Dictionary<string, Action> registered = new Dictionary<string, Action>();
        static readonly List<SceneData> scenes = new List<SceneData>();
        internal static SceneData building;

        internal static void Reset()
        {
            foreach (var s in scenes) s.loaded = false;
            registered.Clear(); scenes.Clear(); building = null;
        }
        internal static SceneData Active() => scenes.FirstOrDefault(s => s.loaded) ?? Load("Untitled", null);

        /// <summary>Registers a scene by name with the code that builds its objects (no scene files).</summary>
        public static void RegisterScene(string name, Action build) => registered[name] = build;

        /// <summary>
        /// Builds the scene at once without unloading other scenes, whereas Unity's LoadScene
        /// finishes in the next frame and unloads the other scenes.
        /// </summary>
        public static void LoadScene(string name) => Load(name, registered[name]);

        /// <summary>
        /// mode is ignored, so Single unloads nothing here, unlike Unity.
        /// </summary>
        public static AsyncOperation LoadSceneAsync(string name, LoadSceneMode mode = LoadSceneMode.Single)
        {
            var op = new AsyncOperation();
            Engine.pendingOps.Add(() => { Load(name, registered[name]); op.isDone = true; });
            return op;
        }

        public static AsyncOperation UnloadSceneAsync(string name)
        {
            var data = scenes.FirstOrDefault(s => s.loaded && s.name == name);
            if (data == null) return null;
            if (data.unloading != null) return data.unloading;
            var op = data.unloading = new AsyncOperation();
            Engine.pendingOps.Add(() =>
            {
                foreach (var go in Engine.gameObjects.Where(g => g.scene == data && g.transform.parent == null).ToList()) Engine.DestroyNow(go);
                data.loaded = false;
                scenes.Remove(data);
                op.isDone = true;
            });
            return op;
        }

        public static int sceneCount => scenes.Count(s => s.loaded);
        public static Scene GetSceneAt(int index) => new Scene { data = scenes.Where(s => s.loaded).ElementAt(index) };
        public static Scene GetSceneByName(string name) => new Scene { data = scenes.FirstOrDefault(s => s.loaded && s.name == name) };

        static SceneData Load(string name, Action build)
        {
            var data = new SceneData { name = name, loaded = true, building = true };
            scenes.Add(data);
            var outer = building;
            building = data;
            try { build?.Invoke(); }
            finally { building = outer; data.building = false; }
            Engine.WakeScene(data);
            return data;
        }
    }
}
