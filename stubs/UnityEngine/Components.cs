// Stand-in for the Unity engine: the settings that the host sets (time, screen, device, save folder),
// the log, and components that hold their values (camera, renderers, particles, animator, images).
using System;
using System.Collections.Generic;
using System.IO;
using StbImageWriteSharp;

namespace UnityEngine
{
    public static class Time
    {
        public static float deltaTime;
        public static float time;
    }

    public enum ScreenOrientation { Portrait, PortraitUpsideDown, LandscapeLeft, LandscapeRight }

    public static class SleepTimeout
    {
        public const int NeverSleep = -1;
        public const int SystemSetting = -2;
    }

    public static class Screen
    {
        /// <summary>
        /// Plain fields that start at a fixed 1280 by 720 here. Unity's width and height are
        /// read-only and report the real screen.
        /// </summary>
        public static int width = 1280;
        public static int height = 720;
        public static ScreenOrientation orientation = ScreenOrientation.LandscapeLeft;
        public static int sleepTimeout = SleepTimeout.SystemSetting;
    }

    public static class SystemInfo
    {
        /// <summary>
        /// Always false here, while Unity reports whether the device has a gyroscope.
        /// </summary>
        public static bool supportsGyroscope = false;
    }

    public static class Application
    {
        /// <summary>
        /// This is the working folder here. Unity gives each platform its own folder for the app's
        /// saved data.
        /// </summary>
        public static string persistentDataPath = ".";
    }

    /// <summary>Each call prints one line to standard output.</summary>
    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(Line(message));
        public static void LogWarning(object message) => Console.WriteLine("Warning: " + Line(message));
        public static void LogError(object message) => Console.WriteLine("Error: " + Line(message));
        static string Line(object message) => (message?.ToString() ?? "Null").Replace('\n', ' ');
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public class WaitForEndOfFrame { }

    public class Camera : Behaviour
    {
        /// <summary>The first active camera.</summary>
        public static Camera main => FindObjectOfType<Camera>();
    }

    public class Material
    {
        public Color color = Color.white;
    }

    public class Renderer : Component
    {
        public bool enabled = true;
        public Material material = new Material();
    }

    public class SpriteRenderer : Renderer
    {
        public Color color = Color.white;
    }

    public class ParticleSystem : Component
    {
        public Color startColor = Color.white;
        public bool enableEmission = true;
    }

    /// <summary>Records its integer parameters, the triggers it was given in order, and its speed.</summary>
    public class Animator : Behaviour
    {
        public readonly Dictionary<string, int> integers = new Dictionary<string, int>();
        public readonly List<string> triggers = new List<string>();
        public float speed = 1;
        public bool isInitialized => gameObject.activeInHierarchy;
        public void SetInteger(string name, int value) => integers[name] = value;
        public void SetTrigger(string name) => triggers.Add(name);
    }

    public enum TextureFormat { RGB24 }

    /// <summary>RGB pixels. There is no renderer, so the screen that ReadPixels reads is blank.</summary>
    public class Texture2D : Object
    {
        public readonly int width, height;
        readonly byte[] pixels;
        public Texture2D(int width, int height, TextureFormat format, bool mipChain)
        {
            this.width = width; this.height = height;
            pixels = new byte[width * height * 3];
        }
        public void ReadPixels(Rect source, int destX, int destY)
        {
            for (int y = 0; y < (int)source.height && destY + y < height; y++)
                Array.Clear(pixels, ((destY + y) * width + destX) * 3, Math.Min((int)source.width, width - destX) * 3);
        }
        public void Apply() { }
        public byte[] EncodeToJPG()
        {
            var stream = new MemoryStream();
            new ImageWriter().WriteJpg(pixels, width, height, ColorComponents.RedGreenBlue, stream, 75);
            return stream.ToArray();
        }
    }

    public class Sprite : Object
    {
        public Texture2D texture { get; private set; }
        /// <summary>
        /// The rect and pivot are ignored here, unlike Unity, which uses them to cut out and place
        /// the sprite.
        /// </summary>
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) => new Sprite { texture = texture };
    }
}
