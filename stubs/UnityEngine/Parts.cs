// A stand-in for the Unity engine's parts: time, input, the screen, cameras, renderers, colliders,
// sound, UI, saved prefs and the platform, with only the members that the game, the start and the
// tests call. Sounds, logs and opened addresses are printed.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public static class Time
    {
        public static float time, deltaTime;
    }

    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

    public struct Touch
    {
        public TouchPhase phase;
        public Vector2 position;
    }

    public static class Input
    {
        public static Touch[] touches = new Touch[0];
        public static Vector3 mousePosition;
        public static int touchCount => touches.Length;

        public static Touch GetTouch(int index) => touches[index];
    }

    public static class Screen
    {
        public static int width = 1080, height = 1920;
    }

    public class Camera : Behaviour
    {
        public float orthographicSize = 5;

        public static Camera main => GameObject.FindGameObjectWithTag("MainCamera").GetComponent<Camera>();

        /// <summary>The ray from a screen point of an orthographic view looking straight down.</summary>
        public Ray ScreenPointToRay(Vector3 pos)
        {
            float unit = orthographicSize * 2 / Screen.height;
            return new Ray(transform.position + new Vector3((pos.x - Screen.width / 2f) * unit, 0, (pos.y - Screen.height / 2f) * unit), new Vector3(0, -1, 0));
        }
    }

    public class Texture : Object { }

    /// <summary>The phone's camera feed.</summary>
    public class WebCamTexture : Texture
    {
        public bool isPlaying;

        public void Play() => isPlaying = true;
    }

    public class Sprite : Object { }

    public class Material
    {
        public Texture mainTexture;
    }

    public class Renderer : Behaviour
    {
        public Material material = new Material();
    }

    public class MeshRenderer : Renderer { }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
    }

    public class Collider : Behaviour { }

    public class CapsuleCollider : Collider { }

    public class Collision
    {
        public Collider collider;
        public GameObject gameObject => collider.gameObject;
    }

    /// <summary>A body that the frame moves by its velocity.</summary>
    public class Rigidbody : Component
    {
        public Vector3 velocity;

        public void AddForce(Vector3 force) => velocity += force;
    }

    public class TextMesh : Component
    {
        public string text;
        public int fontSize;
    }

    public struct Color
    {
        public float r, g, b, a;

        public static Color black => new Color { a = 1 };
        public static Color white => new Color { r = 1, g = 1, b = 1, a = 1 };
    }

    public class AudioClip : Object { }

    /// <summary>The speaker: prints the clip it plays.</summary>
    public class AudioSource : Behaviour
    {
        public void PlayOneShot(AudioClip clip) => Console.WriteLine("sound: " + clip.name);
    }

    /// <summary>Saved values, kept as key=value lines in a file of the working folder between starts.</summary>
    public static class PlayerPrefs
    {
        const string FileName = "PlayerPrefs.txt";

        static Dictionary<string, string> Read() => File.Exists(FileName) ? File.ReadAllLines(FileName).Select(l => l.Split('=', 2)).ToDictionary(p => p[0], p => p[1]) : new Dictionary<string, string>();

        public static bool HasKey(string key) => Read().ContainsKey(key);

        public static string GetString(string key) => Read().GetValueOrDefault(key, "");

        public static int GetInt(string key, int defaultValue = 0) => HasKey(key) ? int.Parse(GetString(key)) : defaultValue;

        public static void SetString(string key, string value)
        {
            var prefs = Read();
            prefs[key] = value;
            File.WriteAllLines(FileName, prefs.Select(p => p.Key + "=" + p.Value));
        }

        public static void SetInt(string key, int value) => SetString(key, value.ToString());

        public static void DeleteAll() => File.Delete(FileName);
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine("log: " + message);
    }

    public static class Application
    {
        /// <summary>The browser: prints the address it opens.</summary>
        public static void OpenURL(string url) => Console.WriteLine("browser opens " + url);
    }

    public class HideInInspector : Attribute { }

    public class Header : Attribute
    {
        public Header(string header) { }
    }

    public class AndroidJavaObject { }

    /// <summary>A C# object that Android calls through a Java interface, by the method's name.</summary>
    public class AndroidJavaProxy
    {
        public AndroidJavaProxy(string javaInterface) { }

        public void Invoke(string methodName, object[] args) => Host.Call(this, methodName, args[0]);
    }
}

namespace UnityEngine.UI
{
    public class Text : Behaviour
    {
        public string text;
    }

    public class Image : Behaviour
    {
        public Sprite sprite;
        public Color color = Color.white;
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
        public static Scene GetActiveScene() => new Scene { name = Host.sceneName };
    }
}
