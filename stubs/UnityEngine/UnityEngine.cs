// Stand-in for the Unity engine's plain holders, input, screen, time and storage.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public struct Vector2
    {
        public float x, y;
        public Vector2(float x, float y) { this.x = x; this.y = y; }
        public static implicit operator Vector3(Vector2 v) => new Vector3(v.x, v.y);
        public override string ToString() => $"({x}, {y})";
    }

    public struct Vector3
    {
        public float x, y, z;
        public Vector3(float x, float y, float z = 0) { this.x = x; this.y = y; this.z = z; }
        public static Vector3 zero => default;
        public static implicit operator Vector2(Vector3 v) => new Vector2(v.x, v.y);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
        public override string ToString() => $"({x}, {y}, {z})";
    }

    public struct Quaternion { }
    public class Material : Object { }
    public class Sprite : Object { }
    public class AudioClip : Object { }
    public class Animator : Behaviour { }
    public class SpriteRenderer : Behaviour { }
    public class AsyncOperation { public bool isDone; }

    public class AudioSource : Behaviour
    {
        public bool isPlaying;
        public void Play() => isPlaying = true;
        public void Stop() => isPlaying = false;
        /// <summary>
        /// Empty body: nothing plays, whereas Unity spawns a temporary audio object for the clip.
        /// </summary>
        public static void PlayClipAtPoint(AudioClip clip, Vector3 position) { }
        public override string ToString() => "AudioSource" + (isPlaying ? " playing" : "");
    }

    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        public override string ToString() => "Rigidbody2D velocity " + velocity;
    }

    public class Collider2D : Behaviour
    {
        public Vector2 size = new Vector2(1, 1);
    }

    public class Collision2D
    {
        public GameObject gameObject;
    }

    public static class Physics2D
    {
        /// <summary>
        /// Each active object's first enabled Collider2D is treated as an axis-aligned box of its
        /// size centred on its position, ignoring shape and rotation, unlike Unity. For example,
        /// the 100x100 pen at (540, 600) covers x from 490 to 590.
        /// </summary>
        public static Collider2D[] OverlapPointAll(Vector2 p) => Engine.objects.Where(g => g.activeInHierarchy)
            .Select(g => g.GetComponent<Collider2D>())
            .Where(c => c != null && c.enabled && Math.Abs(p.x - c.transform.position.x) * 2 <= c.size.x && Math.Abs(p.y - c.transform.position.y) * 2 <= c.size.y)
            .ToArray();

        public static Collider2D OverlapPoint(Vector2 p) => OverlapPointAll(p).FirstOrDefault();
    }

    public class LineRenderer : Component
    {
        Vector3[] points = new Vector3[2];
        public Material material;
        public bool useWorldSpace;
        public void SetVertexCount(int count) => Array.Resize(ref points, count);
        public void SetWidth(float start, float end) { }
        public void SetPosition(int index, Vector3 position) => points[index] = position;
        public Vector3 GetPosition(int index) => points[index];
        public override string ToString() => "LineRenderer " + string.Join(" ", points);
    }

    public class Camera : Behaviour
    {
        public float aspect = (float)Screen.width / Screen.height;
        public static Camera main => Engine.objects.Where(g => g.activeInHierarchy).Select(g => g.GetComponent<Camera>()).FirstOrDefault(c => c != null);
        /// <summary>
        /// The point is returned unchanged, so screen and world coordinates coincide here. Unity
        /// projects the point through the camera.
        /// </summary>
        public Vector3 ScreenToWorldPoint(Vector3 position) => position;
        public override string ToString() => "Camera aspect " + aspect;
    }

    public enum KeyCode { Escape }
    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }
    public enum ScreenOrientation { Portrait, Landscape }

    public struct Touch
    {
        public TouchPhase phase;
        public Vector2 position;
    }

    public static class Input
    {
        public static Vector3 mousePosition;
        public static bool mouseDown, mouseHeld, mouseUp;
        public static KeyCode? keyDown, keyUp;
        public static Touch[] touches = new Touch[0];
        public static int touchCount => touches.Length;
        public static Touch GetTouch(int index) => touches[index];
        public static bool GetMouseButtonDown(int button) => button == 0 && mouseDown;
        public static bool GetMouseButton(int button) => button == 0 && mouseHeld;
        public static bool GetMouseButtonUp(int button) => button == 0 && mouseUp;
        public static bool GetKeyDown(KeyCode key) => keyDown == key;
        public static bool GetKeyUp(KeyCode key) => keyUp == key;
    }

    public static class SleepTimeout
    {
        public const int NeverSleep = -1;
    }

    public static class Screen
    {
        public static int width = 1080, height = 1920, sleepTimeout;
        public static ScreenOrientation orientation;
    }

    public static class Time
    {
        public static float timeScale = 1;
        public static float deltaTime => Engine.FrameTime * timeScale;
    }

    public static class Application
    {
        public static int targetFrameRate;
        public static int loadedLevel { get; internal set; }
        public static void LoadLevel(int index) => Engine.Request(index);
        public static void Quit() => Engine.quit = true;
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
        public static void LogWarning(object message) => Console.WriteLine(message);
    }

    public static class PlayerPrefs
    {
        const string FileName = "PlayerPrefs.txt";
        static Dictionary<string, int> values;

        public static Dictionary<string, int> All => values ??= File.Exists(FileName)
            ? File.ReadAllLines(FileName).Select(l => l.Split('=')).ToDictionary(p => p[0], p => int.Parse(p[1]))
            : new Dictionary<string, int>();

        public static int GetInt(string key) => All.GetValueOrDefault(key);
        public static void SetInt(string key, int value) => All[key] = value;
        /// <summary>
        /// Only this call writes the file. Unity also saves preferences when the application quits.
        /// </summary>
        public static void Save() => File.WriteAllLines(FileName, All.Select(p => p.Key + "=" + p.Value));
        public static void DeleteAll() => values = new Dictionary<string, int>();
    }
}
