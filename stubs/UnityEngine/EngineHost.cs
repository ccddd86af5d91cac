// Stand-in for the Unity engine's player loop (not on these machines): what the start and the
// tests call to load a scene, run frames and clear the scene.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine {
    public static class EngineHost {
        internal static readonly List<Object> destroyQueue = new List<Object>();
        static readonly Dictionary<(Type, string), MethodInfo> messages = new Dictionary<(Type, string), MethodInfo>();
        static bool loading;

        /// <summary>Builds a scene, then wakes what is active in it, as a scene load does.</summary>
        public static void Load(Action build) {
            loading = true;
            try {
                build();
            } finally {
                loading = false;
            }
            foreach (GameObject root in GameObject.all.Where(go => go.transform.parent == null).ToList()) Awaken(root);
        }

        /// <summary>One frame: Start and Update, tweens, physics, then the destroys.</summary>
        public static void Frame(float deltaTime) {
            Time.unscaledDeltaTime = deltaTime;
            Time.unscaledTime += deltaTime;
            Time.deltaTime = deltaTime * Time.timeScale;
            var behaviours = GameObject.Live<MonoBehaviour>().Where(b => b.enabled && b.awoken).ToList();
            foreach (MonoBehaviour behaviour in behaviours.Where(b => !b.started)) {
                behaviour.started = true;
                Send(behaviour, "Start");
            }
            foreach (MonoBehaviour behaviour in behaviours.Where(b => b.enabled && b.gameObject.activeInHierarchy)) Send(behaviour, "Update");
            LeanTween.update();
            Physics.Step(Time.deltaTime);
            foreach (Object obj in destroyQueue.ToList()) Remove(obj);
            destroyQueue.Clear();
            Input.keysDown.Clear();
        }

        /// <summary>Every live object, in the order made.</summary>
        public static IEnumerable<GameObject> Objects => GameObject.all;

        public static void PressKey(KeyCode key) => Input.keysDown.Add(key);

        public static void Clear() {
            GameObject.all.Clear();
            destroyQueue.Clear();
            LeanTween.reset();
            Physics.Reset();
            Input.keysDown.Clear();
            Time.unscaledTime = 0;
            Time.timeScale = 1;
            Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
        }

        /// <summary>Awake, once, for each script on the object and below it that is active.</summary>
        internal static void Awaken(GameObject go) {
            if (loading || !go.activeInHierarchy) return;
            foreach (MonoBehaviour behaviour in go.components.OfType<MonoBehaviour>().Where(b => !b.awoken).ToList()) {
                behaviour.awoken = true;
                Send(behaviour, "Awake");
            }
            foreach (Transform child in go.transform.children.ToList()) Awaken(child.gameObject);
        }

        internal static void Send(GameObject go, string message, object argument) {
            foreach (MonoBehaviour behaviour in go.components.OfType<MonoBehaviour>().ToList()) Send(behaviour, message, argument);
        }

        /// <summary>Calls the message by name, private ones too; an exception is logged, as the engine does.</summary>
        static void Send(MonoBehaviour behaviour, string message, object argument = null) {
            if (!messages.TryGetValue((behaviour.GetType(), message), out MethodInfo method)) {
                method = messages[(behaviour.GetType(), message)] = behaviour.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            }
            try {
                method?.Invoke(behaviour, method.GetParameters().Length == 0 ? null : new[] { argument });
            } catch (TargetInvocationException e) {
                Console.WriteLine(e.InnerException);
            }
        }

        static void Remove(Object obj) {
            obj.destroyed = true;
            if (obj is Component component) {
                component.gameObject.components.Remove(component);
            } else if (obj is GameObject go) {
                go.transform.parent?.children.Remove(go.transform);
                Forget(go);
            }
        }

        static void Forget(GameObject go) {
            go.destroyed = true;
            GameObject.all.Remove(go);
            go.transform.children.ForEach(child => Forget(child.gameObject));
        }
    }
}
