// Stand-in for Unity's player loop, the part the host drives: RunFrame runs one frame (Starts, Updates,
// Invoke timers and coroutines, trigger contacts, Rigidbody motion, end-of-frame coroutines, deferred
// destroys) and Broadcast sends a message such as OnApplicationPause. It also keeps the scene: waking,
// finding, instantiating (Unity's serialized copy) and destroying objects (OnDestroy).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    /// <summary>
    /// A shared static scene and clock that the whole stub runs on. Every RunFrame drains the lists
    /// of scripts, due Invoke calls, coroutines, collider contacts and timed destroys in one fixed
    /// order. Messages are found by name and parameter count through reflection, and each lookup is
    /// cached by type.
    /// </summary>
    public static class EngineLoop
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        private static readonly List<Coroutine> coroutines = new List<Coroutine>();
        private static readonly List<(MonoBehaviour owner, string method, float due)> invokes = new List<(MonoBehaviour, string, float)>();
        private static readonly List<(Object target, float due)> destroys = new List<(Object, float)>();
        private static HashSet<(Collider, Collider)> contacts = new HashSet<(Collider, Collider)>();
        private static long wakeCount;
        private static readonly Dictionary<(Type, string, int), MethodInfo> methods = new Dictionary<(Type, string, int), MethodInfo>();

        /// <summary>Empties the scene and the clock, as a new start does: no script hears of it.</summary>
        public static void Reset()
        {
            foreach (GameObject go in objects.ToArray()) DestroyNow(go, false);
            objects.Clear();
            coroutines.Clear();
            invokes.Clear();
            destroys.Clear();
            contacts.Clear();
            Time.time = 0;
            Time.timeScale = 1;
            Input.SetMouse(false, Vector3.zero);
            Input.NextFrame();
            Input.NextFrame();
            Application.isPlaying = true;
        }

        public static void RunFrame(float seconds)
        {
            Time.deltaTime = seconds * Time.timeScale;
            Time.time += Time.deltaTime;
            Time.frameCount++;
            Input.NextFrame();

            // Unity leaves the order of Start open; here scripts start in the order they woke.
            foreach (MonoBehaviour b in Running().OrderBy(b => b.wakeOrder).ToArray())
            {
                if (!b.started && IsRunning(b))
                {
                    b.started = true;
                    // A Start that returns IEnumerator is invoked here, but the enumerator it
                    // returns is thrown away and never stepped, unlike Unity, which runs such a
                    // Start as a coroutine.
                    Send(b, "Start");
                }
            }
            foreach (MonoBehaviour b in Running().Where(b => b.started).ToArray())
            {
                if (IsRunning(b)) Send(b, "Update");
            }
            foreach (var call in invokes.Where(i => i.due <= Time.time).ToArray())
            {
                invokes.Remove(call);
                if (call.owner != null) Call(call.owner, Method(call.owner.GetType(), call.method, 0));
            }
            ResumeCoroutines(false);
            // Physics runs once per frame, with the frame's scaled deltaTime, after Update and the
            // coroutines, unlike Unity, which steps it at a fixed timestep before Update. Bodies
            // only move by their velocity; no gravity is applied.
            if (Application.isPlaying) StepPhysics(Time.deltaTime);
            ResumeCoroutines(true);
            foreach (var entry in destroys.Where(d => d.due <= Time.time).ToArray())
            {
                destroys.Remove(entry);
                DestroyNow(entry.target);
            }
        }

        /// <summary>Sends a message to every script on an active object, as Unity does for
        /// OnApplicationPause, OnApplicationQuit and the editor's OnDrawGizmos.</summary>
        public static void Broadcast(string message, params object[] args)
        {
            foreach (MonoBehaviour b in Find<MonoBehaviour>().ToArray())
            {
                if (message == "OnDrawGizmos" || Runs(b)) Call(b, Method(b.GetType(), message, args.Length), args);
            }
        }

        // While not playing (the editor), only [ExecuteInEditMode] scripts get messages.
        private static bool Runs(MonoBehaviour b) => Application.isPlaying || b.GetType().IsDefined(typeof(ExecuteInEditMode), true);

        private static bool IsRunning(MonoBehaviour b) => !b.destroyed && b.wakeOrder > 0 && b.enabled && b.gameObject.activeInHierarchy && Runs(b);

        private static IEnumerable<MonoBehaviour> Running() => objects.ToArray().SelectMany(g => g.components.ToArray()).OfType<MonoBehaviour>().Where(IsRunning);

        internal static IEnumerable<T> Find<T>() => objects.Where(g => g.activeInHierarchy).SelectMany(g => g.components).OfType<T>();

        internal static void Send(MonoBehaviour b, string message, params object[] args)
        {
            if (Runs(b)) Call(b, Method(b.GetType(), message, args.Length), args);
        }

        internal static void Call(object target, MethodInfo method, params object[] args)
        {
            if (method == null) return;
            try
            {
                method.Invoke(target, method.GetParameters().Length == 0 ? null : args);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogError(e.InnerException);
            }
        }

        /// <summary>Finds a method by name and parameter count, private and inherited ones included.</summary>
        internal static MethodInfo Method(Type type, string name, int parameterCount)
        {
            if (methods.TryGetValue((type, name, parameterCount), out MethodInfo found)) return found;
            for (Type t = type; t != null && found == null; t = t.BaseType)
            {
                found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(m => m.Name == name && m.GetParameters().Length == parameterCount);
            }
            return methods[(type, name, parameterCount)] = found;
        }

        internal static object Create(Type type)
        {
            try { return Activator.CreateInstance(type, true); }
            catch (MissingMethodException) { return RuntimeHelpers.GetUninitializedObject(type); }
        }

        /// <summary>Awake for each script that has become active in the hierarchy for the first time.</summary>
        internal static void Wake(GameObject go)
        {
            if (!go.activeInHierarchy) return;
            foreach (MonoBehaviour b in go.components.OfType<MonoBehaviour>().ToArray())
            {
                if (b.wakeOrder == 0 && !b.destroyed && Runs(b) && go.activeInHierarchy)
                {
                    b.wakeOrder = ++wakeCount;
                    Send(b, "Awake");
                }
            }
            foreach (Transform child in go.transform) Wake(child.gameObject);
        }

        #region Coroutines and Invoke

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            if (!owner.gameObject.activeInHierarchy)
            {
                Debug.LogError($"Coroutine couldn't be started because the the game object '{owner.name}' is inactive!");
                return null;
            }
            Coroutine coroutine = new Coroutine { owner = owner };
            coroutine.stack.Push(routine);
            coroutines.Add(coroutine);
            Step(coroutine);
            return coroutine;
        }

        private static void Step(Coroutine c)
        {
            c.frame = Time.frameCount;
            while (!c.done)
            {
                IEnumerator top = c.stack.Peek();
                bool more;
                try
                {
                    more = top.MoveNext();
                }
                catch (Exception e)
                {
                    Debug.LogError(e);
                    break;
                }
                if (c.done) break;
                if (!more)
                {
                    c.stack.Pop();
                    if (c.stack.Count == 0) break;
                    continue;
                }
                if (top.Current is IEnumerator nested)
                {
                    c.stack.Push(nested);
                    continue;
                }
                c.wait = top.Current;
                if (c.wait is WaitForSeconds w) c.resumeAt = Time.time + w.seconds;
                return;
            }
            Stop(c);
        }

        private static void ResumeCoroutines(bool endOfFrame)
        {
            foreach (Coroutine c in coroutines.ToArray())
            {
                if (c.done) continue;
                if (c.owner == null || !c.owner.gameObject.activeInHierarchy)
                {
                    Stop(c);
                    continue;
                }
                bool ready = endOfFrame
                    ? c.wait is WaitForEndOfFrame
                    : c.frame < Time.frameCount && (c.wait is WaitForSeconds ? Time.time >= c.resumeAt
                        : c.wait is Coroutine other ? other.done : !(c.wait is WaitForEndOfFrame));
                if (ready) Step(c);
            }
        }

        internal static void Stop(Coroutine c)
        {
            if (c == null) return;
            c.done = true;
            coroutines.Remove(c);
        }

        internal static void StopCoroutines(MonoBehaviour owner)
        {
            foreach (Coroutine c in coroutines.Where(c => c.owner == owner).ToArray()) Stop(c);
        }

        /// <summary>Coroutines end when their object is deactivated.</summary>
        internal static void StopInactiveCoroutines()
        {
            foreach (Coroutine c in coroutines.Where(c => c.owner == null || !c.owner.gameObject.activeInHierarchy).ToArray()) Stop(c);
        }

        internal static void AddInvoke(MonoBehaviour owner, string method, float seconds) => invokes.Add((owner, method, Time.time + seconds));

        #endregion

        #region Physics

        private static void StepPhysics(float deltaTime)
        {
            Collider[] colliders = Find<Collider>().ToArray();
            HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();
            for (int i = 0; i < colliders.Length; i++)
            {
                for (int j = i + 1; j < colliders.Length; j++)
                {
                    Collider a = colliders[i], b = colliders[j];
                    Rigidbody bodyA = a.attachedRigidbody, bodyB = b.attachedRigidbody;
                    if ((bodyA == null && bodyB == null) || (bodyA != null && bodyA == bodyB)) continue;
                    if (a.Overlaps(b)) touching.Add((a, b));
                }
            }
            // Any overlapping pair with at least one Rigidbody gets trigger messages here even
            // when neither collider sets isTrigger, unlike Unity, which needs a trigger collider
            // for OnTrigger messages. Pairs that stop touching get no OnTriggerExit, although
            // Unity sends one.
            foreach ((Collider a, Collider b) in touching)
            {
                if (!contacts.Contains((a, b)))
                {
                    SendTrigger(a, b, "OnTriggerEnter");
                }
                SendTrigger(a, b, "OnTriggerStay");
            }
            contacts = touching;
            foreach (Rigidbody body in Find<Rigidbody>().ToArray())
            {
                if (!body.isKinematic) body.transform.position += body.velocity * deltaTime;
            }
        }

        private static void SendTrigger(Collider a, Collider b, string message)
        {
            foreach ((Collider self, Collider other) in new[] { (a, b), (b, a) })
            {
                if (self == null || other == null || !self.gameObject.activeInHierarchy) continue;
                foreach (MonoBehaviour script in self.gameObject.components.OfType<MonoBehaviour>().ToArray()) Send(script, message, other);
            }
        }

        #endregion

        #region Instantiate and Destroy

        internal static T Instantiate<T>(T original, Transform parent, bool worldPositionStays, Vector3? position, Quaternion? rotation) where T : Object
        {
            GameObject source = original as GameObject ?? (original as Component)?.gameObject;
            Dictionary<object, object> map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            GameObject clone = CloneTree(source, map);
            foreach (KeyValuePair<object, object> pair in map.ToArray())
            {
                if (pair.Key is Component) CopyFields(pair.Key, pair.Value, map);
            }
            clone.name = source.name + "(Clone)";
            clone.transform.Link(parent);
            if (position.HasValue)
            {
                clone.transform.position = position.Value;
                clone.transform.rotation = rotation.Value;
            }
            else if (worldPositionStays)
            {
                clone.transform.position = source.transform.position;
                clone.transform.rotation = source.transform.rotation;
            }
            Wake(clone);
            return (T)map[original];
        }

        private static GameObject CloneTree(GameObject source, Dictionary<object, object> map)
        {
            GameObject go = GameObject.Raw(source.name, source.activeSelf);
            go.tag = source.tag;
            map[source] = go;
            if (source.transform is RectTransform) go.Attach(new RectTransform());
            map[source.transform] = go.transform;
            foreach (Component c in source.components)
            {
                if (!(c is Transform)) map[c] = go.Attach((Component)Create(c.GetType()));
            }
            foreach (Transform child in source.transform) CloneTree(child.gameObject, map).transform.Link(go.transform);
            return go;
        }

        /// <summary>Unity's serialized fields: public or [SerializeField], of a type Unity serializes.</summary>
        private static void CopyFields(object from, object to, Dictionary<object, object> map)
        {
            for (Type t = from.GetType(); t != null && t != typeof(object); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if ((f.IsPublic || f.IsDefined(typeof(SerializeField))) && !f.IsInitOnly && !f.IsNotSerialized && Serialized(f.FieldType))
                    {
                        f.SetValue(to, CopyValue(f.GetValue(from), map));
                    }
                }
            }
        }

        /// <summary>
        /// Fields typed object count as serialized and are copied here, unlike Unity, which does
        /// not serialize System.Object fields.
        /// </summary>
        private static bool Serialized(Type t) =>
            t.IsPrimitive || t.IsEnum || t == typeof(string) || t == typeof(object) || typeof(Object).IsAssignableFrom(t)
            || (t.IsArray && Serialized(t.GetElementType()))
            || (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>) && Serialized(t.GetGenericArguments()[0]))
            || ((t.Attributes & TypeAttributes.Serializable) != 0 && !typeof(Delegate).IsAssignableFrom(t) && t.Namespace?.StartsWith("System") != true);

        // References into the copied hierarchy point at their copies; outside objects are shared.
        private static object CopyValue(object value, Dictionary<object, object> map)
        {
            switch (value)
            {
                case null:
                    return null;
                case Object o:
                    return map.TryGetValue(o, out object copy) ? copy : o;
                case string _:
                    return value;
                case Array array:
                    Array newArray = Array.CreateInstance(array.GetType().GetElementType(), array.Length);
                    for (int i = 0; i < array.Length; i++) newArray.SetValue(CopyValue(array.GetValue(i), map), i);
                    return newArray;
                case IList list:
                    IList newList = (IList)Activator.CreateInstance(list.GetType());
                    foreach (object item in list) newList.Add(CopyValue(item, map));
                    return newList;
            }
            if (value.GetType().IsValueType) return value;
            object result = Create(value.GetType());
            CopyFields(value, result, map);
            return result;
        }

        internal static void DestroyLater(Object obj, float seconds)
        {
            if (!(obj is null)) destroys.Add((obj, Time.time + seconds));
        }

        /// <summary>Scripts that woke get OnDestroy, children first.</summary>
        internal static void DestroyNow(Object obj, bool message = true)
        {
            if (obj == null) return;
            if (obj is GameObject go)
            {
                foreach (Transform child in go.transform) DestroyNow(child.gameObject, message);
                foreach (MonoBehaviour b in go.components.OfType<MonoBehaviour>().Where(b => message && b.wakeOrder > 0).ToArray()) Send(b, "OnDestroy");
                go.transform.Link(null);
                objects.Remove(go);
                foreach (Component c in go.components) c.destroyed = true;
            }
            else if (obj is Component component)
            {
                if (message && component is MonoBehaviour b && b.wakeOrder > 0) Send(b, "OnDestroy");
                component.gameObject.components.Remove(component);
            }
            obj.destroyed = true;
            StopInactiveCoroutines();
        }

        #endregion
    }
}
