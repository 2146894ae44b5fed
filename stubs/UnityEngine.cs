// Stand-in for the Unity engine (UnityEngine): only the members that the game's scripts use, so that
// they build and run without Unity. Engine.Step, which runs one frame, is the stand-in's own.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;

#pragma warning disable CS0660, CS0661

namespace UnityEngine
{
    public static class Engine
    {
        internal static float time;
        internal static int frame;
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<WWW> loads = new List<WWW>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static readonly List<Object> destroyQueue = new List<Object>();

        public static void Step(float seconds)
        {
            frame++;
            WWW[] pending = loads.ToArray();
            loads.Clear();
            foreach (WWW www in pending)
            {
                www.Load();
            }
            foreach (MonoBehaviour behaviour in Behaviours())
            {
                if (behaviour != null && !behaviour.started)
                {
                    behaviour.started = true;
                    Send(behaviour, "Start");
                }
            }
            Call("Update");
            foreach (Coroutine coroutine in coroutines.ToArray())
            {
                if (coroutine.Ready)
                {
                    coroutine.Resume();
                }
            }
            Call("LateUpdate");
            time += seconds;
            Object[] queued = destroyQueue.ToArray();
            destroyQueue.Clear();
            foreach (Object obj in queued)
            {
                Object.DestroyImmediate(obj);
            }
        }

        private static void Call(string method)
        {
            // Start, Update and LateUpdate reach every MonoBehaviour, even one with enabled false
            // or on an inactive object; Unity skips both.
            foreach (MonoBehaviour behaviour in Behaviours())
            {
                if (behaviour != null && behaviour.started)
                {
                    Send(behaviour, method);
                }
            }
        }

        private static List<MonoBehaviour> Behaviours()
        {
            return objects.SelectMany(gameObject => gameObject.components).OfType<MonoBehaviour>().ToList();
        }

        internal static void Send(object target, string method, object value = null)
        {
            MethodInfo info = target.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            if (info != null)
            {
                info.Invoke(target, info.GetParameters().Length == 1 ? new object[] { value } : null);
            }
        }
    }

    public class Object
    {
        internal bool isDestroyed;
        public string name;

        public static void Destroy(Object obj)
        {
            Engine.destroyQueue.Add(obj);
        }

        public static void DestroyImmediate(Object obj)
        {
            if (obj == null)
            {
                return;
            }
            GameObject gameObject = obj as GameObject;
            if (gameObject != null)
            {
                foreach (Component component in gameObject.components.ToArray())
                {
                    DestroyImmediate(component);
                }
                Engine.objects.Remove(gameObject);
            }
            Component destroyedComponent = obj as Component;
            if (destroyedComponent != null)
            {
                Engine.Send(destroyedComponent, "OnDestroy");
                destroyedComponent.gameObject.components.Remove(destroyedComponent);
                Engine.coroutines.RemoveAll(coroutine => coroutine.owner == destroyedComponent);
            }
            obj.isDestroyed = true;
        }

        /// <summary>
        /// Only a GameObject is accepted, and a component throws InvalidCastException here; Unity
        /// keeps the component's object instead.
        /// </summary>
        public static void DontDestroyOnLoad(Object target)
        {
            ((GameObject)target).keep = true;
        }

        public static bool operator ==(Object a, Object b)
        {
            bool aIsNull = (object)a == null || a.isDestroyed;
            bool bIsNull = (object)b == null || b.isDestroyed;
            return aIsNull || bIsNull ? aIsNull && bIsNull : ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b)
        {
            return !(a == b);
        }
    }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool keep;
        private bool active = true;
        public Transform transform = new Transform();

        public GameObject(string name)
        {
            this.name = name;
            transform.gameObject = this;
            Engine.objects.Add(this);
        }

        public bool activeInHierarchy
        {
            get { return active; }
        }

        /// <summary>
        /// Only sets the flag, so no OnEnable or OnDisable is sent and coroutines keep running;
        /// Unity sends those messages and stops the object's coroutines.
        /// </summary>
        public void SetActive(bool value)
        {
            active = value;
        }

        public T AddComponent<T>() where T : Component, new()
        {
            T component = new T();
            component.gameObject = this;
            components.Add(component);
            Engine.Send(component, "Awake");
            return component;
        }

        /// <summary>
        /// The Transform is not in the component list, so GetComponent&lt;Transform&gt;() gives
        /// null here, unlike Unity.
        /// </summary>
        public T GetComponent<T>() where T : Component
        {
            return components.Find(component => component is T) as T;
        }

        public static GameObject Find(string name)
        {
            return Engine.objects.Find(gameObject => gameObject.name == name && gameObject.active);
        }

        public void SendMessage(string methodName, object value = null)
        {
            foreach (Component component in components.ToArray())
            {
                Engine.Send(component, methodName, value);
            }
        }
    }

    public class Component : Object
    {
        public GameObject gameObject;

        public Transform transform
        {
            get { return gameObject.transform; }
        }

        public T GetComponent<T>() where T : Component
        {
            return gameObject.GetComponent<T>();
        }
    }

    public class Transform : Component
    {
        public Vector3 position;
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool started;

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            Coroutine coroutine = new Coroutine(this, routine);
            Engine.coroutines.Add(coroutine);
            coroutine.Resume();
            return coroutine;
        }

        public void StopAllCoroutines()
        {
            foreach (Coroutine coroutine in Engine.coroutines.FindAll(item => item.owner == this))
            {
                coroutine.stopped = true;
                Engine.coroutines.Remove(coroutine);
            }
        }
    }

    public class Coroutine
    {
        internal readonly MonoBehaviour owner;
        private readonly IEnumerator routine;
        internal bool stopped;
        private object wait;
        private int frame;
        private float resumeAt;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            this.owner = owner;
            this.routine = routine;
        }

        internal bool Ready
        {
            get
            {
                WWW www = wait as WWW;
                return !stopped && Engine.frame > frame && (www != null ? www.isDone : Engine.time >= resumeAt);
            }
        }

        internal void Resume()
        {
            if (!routine.MoveNext() || stopped)
            {
                Engine.coroutines.Remove(this);
                return;
            }
            // Anything but WWW and WaitForSeconds, a nested coroutine included, resumes on the
            // next frame; Unity waits for a nested coroutine to finish.
            wait = routine.Current;
            frame = Engine.frame;
            WaitForSeconds delay = wait as WaitForSeconds;
            resumeAt = Engine.time + (delay != null ? delay.seconds : 0);
        }
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    public record struct Vector3(float x, float y, float z);

    public record struct Rect(float x, float y, float width, float height);

    public static class Screen
    {
        public static int width = 1280;
        public static int height = 720;

        public static void SetResolution(int width, int height, bool fullscreen)
        {
            Screen.width = width;
            Screen.height = height;
        }
    }

    public class Camera : Behaviour
    {
        private static readonly List<Camera> cameras = new List<Camera>();
        public Rect rect = new Rect(0, 0, 1, 1);
        public float orthographicSize = 5;

        public static Camera main
        {
            // Returns the first camera still alive, with no tag or enabled check; Unity's main is
            // the first enabled camera tagged MainCamera.
            get { return cameras.Find(camera => camera != null); }
        }

        private void Awake()
        {
            cameras.Add(this);
        }

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            // Treats the camera as orthographic and ignores its rotation and rect, unlike Unity's
            // default perspective camera.
            float scale = Screen.height / (2 * orthographicSize);
            Vector3 center = transform.position;
            return new Vector3((position.x - center.x) * scale + Screen.width / 2f, (position.y - center.y) * scale + Screen.height / 2f, position.z - center.z);
        }
    }

    public class AudioClip : Object
    {
        public float length;

        internal static AudioClip FromWav(string name, byte[] data)
        {
            // Only RIFF/WAVE data is read, and any other format throws FormatException; Unity also
            // decodes other audio formats.
            if (data != null && data.Length >= 12 && Encoding.ASCII.GetString(data, 0, 4) == "RIFF" && Encoding.ASCII.GetString(data, 8, 4) == "WAVE")
            {
                int byteRate = 0;
                for (int offset = 12; offset + 8 <= data.Length; offset += 8 + BitConverter.ToInt32(data, offset + 4))
                {
                    string chunk = Encoding.ASCII.GetString(data, offset, 4);
                    if (chunk == "fmt ")
                    {
                        byteRate = BitConverter.ToInt32(data, offset + 16);
                    }
                    else if (chunk == "data" && byteRate > 0)
                    {
                        AudioClip clip = new AudioClip();
                        clip.name = name;
                        clip.length = (float)BitConverter.ToInt32(data, offset + 4) / byteRate;
                        return clip;
                    }
                }
            }
            throw new FormatException("Not WAV audio: " + name);
        }
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool mute;
        public bool loop;
        public float volume = 1;
        private bool playing;
        private float startTime;
        private float oneShotEnd;

        public bool isPlaying
        {
            get
            {
                // No sound is produced: isPlaying comes from elapsed engine time and clip length,
                // and mute and volume have no effect.
                bool clipSounds = playing && clip != null && (loop || Engine.time < startTime + clip.length);
                return clipSounds || Engine.time < oneShotEnd;
            }
        }

        public void Play()
        {
            playing = true;
            startTime = Engine.time;
        }

        public void Stop()
        {
            playing = false;
        }

        public void PlayOneShot(AudioClip clip)
        {
            oneShotEnd = Math.Max(oneShotEnd, Engine.time + clip.length);
        }
    }

    public class WWW : IDisposable
    {
        private readonly string url;
        public bool isDone;
        public string error;
        public byte[] bytes;
        public int bytesDownloaded;

        public WWW(string url)
        {
            this.url = url;
            Engine.loads.Add(this);
        }

        public string text
        {
            get { return bytes == null ? string.Empty : Encoding.UTF8.GetString(bytes); }
        }

        internal void Load()
        {
            // Reads local files only; any other scheme sets error, while Unity downloads it.
            string path = url.StartsWith("file://") ? new Uri(url).LocalPath : url;
            if (path.Contains("://") || !File.Exists(path))
            {
                error = "Cannot read " + url;
            }
            else
            {
                bytes = File.ReadAllBytes(path);
                bytesDownloaded = bytes.Length;
            }
            isDone = true;
        }

        public AudioClip GetAudioClip(bool threeD, bool stream)
        {
            return AudioClip.FromWav(Path.GetFileNameWithoutExtension(url), bytes);
        }

        /// <summary>
        /// Does nothing, so a disposed request still loads on the next Step; Unity's Dispose aborts
        /// it.
        /// </summary>
        public void Dispose()
        {
        }
    }

    public static class Resources
    {
        /// <summary>
        /// Reads from a Resources folder on disk and returns only WAV clips; Unity loads any asset
        /// type from built-in resources.
        /// </summary>
        public static Object Load(string path)
        {
            string folder = Path.Combine(Application.dataPath, "Resources", Path.GetDirectoryName(path));
            string[] files = Directory.Exists(folder) ? Directory.GetFiles(folder, Path.GetFileName(path) + ".*") : new string[0];
            return files.Length > 0 ? AudioClip.FromWav(Path.GetFileName(path), File.ReadAllBytes(files[0])) : null;
        }
    }

    public static class Application
    {
        private static string persistentPath = Path.Combine(Directory.GetCurrentDirectory(), "PersistentData");
        public static string dataPath = AppContext.BaseDirectory;

        public static string streamingAssetsPath
        {
            get { return Path.Combine(dataPath, "StreamingAssets"); }
        }

        public static string persistentDataPath
        {
            get { return Directory.CreateDirectory(persistentPath).FullName; }
            set { persistentPath = value; }
        }
    }

    public static class PlayerPrefs
    {
        /// <summary>
        /// Values live in memory only and are lost at exit; Unity keeps them on disk.
        /// </summary>
        private static readonly Dictionary<string, double> values = new Dictionary<string, double>();

        public static bool HasKey(string key)
        {
            return values.ContainsKey(key);
        }

        public static int GetInt(string key)
        {
            return (int)Get(key);
        }

        public static float GetFloat(string key)
        {
            return (float)Get(key);
        }

        public static void SetInt(string key, int value)
        {
            values[key] = value;
        }

        public static void SetFloat(string key, float value)
        {
            values[key] = value;
        }

        private static double Get(string key)
        {
            double value;
            values.TryGetValue(key, out value);
            return value;
        }
    }

    public class AndroidJavaObject : IDisposable
    {
        private readonly string className;

        public AndroidJavaObject(string className, params object[] args)
        {
            this.className = className;
            Debug.Log("Java: new " + className + "(" + string.Join(", ", args) + ")");
        }

        public void Call(string methodName, params object[] args)
        {
            Debug.Log("Java: " + className + "." + methodName + "(" + string.Join(", ", args) + ")");
        }

        /// <summary>
        /// Only logs the call and returns default, so getCurrentActivity yields null here; Unity
        /// calls into Java.
        /// </summary>
        public T Call<T>(string methodName, params object[] args)
        {
            Call(methodName, args);
            return default(T);
        }

        public void Dispose()
        {
        }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className)
        {
        }

        public T GetStatic<T>(string fieldName)
        {
            return Call<T>(fieldName);
        }
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Console.WriteLine(message);
        }

        public static void LogException(Exception exception)
        {
            Console.WriteLine(exception);
        }
    }

    public static class Mathf
    {
        public static int Max(int a, int b)
        {
            return Math.Max(a, b);
        }

        public static int FloorToInt(float f)
        {
            return (int)Math.Floor(f);
        }
    }

    public class SerializeField : Attribute
    {
    }

    public class ExecuteInEditMode : Attribute
    {
    }

    public class RequireComponent : Attribute
    {
        public RequireComponent(Type type)
        {
        }
    }

    public class AddComponentMenu : Attribute
    {
        public AddComponentMenu(string menuName)
        {
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name;
    }

    public static class SceneManager
    {
        private static Scene active = new Scene { name = string.Empty };

        public static Scene GetActiveScene()
        {
            return active;
        }

        public static void LoadScene(string name)
        {
            // Runs synchronously and creates no scene objects, only destroying objects that are
            // not kept; Unity finishes a scene load on the next frame.
            foreach (GameObject gameObject in Engine.objects.ToArray())
            {
                if (!gameObject.keep)
                {
                    Object.DestroyImmediate(gameObject);
                }
            }
            active.name = name;
            foreach (GameObject gameObject in Engine.objects.ToArray())
            {
                gameObject.SendMessage("OnLevelWasLoaded", 0);
            }
        }
    }
}
