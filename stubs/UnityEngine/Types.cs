// Stand-in for the Unity engine's value types and static helpers (Vector2, Vector3, Quaternion,
// Color, Mathf, Random, Debug, Time, Input, KeyCode, PropertyAttribute), UnityEngine.Events'
// UnityAction and UnityEngine.SceneManagement's SceneManager: the members the scripts call.
using System;

namespace UnityEngine
{
    public struct Vector2
    {
        public float x, y;

        public Vector2(float x, float y)
        {
            this.x = x;
            this.y = y;
        }

        public float this[int i]
        {
            get { return i == 0 ? x : y; }
            set { if (i == 0) x = value; else y = value; }
        }

        public static Vector2 operator +(Vector2 a, Vector2 b) { return new Vector2(a.x + b.x, a.y + b.y); }
        public static Vector2 operator -(Vector2 a, Vector2 b) { return new Vector2(a.x - b.x, a.y - b.y); }
        public static Vector2 operator *(Vector2 a, float d) { return new Vector2(a.x * d, a.y * d); }
        public static Vector2 operator /(Vector2 a, float d) { return new Vector2(a.x / d, a.y / d); }
        public static implicit operator Vector2(Vector3 v) { return new Vector2(v.x, v.y); }
        public static implicit operator Vector3(Vector2 v) { return new Vector3(v.x, v.y, 0); }
    }

    public struct Vector3
    {
        public float x, y, z;
        public static readonly Vector3 zero = new Vector3(0, 0, 0);

        public Vector3(float x, float y, float z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        public float this[int i]
        {
            get { return i == 0 ? x : i == 1 ? y : z; }
            set { if (i == 0) x = value; else if (i == 1) y = value; else z = value; }
        }

        public float magnitude
        {
            get { return (float)Math.Sqrt(x * x + y * y + z * z); }
        }

        public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
        public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
        public static Vector3 operator *(Vector3 a, float d) { return new Vector3(a.x * d, a.y * d, a.z * d); }

        public override string ToString()
        {
            // Prints only x and y to two decimals, while Unity's Vector3 prints all three
            // components.
            return string.Format("({0:0.##}, {1:0.##})", x, y);
        }
    }

    public struct Quaternion
    {
        /// <summary>
        /// Holds only the angles passed to Euler, while Unity's Quaternion keeps x, y, z and w.
        /// </summary>
        public Vector3 eulerAngles;

        public static Quaternion Euler(float x, float y, float z)
        {
            return new Quaternion { eulerAngles = new Vector3(x, y, z) };
        }
    }

    public struct Color
    {
        public float r, g, b, a;
        public static readonly Color white = new Color(1, 1, 1, 1);
        public static readonly Color gray = new Color(0.5f, 0.5f, 0.5f, 1);

        public Color(float r, float g, float b, float a)
        {
            this.r = r;
            this.g = g;
            this.b = b;
            this.a = a;
        }

        public static bool operator ==(Color c, Color d) { return c.r == d.r && c.g == d.g && c.b == d.b && c.a == d.a; }
        public static bool operator !=(Color c, Color d) { return !(c == d); }

        public override string ToString()
        {
            // Leaves out alpha, while Unity's Color prints all four channels as RGBA.
            return string.Format("rgb({0:0.##}, {1:0.##}, {2:0.##})", r, g, b);
        }
    }

    public static class Mathf
    {
        public static int RoundToInt(float f) { return (int)Math.Round(f); }
        public static float Clamp(float value, float min, float max) { return Math.Max(min, Math.Min(max, value)); }
    }

    public static class Random
    {
        private static System.Random generator = new System.Random();

        // max excluded
        public static int Range(int min, int max)
        {
            return generator.Next(min, max);
        }
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Console.WriteLine(message);
        }
    }

    public static class Time
    {
        public static float time
        {
            get { return (float)Engine.time; }
        }
    }

    public enum KeyCode
    {
        Space
    }

    // The host sets the mouse and keys for the next frame; they clear after it.
    public static class Input
    {
        public static Vector3 mousePosition;
        public static bool[] buttonsDown = new bool[3];
        public static bool[] buttonsUp = new bool[3];
        public static bool spaceDown;

        public static bool GetMouseButtonDown(int button) { return buttonsDown[button]; }
        public static bool GetMouseButtonUp(int button) { return buttonsUp[button]; }
        /// <summary>
        /// The key argument is ignored and the space flag is returned for any key, while Unity
        /// checks the key asked for.
        /// </summary>
        public static bool GetKeyDown(KeyCode key) { return spaceDown; }

        internal static void clear()
        {
            buttonsDown = new bool[3];
            buttonsUp = new bool[3];
            spaceDown = false;
        }
    }

    public class PropertyAttribute : Attribute
    {
    }
}

namespace UnityEngine.Events
{
    public delegate void UnityAction<T0>(T0 arg0);
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        // The current scene's objects are destroyed at the end of the frame.
        public static void LoadScene(string sceneName)
        {
            Engine.requestLoad(sceneName);
        }
    }
}
