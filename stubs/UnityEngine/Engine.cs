// Stand-in for Unity's player loop: scene loading, Awake/Start/Update messages, Invoke,
// coroutines, Destroy and Instantiate. Plain and in memory; Host (Host.cs) drives it.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    internal static class Engine
    {
        class Invocation { public MonoBehaviour target; public string method; public double due; public float repeat; public int frame; }

        internal static readonly List<GameObject> objects = new List<GameObject>();
        static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        static readonly List<Object> toDestroy = new List<Object>();
        static readonly List<Invocation> invokes = new List<Invocation>();
        static readonly List<Coroutine> routines = new List<Coroutine>();
        static readonly Dictionary<(Type, string, int), MethodInfo> methods = new Dictionary<(Type, string, int), MethodInfo>();
        internal static readonly List<(string name, Action build)> scenes = new List<(string, Action)>();
        internal static Scene activeScene;
        static (int index, AsyncOperation operation)? pendingLoad;
        static bool building;
        internal static int frame;
        internal static double now;

        internal static void Register(GameObject go) { objects.Add(go); go.inScene = true; }

        internal static void Unregister(GameObject go)
        {
            objects.Remove(go);
            go.inScene = false;
            foreach (Transform child in go.transform) Unregister(child.gameObject);
        }

        internal static void Added(MonoBehaviour behaviour)
        {
            behaviours.Add(behaviour);
            if (!building && behaviour.gameObject.inScene && behaviour.gameObject.activeInHierarchy) Wake(behaviour);
        }

        internal static void Activated(GameObject go)
        {
            if (building || !go.inScene || !go.activeInHierarchy) return;
            foreach (var behaviour in go.GetComponents<MonoBehaviour>()) Wake(behaviour);
            foreach (Transform child in go.transform)
                if (child.gameObject.activeSelf) Activated(child.gameObject);
        }

        static void Wake(MonoBehaviour behaviour)
        {
            if (behaviour.awoken) return;
            behaviour.awoken = true;
            Call(behaviour, "Awake");
            if (behaviour.enabled) Call(behaviour, "OnEnable");
        }

        static bool Live(MonoBehaviour b) => b && b.gameObject.inScene && b.gameObject.activeInHierarchy;

        internal static object Call(MonoBehaviour target, string name, params object[] args)
        {
            var key = (target.GetType(), name, args.Length);
            if (!methods.TryGetValue(key, out var method))
            {
                for (var type = target.GetType(); type != null && method == null; type = type.BaseType)
                    method = type.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                        .Where(m => m.Name == name && (m.GetParameters().Length == args.Length || m.GetParameters().Length == 0))
                        .OrderByDescending(m => m.GetParameters().Length).FirstOrDefault();
                methods[key] = method;
            }
            if (method == null) return null;
            // An exception thrown inside a called message is rethrown here and ends the whole
            // Step. Unity instead logs an exception from Awake, Update or another message and goes
            // on with the frame.
            try { return method.Invoke(target, method.GetParameters().Length == 0 ? null : args); }
            catch (TargetInvocationException e) { ExceptionDispatchInfo.Capture(e.InnerException).Throw(); throw; }
        }

        internal static void SendMessage(GameObject go, string name, object arg)
        {
            foreach (var behaviour in go.GetComponents<MonoBehaviour>()) Call(behaviour, name, arg);
        }

        internal static IEnumerable<T> FindObjectsOfType<T>() =>
            objects.Where(o => o && o.inScene && o.activeInHierarchy).SelectMany(o => o.GetComponents<T>()).ToList();

        internal static void AddInvoke(MonoBehaviour target, string method, float time, float repeat) =>
            invokes.Add(new Invocation { target = target, method = method, due = now + time, repeat = repeat, frame = frame });

        internal static Coroutine StartRoutine(MonoBehaviour owner, IEnumerator routine)
        {
            var coroutine = new Coroutine { owner = owner, routine = routine };
            routines.Add(coroutine);
            Advance(coroutine);
            return coroutine;
        }

        static void Advance(Coroutine c)
        {
            if (!c.routine.MoveNext()) { routines.Remove(c); return; }
            c.wait = c.routine.Current;
            c.frame = frame;
            if (c.wait is WaitForSeconds w) c.resumeAt = now + w.seconds;
        }

        /// <summary>
        /// Any yield other than WaitForSeconds or an AsyncOperation resumes after one frame,
        /// including a nested IEnumerator or a Coroutine. Unity instead waits for a yielded
        /// coroutine to finish.
        /// </summary>
        static bool Ready(Coroutine c) => c.wait switch
        {
            WaitForSeconds _ => now + 1e-6 >= c.resumeAt,
            AsyncOperation operation => operation.isDone,
            _ => c.frame < frame,
        };

        internal static void Destroy(Object obj) { if (obj) toDestroy.Add(obj); }

        static void Kill(GameObject go)
        {
            if (go.destroyed) return;
            go.destroyed = true;
            objects.Remove(go);
            foreach (var component in go.components) component.destroyed = true;
            foreach (Transform child in go.transform) Kill(child.gameObject);
        }

        internal static Object Instantiate(Object original)
        {
            if (original is Component component)
            {
                var owner = (GameObject)Instantiate(component.gameObject);
                return owner.components[component.gameObject.components.IndexOf(component)];
            }
            var source = (GameObject)original;
            var map = new Dictionary<Object, Object>();
            bool wasBuilding = building;
            building = true;
            GameObject copy;
            try
            {
                copy = CloneTree(source, null, map);
                foreach (var pair in map.Where(p => p.Key is Component && !(p.Key is Transform)))
                    CopyFields((Component)pair.Key, (Component)pair.Value, map);
            }
            finally { building = wasBuilding; }
            copy.name = source.name + "(Clone)";
            Activated(copy);
            return copy;
        }

        static GameObject CloneTree(GameObject source, Transform parent, Dictionary<Object, Object> map)
        {
            var go = new GameObject(source.name, source.transform is RectTransform ? new[] { typeof(RectTransform) } : Type.EmptyTypes)
            { tag = source.tag, layer = source.layer };
            go.SetActive(source.activeSelf);
            map[source] = go;
            map[source.transform] = go.transform;
            if (parent != null) go.transform.SetParent(parent, false);
            go.transform.localPosition = source.transform.localPosition;
            go.transform.localRotation = source.transform.localRotation;
            if (source.transform is RectTransform rect) ((RectTransform)go.transform).sizeDelta = rect.sizeDelta;
            foreach (var component in source.components.Skip(1)) map[component] = go.AddComponent(component.GetType());
            foreach (Transform child in source.transform) CloneTree(child.gameObject, go.transform, map);
            return go;
        }

        static void CopyFields(Component source, Component copy, Dictionary<Object, Object> map)
        {
            if (source is Behaviour behaviour) ((Behaviour)copy).enabled = behaviour.enabled;
            // Every instance field is copied, including private unserialized ones, and only arrays
            // of Objects get their own copy, so a List or a non-Object array is shared with the
            // original. Unity's Instantiate copies only serialized fields and gives the clone its
            // own lists and arrays.
            for (var type = source.GetType(); type != typeof(MonoBehaviour) && type != typeof(Behaviour) && type != typeof(Component); type = type.BaseType)
                foreach (var field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    field.SetValue(copy, Remap(field.GetValue(source), map));
        }

        static object Remap(object value, Dictionary<Object, Object> map)
        {
            if (value is Object obj) return map.TryGetValue(obj, out var mapped) ? mapped : obj;
            if (value is Array array && typeof(Object).IsAssignableFrom(array.GetType().GetElementType()))
            {
                var copy = (Array)array.Clone();
                for (int i = 0; i < copy.Length; i++) copy.SetValue(Remap(copy.GetValue(i), map), i);
                return copy;
            }
            return value;
        }

        internal static AsyncOperation RequestLoad(int index)
        {
            if (index < 0 || index >= scenes.Count)
            {
                Debug.LogError($"Scene with build index {index} couldn't be loaded because it has not been added to the build settings.");
                return null;
            }
            var operation = new AsyncOperation();
            pendingLoad = (index, operation);
            return operation;
        }

        internal static AsyncOperation RequestLoad(string name)
        {
            int index = scenes.FindIndex(s => s.name == name);
            if (index < 0)
            {
                Debug.LogError($"Scene '{name}' couldn't be loaded because it has not been added to the build settings.");
                return null;
            }
            return RequestLoad(index);
        }

        static void Clear()
        {
            foreach (var go in objects.ToList()) Kill(go);
            objects.Clear();
            behaviours.Clear();
            invokes.Clear();
            routines.Clear();
            toDestroy.Clear();
            pendingLoad = null;
        }

        internal static void LoadNow(int index)
        {
            Clear();
            activeScene = new Scene(scenes[index].name, index);
            building = true;
            try { scenes[index].build(); }
            finally { building = false; }
            foreach (var behaviour in behaviours.ToList())
                if (Live(behaviour)) Wake(behaviour);
        }

        internal static void Reset()
        {
            Clear();
            scenes.Clear();
            activeScene = default;
            frame = 0;
            now = 0;
            Time.timeScale = 1;
            Time.deltaTime = 0;
        }

        internal static void Step(float step)
        {
            frame++;
            Time.deltaTime = step * Time.timeScale;
            now += Time.deltaTime;
            var list = behaviours.ToList();
            foreach (var b in list)
                if (Live(b) && b.awoken && !b.started && b.enabled) { b.started = true; Call(b, "Start"); }
            // FixedUpdate runs exactly once per Step, just before Update. Unity instead runs it
            // zero or more times per frame on its own fixed timestep.
            foreach (var message in new[] { "FixedUpdate", "Update" })
                foreach (var b in list)
                    if (Live(b) && b.started && b.enabled) Call(b, message);
            foreach (var invocation in invokes.OrderBy(i => i.due).ToList())
            {
                if (!invocation.target) { invokes.Remove(invocation); continue; }
                if (invocation.due > now + 1e-6 || invocation.frame >= frame) continue;
                if (invocation.repeat < 0) invokes.Remove(invocation);
                else { invocation.due = Math.Max(invocation.due + invocation.repeat, now); invocation.frame = frame; }
                Call(invocation.target, invocation.method);
            }
            foreach (var coroutine in routines.ToList())
            {
                if (!routines.Contains(coroutine)) continue;
                if (!coroutine.owner || !coroutine.owner.gameObject.activeInHierarchy) routines.Remove(coroutine);
                else if (Ready(coroutine)) Advance(coroutine);
            }
            foreach (var b in list)
                if (Live(b) && b.started && b.enabled) Call(b, "LateUpdate");
            foreach (var obj in toDestroy.ToList())
            {
                if (obj is GameObject go)
                {
                    go.transform.parent?.children.Remove(go.transform);
                    Kill(go);
                }
                else if (obj is Component component)
                {
                    component.destroyed = true;
                    component.gameObject.components.Remove(component);
                }
            }
            toDestroy.Clear();
            behaviours.RemoveAll(b => b.destroyed);
            if (pendingLoad is var (index, operation))
            {
                LoadNow(index);
                operation.isDone = true;
            }
        }
    }
}
