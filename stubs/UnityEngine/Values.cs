// Stand-in for the Unity engine (not on these machines): the value types, time, input, log, app
// settings and saved prefs that the scripts use, plain, with only the members they call.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace UnityEngine {
    public struct Vector3 {
        public float x, y, z;

        public Vector3(float x, float y, float z = 0) {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        public static Vector3 zero => new Vector3(0, 0, 0);
        public static Vector3 one => new Vector3(1, 1, 1);
        public static Vector3 up => new Vector3(0, 1, 0);
        public static Vector3 forward => new Vector3(0, 0, 1);

        public float this[int i] {
            get => i == 0 ? x : i == 1 ? y : z;
            set { if (i == 0) x = value; else if (i == 1) y = value; else z = value; }
        }

        public float magnitude => MathF.Sqrt(x * x + y * y + z * z);
        public Vector3 normalized => magnitude > 1e-5f ? this / magnitude : zero;

        public static Vector3 Scale(Vector3 a, Vector3 b) => new Vector3(a.x * b.x, a.y * b.y, a.z * b.z);
        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        public static Vector3 operator *(Vector3 a, float f) => new Vector3(a.x * f, a.y * f, a.z * f);
        public static Vector3 operator *(float f, Vector3 a) => a * f;
        public static Vector3 operator /(Vector3 a, float f) => new Vector3(a.x / f, a.y / f, a.z / f);

        public override string ToString() => string.Format(CultureInfo.InvariantCulture, "({0:F2}, {1:F2}, {2:F2})", x, y, z);
    }

    /// <summary>Holds Euler angles only: the game turns things about z alone.</summary>
    public struct Quaternion {
        public Vector3 eulerAngles;

        public static Quaternion identity => default;
        public static Quaternion Euler(float x, float y, float z) => new Quaternion { eulerAngles = new Vector3(x, y, z) };
    }

    public struct Color {
        public float r, g, b, a;

        public Color(float r, float g, float b, float a = 1) {
            this.r = r;
            this.g = g;
            this.b = b;
            this.a = a;
        }

        public static Color red => new Color(1, 0, 0);
        public static Color green => new Color(0, 1, 0);
        public static Color white => new Color(1, 1, 1);

        public override string ToString() => string.Format(CultureInfo.InvariantCulture, "RGBA({0:F3}, {1:F3}, {2:F3}, {3:F3})", r, g, b, a);
    }

    public struct Ray {
        public Vector3 origin, direction;

        public Ray(Vector3 origin, Vector3 direction) {
            this.origin = origin;
            this.direction = direction;
        }
    }

    public static class Mathf {
        public const float PI = MathF.PI;

        public static float Atan2(float y, float x) => MathF.Atan2(y, x);
        public static float Round(float f) => MathF.Round(f);
        public static int RoundToInt(float f) => (int)MathF.Round(f);
    }

    public static class Random {
        static System.Random generator = new System.Random();

        public static void InitState(int seed) => generator = new System.Random(seed);

        /// <summary>Max is exclusive.</summary>
        public static int Range(int min, int max) => max <= min ? min : generator.Next(min, max);

        /// <summary>Both ends inclusive, in either order.</summary>
        public static float Range(float min, float max) => min + (max - min) * generator.Next(int.MaxValue) / (int.MaxValue - 1f);
    }

    /// <summary>Set by EngineHost each frame.</summary>
    public static class Time {
        public static float deltaTime, unscaledDeltaTime, unscaledTime;
        public static float timeScale = 1;
    }

    public static class Debug {
        public static void Log(object message) => Console.WriteLine(message);
    }

    public enum KeyCode { A, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z, Space }

    /// <summary>The host sets the pointer and the keys pressed this frame.</summary>
    public static class Input {
        public static Vector3 mousePosition;
        internal static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>();

        public static bool GetKeyDown(KeyCode key) => keysDown.Contains(key);
    }

    public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }

    public static class Application {
        public static int targetFrameRate;
        /// <summary>
        /// Stays at the local network unless code sets it, while Unity reports the device's actual
        /// connection.
        /// </summary>
        public static NetworkReachability internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;

        /// <summary>
        /// Only prints the address, while Unity opens it.
        /// </summary>
        public static void OpenURL(string url) => Console.WriteLine("OpenURL: " + url);
    }

    public static class Screen {
        /// <summary>
        /// Fixed at 1080 by 1920 and settable, while Unity reads the display's size through
        /// read-only properties.
        /// </summary>
        public static int width = 1080, height = 1920;
    }

    /// <summary>Kept in memory; Load and Save tie the store to a file that the host names.</summary>
    public static class PlayerPrefs {
        static readonly Dictionary<string, int> values = new Dictionary<string, int>();
        static string file;

        public static int GetInt(string key) => values.TryGetValue(key, out int value) ? value : 0;
        public static void SetInt(string key, int value) => values[key] = value;
        public static void DeleteAll() => values.Clear();

        public static void Load(string path) {
            file = path;
            values.Clear();
            if (File.Exists(path)) {
                foreach (string[] pair in File.ReadAllLines(path).Select(line => line.Split('='))) {
                    values[pair[0]] = int.Parse(pair[1]);
                }
            }
        }

        public static void Save() {
            // Writes nothing until Load has named a file, and only Load reads that file back,
            // while Unity keeps prefs across launches in the platform's own storage with no Load
            // call.
            if (file != null) File.WriteAllLines(file, values.Select(pair => pair.Key + "=" + pair.Value));
        }
    }
}
