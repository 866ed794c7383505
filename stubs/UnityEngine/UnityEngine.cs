// A stand-in for the Unity engine, which can't be had here: the members that src/ and example/ call, doing their work plainly.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using Quaternion = System.Numerics.Quaternion;
using Vector = System.Numerics.Vector3;

namespace UnityEngine {
    public enum KeyCode { Space = 32 }

    public struct Vector3 {
        public float x, y, z;
        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
        public static Vector3 up => new Vector3(0, 1, 0);
        public static Vector3 down => -up;
        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => a + -b;
        public static Vector3 operator -(Vector3 a) => a * -1;
        public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
        internal float this[int i] => i == 0 ? x : i == 1 ? y : z;
        internal Vector Numeric => new Vector(x, y, z);
        internal static Vector3 From(Vector v) => new Vector3(v.X, v.Y, v.Z);
        public override string ToString() => string.Format(CultureInfo.InvariantCulture, "({0:F2}, {1:F2}, {2:F2})", x, y, z);
    }

    public class Transform {
        public Vector3 position;
        Quaternion rotation = Quaternion.Identity;
        public Vector3 localPosition => position;
        public Vector3 forward => Turn(new Vector3(0, 0, 1), rotation);
        public Vector3 right => Turn(new Vector3(1, 0, 0), rotation);
        // Unity turns about z, then x, then y: forward gives x and y, right and up give z.
        public Vector3 eulerAngles {
            get {
                Vector3 f = forward, r = right, u = Turn(Vector3.up, rotation);
                return new Vector3(Degrees(Math.Asin(Math.Clamp(-f.y, -1, 1))), Degrees(Math.Atan2(f.x, f.z)), Degrees(Math.Atan2(r.y, u.y)));
            }
            set => rotation = Quaternion.CreateFromYawPitchRoll(Radians(value.y), Radians(value.x), Radians(value.z));
        }
        public void RotateAround(Vector3 point, Vector3 axis, float angle) {
            Quaternion turn = Quaternion.CreateFromAxisAngle(axis.Numeric, Radians(angle));
            position = point + Turn(position - point, turn);
            rotation = turn * rotation;
        }
        static Vector3 Turn(Vector3 v, Quaternion turn) => Vector3.From(Vector.Transform(v.Numeric, turn));
        static float Radians(float degrees) => degrees * MathF.PI / 180;
        static float Degrees(double radians) => ((float)(radians * 180 / Math.PI) + 360) % 360;
    }

    public class GameObject {
        // The objects made since the scene was last cleared.
        public static readonly List<GameObject> scene = new List<GameObject>();
        readonly List<Component> components = new List<Component>();
        public string name;
        public readonly Transform transform = new Transform();
        public GameObject(string name) { this.name = name; scene.Add(this); }
        public T AddComponent<T>() where T : Component, new() {
            T added = new T { gameObject = this };
            components.Add(added);
            return added;
        }
        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
        /// <summary>
        /// A method that no component has is skipped here without a word, where Unity by default
        /// logs an error that the message had no receiver.
        /// </summary>
        public void SendMessage(string methodName, object value = null) {
            foreach (Component component in components.ToList()) {
                MethodInfo method = component.GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
                method?.Invoke(component, method.GetParameters().Length == 0 ? null : new[] { value });
            }
        }
    }

    public class Component {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public T GetComponent<T>() => gameObject.GetComponent<T>();
    }

    public class MonoBehaviour : Component {
        public static void print(object message) => Console.WriteLine(message);
    }

    public static class Debug {
        public static void Log(object message) => Console.WriteLine(message);
    }

    public static class Time {
        /// <summary>
        /// These are plain fields, so scenes and tests can set deltaTime, which Unity only lets
        /// scripts read.
        /// </summary>
        public static float deltaTime = 0.02f, fixedDeltaTime = 0.02f;
    }

    public static class Input {
        public static readonly HashSet<string> keys = new HashSet<string>();
        public static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
        public static bool GetKey(string name) => keys.Contains(name);
        public static bool GetKey(KeyCode key) => GetKey(key.ToString().ToLowerInvariant());
        /// <summary>
        /// An axis that was never given reads 0 here, where Unity throws for a name that is not set
        /// up in its input settings.
        /// </summary>
        public static float GetAxis(string axisName) => axes.GetValueOrDefault(axisName);
    }

    public class Animator : Component {
        readonly Dictionary<string, int> parameters = new Dictionary<string, int>();
        public void SetInteger(string name, int value) => parameters[name] = value;
        public int GetInteger(string name) => parameters.GetValueOrDefault(name);
    }

    public class TerrainData {
        public Vector3 size;
        // Rows along z by columns along x, each 0 to 1 of size.y, from the terrain's corner.
        public float[,] heights;
        public float GetSteepness(float x, float y) {
            int rows = heights.GetLength(0) - 1, columns = heights.GetLength(1) - 1;
            int row = Math.Clamp((int)(y * rows), 0, rows - 1), column = Math.Clamp((int)(x * columns), 0, columns - 1);
            float alongX = (heights[row, column + 1] - heights[row, column]) * size.y * columns / size.x;
            float alongZ = (heights[row + 1, column] - heights[row, column]) * size.y * rows / size.z;
            return MathF.Atan(MathF.Sqrt(alongX * alongX + alongZ * alongZ)) * 180 / MathF.PI;
        }
    }

    public struct Bounds {
        public Vector3 center, extents;
    }

    public class Collision {
        public GameObject gameObject;
    }

    public class Collider : Component {
        public Vector3 size = new Vector3(1, 1, 1);
        public Bounds bounds => new Bounds { center = transform.position, extents = size * 0.5f };
        internal bool Overlaps(Collider other) => Enumerable.Range(0, 3).All(i =>
            Math.Abs(bounds.center[i] - other.bounds.center[i]) < bounds.extents[i] + other.bounds.extents[i]);
        // Where the ray enters and leaves the box along each axis; entering behind the origin, it started inside and misses.
        internal bool Meets(Vector3 origin, Vector3 direction, float maxDistance) {
            float near = float.NegativeInfinity, far = maxDistance;
            for (int i = 0; i < 3; i++) {
                float low = (bounds.center[i] - bounds.extents[i] - origin[i]) / direction[i];
                float high = (bounds.center[i] + bounds.extents[i] - origin[i]) / direction[i];
                near = Math.Max(near, Math.Min(low, high));
                far = Math.Min(far, Math.Max(low, high));
            }
            return near >= 0 && near <= far;
        }
    }

    public class CharacterController : Collider {
        /// <summary>
        /// Only a downward move is corrected here, by setting the object on top of what it
        /// overlaps. Unity's controller is blocked by colliders in any direction.
        /// </summary>
        public void Move(Vector3 motion) {
            transform.position += motion;
            if (motion.y < 0)
                foreach (Collider other in Physics.All<Collider>().Where(c => c != this && Overlaps(c)))
                    transform.position.y = other.bounds.center.y + other.bounds.extents.y + bounds.extents.y;
        }
    }

    public class Rigidbody : Component {
        Vector3 velocity, force;
        readonly HashSet<Collider> touching = new HashSet<Collider>();
        public void AddForce(Vector3 force) => this.force += force;
        /// <summary>
        /// No gravity is applied here, unlike a Unity Rigidbody, which falls by default. When
        /// contact ends, no OnCollisionExit is sent.
        /// </summary>
        internal void Step(float step) {
            velocity += force * step;
            force = default;
            transform.position += velocity * step;
            Collider own = GetComponent<Collider>();
            foreach (Collider other in Physics.All<Collider>().Where(c => c != own).ToList()) {
                if (!own.Overlaps(other)) touching.Remove(other);
                else if (touching.Add(other)) {
                    other.gameObject.SendMessage("OnCollisionEnter", new Collision { gameObject = gameObject });
                    gameObject.SendMessage("OnCollisionEnter", new Collision { gameObject = other.gameObject });
                }
            }
        }
    }

    public static class Physics {
        internal static IEnumerable<T> All<T>() => GameObject.scene.Select(o => o.GetComponent<T>()).Where(c => c != null);
        public static void Simulate(float step) {
            foreach (Rigidbody body in All<Rigidbody>().ToList()) body.Step(step);
        }
        public static bool Raycast(Vector3 origin, Vector3 direction, float maxDistance) =>
            All<Collider>().Any(c => c.Meets(origin, direction, maxDistance));
    }
}
