// Stand-in for the Unity engine: the player loop that the host drives (frames, messages, coroutines,
// Instantiate and Destroy, trigger contacts and scene loading).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class Engine
    {
        sealed class Routine
        {
            public MonoBehaviour owner;
            public IEnumerator body;
            public int frame;
            public double until;
        }

        internal static readonly List<GameObject> objects = new List<GameObject>();
        static readonly List<GameObject> doomed = new List<GameObject>();
        static readonly List<Routine> routines = new List<Routine>();
        static HashSet<(Collider2D, Collider2D)> contacts = new HashSet<(Collider2D, Collider2D)>();
        static readonly Dictionary<(Type, string), MethodInfo> messages = new Dictionary<(Type, string), MethodInfo>();
        static bool loading;
        static int frameCount;
        static double now;

        // The objects of the loaded scene, inactive ones included (not the prefab assets).
        public static IEnumerable<GameObject> Scene => objects.Where(o => o.InScene).ToList();

        // A prefab: an asset outside the scene, whose components never run.
        public static GameObject Asset(string name) => new GameObject(name) { inScene = false };

        public static void Reset()
        {
            Unload();
            frameCount = 0;
            now = 0;
            Time.time = Time.deltaTime = 0;
            Input.touches = new Touch[0];
            SceneManager.pending = null;
        }

        // Runs one frame of the given length.
        public static void RunFrame(float deltaTime)
        {
            EndFrame(); // loads a scene asked for before the first frame
            frameCount++;
            now += deltaTime;
            Time.time = (float)now;
            Time.deltaTime = deltaTime;
            var scripts = objects.SelectMany(o => o.components.OfType<MonoBehaviour>()).ToList();
            foreach (var script in scripts)
                if (Runs(script) && !script.started)
                {
                    script.started = true;
                    Send(script, "Start");
                }
            foreach (var script in scripts)
                if (Runs(script) && script.started) Send(script, "Update");
            // FixedUpdate runs once a frame here, after Update; Unity calls it at its fixed time
            // step, before Update, as many times as that step fits into the frame, possibly none.
            foreach (var script in scripts)
                if (Runs(script) && script.started) Send(script, "FixedUpdate");
            foreach (var routine in routines.ToList())
                if (!routine.owner.gameObject.activeInHierarchy) routines.Remove(routine);
                else if (routine.frame < frameCount && now >= routine.until - 1e-6) Step(routine);
            // Trigger messages come after the coroutines here, at the end of the frame, while
            // Unity sends them during its physics step, before Update.
            Contacts();
            EndFrame();
        }

        static void Unload()
        {
            foreach (var obj in objects) obj.destroyed = true;
            objects.Clear();
            doomed.Clear();
            routines.Clear();
            contacts.Clear();
        }

        static bool Runs(MonoBehaviour script) => script.awoken && script.enabled && script.gameObject.activeInHierarchy;

        internal static void Send(Component target, string message, params object[] args)
        {
            var key = (target.GetType(), message);
            if (!messages.TryGetValue(key, out var method))
                messages[key] = method = key.Item1.GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            try
            {
                method?.Invoke(target, BindingFlags.DoNotWrapExceptions, null, args, null);
            }
            catch (Exception e)
            {
                Console.Error.WriteLine(e);
            }
        }

        // Awake for every component of an active object in the tree that has not had it yet.
        internal static void Wake(GameObject root)
        {
            if (loading || !root.activeInHierarchy) return;
            foreach (var script in root.components.OfType<MonoBehaviour>().ToList())
                if (!script.awoken)
                {
                    script.awoken = true;
                    // The only messages sent are Awake, Start, Update, FixedUpdate and the two
                    // trigger messages; OnEnable, OnDisable and OnDestroy, which Unity calls, are
                    // never sent.
                    Send(script, "Awake");
                }
            foreach (var child in root.transform.children.ToList()) Wake(child.gameObject);
        }

        // A component with its field initialisers, or, without a parameterless constructor, bare.
        internal static Component Make(Type type)
        {
            if (type.GetConstructor(Type.EmptyTypes) != null) return (Component)Activator.CreateInstance(type);
            var component = (Component)RuntimeHelpers.GetUninitializedObject(type);
            component.NewId();
            if (component is Behaviour behaviour) behaviour.enabled = true;
            return component;
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator body)
        {
            Step(new Routine { owner = owner, body = body });
            return new Coroutine();
        }

        static void Step(Routine routine)
        {
            routines.Remove(routine);
            if (!routine.body.MoveNext()) return;
            routine.frame = frameCount;
            routine.until = routine.body.Current is WaitForSeconds wait ? now + wait.seconds : 0;
            routines.Add(routine);
        }

        internal static GameObject Copy(GameObject original, Vector3 position)
        {
            var map = new Dictionary<Object, Object>();
            loading = true;
            var copy = Clone(original, null, map, position - original.transform.position);
            copy.name = original.name + "(Clone)";
            // Only public fields are copied, and a non-array value such as a List is shared with
            // the original; Unity also copies private fields marked SerializeField and gives the
            // copy its own serialized lists.
            foreach (var pair in map)
                if (pair.Key is Component from && from is not Transform)
                    for (var type = from.GetType(); type != typeof(Component); type = type.BaseType)
                        foreach (var field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.DeclaredOnly))
                            if (!field.IsDefined(typeof(NonSerializedAttribute), false)) field.SetValue(pair.Value, Remap(field.GetValue(from), map));
            loading = false;
            Wake(copy);
            return copy;
        }

        static GameObject Clone(GameObject original, Transform parent, Dictionary<Object, Object> map, Vector3 offset)
        {
            var copy = new GameObject(original.name) { tag = original.tag, layer = original.layer, activeSelf = original.activeSelf };
            copy.transform.parent = parent;
            copy.transform.position = original.transform.position + offset;
            copy.transform.localScale = original.transform.localScale;
            copy.transform.eulerAngles = original.transform.eulerAngles;
            map[original] = copy;
            map[original.transform] = copy.transform;
            foreach (var component in original.components.Where(c => c is not Transform))
            {
                var made = Make(component.GetType());
                made.gameObject = copy;
                copy.components.Add(made);
                map[component] = made;
            }
            foreach (var child in original.transform.children) Clone(child.gameObject, copy.transform, map, offset);
            return copy;
        }

        // References inside the copied tree lead to the copies; arrays are copied.
        static object Remap(object value, Dictionary<Object, Object> map)
        {
            if (value is Object obj) return map.TryGetValue(obj, out var copy) ? copy : obj;
            if (value is not Array array) return value;
            var result = (Array)array.Clone();
            for (int i = 0; i < array.Length; i++) result.SetValue(Remap(array.GetValue(i), map), i);
            return result;
        }

        // Marked at once, so that the tree makes no more contacts; it is removed at the end of the frame.
        internal static void Destroy(GameObject obj)
        {
            obj.doomed = true;
            doomed.Add(obj);
        }

        static void Remove(GameObject obj)
        {
            foreach (var child in obj.transform.children.ToList()) Remove(child.gameObject);
            obj.destroyed = true;
            obj.transform.parent = null;
            objects.Remove(obj);
        }

        static void EndFrame()
        {
            foreach (var obj in doomed) Remove(obj);
            doomed.Clear();
            if (SceneManager.pending is not int index) return;
            SceneManager.pending = null;
            Unload();
            loading = true;
            SceneManager.buildScene(index);
            SceneManager.loadedScene = index;
            loading = false;
            foreach (var obj in objects.ToList()) Wake(obj);
        }

        internal static List<Collider2D> Colliders() =>
            objects.Where(o => o.activeInHierarchy && !o.Doomed).SelectMany(o => o.components.OfType<Collider2D>()).Where(c => c.enabled).ToList();

        // Trigger enter and exit between pairs of colliders of which at least one has a Rigidbody2D.
        static void Contacts()
        {
            var colliders = Colliders();
            var touching = new HashSet<(Collider2D, Collider2D)>();
            // Every overlapping pair counts as a trigger, since there is no isTrigger flag; in
            // Unity, two colliders that are not triggers collide instead.
            for (int i = 0; i < colliders.Count; i++)
                for (int j = i + 1; j < colliders.Count; j++)
                {
                    Collider2D a = colliders[i], b = colliders[j];
                    if (a.gameObject != b.gameObject && (a.GetComponent<Rigidbody2D>() != null || b.GetComponent<Rigidbody2D>() != null) && Overlap(a, b))
                        touching.Add((a, b));
                }
            foreach (var pair in touching.Where(p => !contacts.Contains(p)).ToList()) Trigger(pair, "OnTriggerEnter2D");
            foreach (var pair in contacts.Where(p => !touching.Contains(p)).ToList())
                if (colliders.Contains(pair.Item1) && colliders.Contains(pair.Item2)) Trigger(pair, "OnTriggerExit2D");
            contacts = touching;
        }

        static void Trigger((Collider2D a, Collider2D b) pair, string message)
        {
            foreach (var script in pair.a.gameObject.components.OfType<MonoBehaviour>().ToList()) Send(script, message, pair.b);
            foreach (var script in pair.b.gameObject.components.OfType<MonoBehaviour>().ToList()) Send(script, message, pair.a);
        }

        static bool Overlap(Collider2D a, Collider2D b)
        {
            if (a is CircleCollider2D first && b is CircleCollider2D second)
                return (first.Centre - second.Centre).magnitude < first.WorldRadius + second.WorldRadius;
            var circle = a as CircleCollider2D ?? b as CircleCollider2D;
            var edge = a as EdgeCollider2D ?? b as EdgeCollider2D;
            return circle != null && edge != null && edge.Distance(circle.Centre) < circle.WorldRadius;
        }
    }
}
