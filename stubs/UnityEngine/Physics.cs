// Stand-in for the Unity engine's physics (not on these machines): axis-aligned boxes, bodies that
// move by their velocity with no gravity, bounces, collision messages and ray casts.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine {
    public enum ForceMode { Force, Acceleration, Impulse, VelocityChange }

    /// <summary>Mass 1. A kinematic body only follows its transform.</summary>
    public class Rigidbody : Component {
        public Vector3 velocity;
        public bool isKinematic;

        public void AddRelativeForce(Vector3 force, ForceMode mode = ForceMode.Force) {
            float scale = mode == ForceMode.Impulse || mode == ForceMode.VelocityChange ? 1 : Time.deltaTime;
            // Turns the force about z alone and adds it at mass 1, scaled by Time.deltaTime; Unity
            // turns it by the body's full rotation, divides by mass for Force and Impulse, and
            // scales Force and Acceleration by the fixed time step.
            velocity += Transform.Rotate(force, transform.rotation.eulerAngles.z) * scale;
        }
    }

    public class Collider : Component {
        /// <summary>The world box's corners, from one walk up the parents.</summary>
        internal (Vector3 min, Vector3 max) Bounds() {
            // Rotation and any box size or center are ignored: the box is the object's lossy scale
            // around its position, while Unity's box turns with the object and uses the
            // BoxCollider's size and center.
            Vector3 center = transform.position, scale = transform.lossyScale;
            Vector3 half = new Vector3(MathF.Abs(scale.x), MathF.Abs(scale.y), MathF.Abs(scale.z)) / 2;
            return (center - half, center + half);
        }

        /// <summary>Distance along a unit direction to where the ray enters the box.</summary>
        internal bool Intersect(Vector3 origin, Vector3 direction, out float distance) {
            var (low, high) = Bounds();
            float near = 0, far = float.MaxValue;
            distance = 0;
            for (int i = 0; i < 3; i++) {
                if (MathF.Abs(direction[i]) < 1e-9f) {
                    if (origin[i] < low[i] || origin[i] > high[i]) return false;
                    continue;
                }
                float a = (low[i] - origin[i]) / direction[i], b = (high[i] - origin[i]) / direction[i];
                near = MathF.Max(near, MathF.Min(a, b));
                far = MathF.Min(far, MathF.Max(a, b));
            }
            // A ray that starts inside the box hits it at distance 0 here, while Unity does not
            // report a collider that contains the ray's origin.
            distance = near;
            return near <= far;
        }
    }

    /// <summary>A unit box scaled by its object.</summary>
    public class BoxCollider : Collider { }

    public class Collision {
        public GameObject gameObject;
    }

    public struct RaycastHit {
        public Collider collider;
        public float distance;
    }

    /// <summary>Layers are named on first use, as the project's settings would name them.</summary>
    public static class LayerMask {
        static readonly List<string> names = new List<string> { "Default" };

        /// <summary>
        /// An unknown name is added and gets the next index, while Unity returns -1 for a layer
        /// that is not defined.
        /// </summary>
        public static int NameToLayer(string layerName) {
            if (!names.Contains(layerName)) names.Add(layerName);
            return names.IndexOf(layerName);
        }

        public static int GetMask(params string[] layerNames) => layerNames.Aggregate(0, (mask, layerName) => mask | 1 << NameToLayer(layerName));
    }

    public static class Physics {
        static readonly HashSet<(int, int)> ignoredLayers = new HashSet<(int, int)>();
        static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();

        /// <summary>The pair in one order, so that either order finds it.</summary>
        static (int, int) LayerPair(int layer1, int layer2) => (Math.Min(layer1, layer2), Math.Max(layer1, layer2));

        public static void IgnoreLayerCollision(int layer1, int layer2, bool ignore = true) {
            if (ignore) ignoredLayers.Add(LayerPair(layer1, layer2));
            else ignoredLayers.Remove(LayerPair(layer1, layer2));
        }

        public static bool Raycast(Ray ray, out RaycastHit hit, float maxDistance, int layerMask) => Raycast(ray.origin, ray.direction, out hit, maxDistance, layerMask);

        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hit, float maxDistance, int layerMask) {
            hit = new RaycastHit { distance = maxDistance };
            foreach (Collider collider in GameObject.Live<Collider>().Where(c => (layerMask >> c.gameObject.layer & 1) != 0)) {
                if (collider.Intersect(origin, direction.normalized, out float distance) && distance <= hit.distance) {
                    hit = new RaycastHit { collider = collider, distance = distance };
                }
            }
            return hit.collider != null;
        }

        internal static void Reset() {
            ignoredLayers.Clear();
            touching.Clear();
        }

        /// <summary>
        /// Moves the bodies, then, for each pair that starts to touch, bounces the moving bodies
        /// off and sends both objects OnCollisionEnter.
        /// </summary>
        internal static void Step(float deltaTime) {
            foreach (Rigidbody body in GameObject.Live<Rigidbody>().Where(b => !b.isKinematic)) {
                body.transform.position += body.velocity * deltaTime;
            }
            var boxes = GameObject.Live<Collider>().Select(c => {
                var (min, max) = c.Bounds();
                return (collider: c, body: c.GetComponent<Rigidbody>(), min, max);
            }).ToList();
            var now = new HashSet<(Collider, Collider)>();
            for (int i = 0; i < boxes.Count; i++) {
                for (int j = i + 1; j < boxes.Count; j++) {
                    var (a, b) = (boxes[i], boxes[j]);
                    if (a.body == null && b.body == null || ignoredLayers.Contains(LayerPair(a.collider.gameObject.layer, b.collider.gameObject.layer))) continue;
                    if (a.max.x <= b.min.x || b.max.x <= a.min.x || a.max.y <= b.min.y || b.max.y <= a.min.y || a.max.z <= b.min.z || b.max.z <= a.min.z) continue;
                    if (!now.Add((a.collider, b.collider)) || touching.Contains((a.collider, b.collider))) continue;
                    Bounce(a.body, a.min, a.max, b.min, b.max);
                    Bounce(b.body, b.min, b.max, a.min, a.max);
                    EngineHost.Send(a.collider.gameObject, "OnCollisionEnter", new Collision { gameObject = b.collider.gameObject });
                    EngineHost.Send(b.collider.gameObject, "OnCollisionEnter", new Collision { gameObject = a.collider.gameObject });
                }
            }
            touching = now;
        }

        /// <summary>Mirrors the velocity on the axis of least overlap and pushes the body out.</summary>
        static void Bounce(Rigidbody body, Vector3 min, Vector3 max, Vector3 otherMin, Vector3 otherMax) {
            if (body == null || body.isKinematic || body.velocity.magnitude == 0) return;
            float overlapX = MathF.Min(max.x, otherMax.x) - MathF.Max(min.x, otherMin.x);
            float overlapY = MathF.Min(max.y, otherMax.y) - MathF.Max(min.y, otherMin.y);
            int axis = overlapX < overlapY ? 0 : 1;
            float side = MathF.Sign(min[axis] + max[axis] - otherMin[axis] - otherMax[axis]);
            if (side == 0) side = -MathF.Sign(body.velocity[axis]);
            Vector3 velocity = body.velocity, position = body.transform.position;
            velocity[axis] = side * MathF.Abs(velocity[axis]);
            position[axis] += side * MathF.Min(overlapX, overlapY);
            body.velocity = velocity;
            body.transform.position = position;
        }
    }
}
