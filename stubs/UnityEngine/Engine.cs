// A stand-in for the Unity engine: the frame loop, coroutines, destroys and scene loads, and the
// few calls with which the host (example/) plays the engine's part.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine.Experimental.Input;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    /// <summary>What the host calls: run one frame, hold or release a key, connect pads.</summary>
    public static class EngineHost
    {
        public static void Frame() { Engine.Frame(); }

        public static void SetKey(KeyCode key, bool held)
        {
            if (held && Input.held.Add(key)) Input.downFrame[key] = Engine.frame + 1;
            if (!held) Input.held.Remove(key);
        }

        /// <summary>Leaves exactly count pads connected, new ones, named "Gamepad1" on.</summary>
        public static Gamepad[] ConnectGamepads(int count)
        {
            var pads = new Gamepad[count];
            for (int i = 0; i < count; i++) pads[i] = new Gamepad { name = "Gamepad" + (i + 1) };
            Gamepad.connected = pads;
            return pads;
        }
    }

    internal static class Engine
    {
        internal const float frameLength = 1f / 60;
        internal static int frame, created;
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Component> components = new List<Component>();
        internal static readonly List<Component> pendingStart = new List<Component>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static readonly List<(Object obj, float time)> destroys = new List<(Object, float)>();
        internal static string sceneToLoad;
        /// <summary>
        /// Seeded with a fixed 1, so Random.Range gives the same sequence on every run, unlike
        /// Unity, which seeds differently each start.
        /// </summary>
        static readonly System.Random random = new System.Random(1);

        internal static int RandomRange(int min, int max) { return random.Next(min, max); }

        internal static void Frame()
        {
            frame++;
            Time.time = (float)(frame * (1.0 / 60));
            pendingStart.Sort((a, b) => a.serial.CompareTo(b.serial));
            foreach (Component c in pendingStart.ToArray())
            {
                if (c.destroyed) pendingStart.Remove(c);
                else if (c.gameObject.activeInHierarchy && ((Behaviour)c).enabled)
                {
                    pendingStart.Remove(c);
                    c.started = true;
                    Call(c, "Start");
                }
            }
            Component[] all = components.ToArray();
            foreach (Component c in all)
            {
                // Bodies only move by velocity times 1/60 before Update. There is no gravity,
                // collision or FixedUpdate, unlike Unity's physics.
                if (c is Rigidbody2D body && !c.destroyed && c.gameObject.activeInHierarchy)
                {
                    c.transform.position += (Vector3)(body.velocity * frameLength);
                }
            }
            foreach (Component c in all) if (Runs(c)) Call(c, "Update");
            foreach (Coroutine co in coroutines.ToArray())
            {
                if (co.running && co.frame < frame && Time.time >= co.resumeTime) Step(co);
            }
            foreach (Component c in all) if (Runs(c)) Call(c, "LateUpdate");
            foreach (var d in destroys.ToArray())
            {
                if (d.time <= Time.time)
                {
                    destroys.Remove(d);
                    DestroyNow(d.obj);
                }
            }
            coroutines.RemoveAll(co => !co.running);
            objects.RemoveAll(o => o.destroyed);
            components.RemoveAll(c => c.destroyed);
            if (sceneToLoad != null) LoadScene();
        }

        static bool Runs(Component c)
        {
            return c.started && !c.destroyed && ((Behaviour)c).enabled && c.gameObject.activeInHierarchy;
        }

        internal static void Awake(Component c)
        {
            if (c.awoken || !(c is MonoBehaviour)) return;
            c.awoken = true;
            pendingStart.Add(c);
            Call(c, "Awake");
        }

        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

        static void Call(Component c, string method)
        {
            if (c.destroyed) return;
            Type type = c.GetType();
            if (!methods.TryGetValue((type, method), out MethodInfo info))
            {
                info = type.GetMethod(method, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public, null, Type.EmptyTypes, null);
                methods[(type, method)] = info;
            }
            if (info == null) return;
            try
            {
                // The return value is dropped, so a Start written as an IEnumerator never runs its
                // body here, while Unity would run it as a coroutine.
                info.Invoke(c, null);
            }
            catch (TargetInvocationException e)
            {
                Console.Error.WriteLine(e.InnerException);
            }
        }

        /// <summary>Runs a coroutine to its next yield and notes when it is due again.</summary>
        internal static void Step(Coroutine co)
        {
            co.running = false;
            try
            {
                if (!co.routine.MoveNext()) return;
            }
            catch (Exception e)
            {
                Console.Error.WriteLine(e);
                return;
            }
            co.frame = frame;
            // Only WaitForSeconds delays. Any other yielded value, a nested coroutine included,
            // resumes on the next frame, whereas Unity waits for a yielded coroutine to finish.
            co.resumeTime = co.routine.Current is WaitForSeconds wait ? Time.time + wait.seconds : 0;
            co.running = co.owner.gameObject.activeInHierarchy;
        }

        /// <summary>Stops the coroutines whose object is destroyed or no longer active.</summary>
        internal static void StopCoroutines()
        {
            foreach (Coroutine co in coroutines)
            {
                if (co.owner.destroyed || !co.owner.gameObject.activeInHierarchy) co.running = false;
            }
        }

        internal static void DestroyNow(Object obj)
        {
            if (obj.destroyed) return;
            if (obj is GameObject go)
            {
                foreach (Transform child in go.transform.children.ToArray()) DestroyNow(child.gameObject);
                go.transform.SetParent(null);
                foreach (Component c in go.components) c.destroyed = true;
            }
            else if (obj is Component component)
            {
                component.gameObject.components.Remove(component);
            }
            obj.destroyed = true;
            StopCoroutines();
        }

        static void LoadScene()
        {
            string name = sceneToLoad;
            sceneToLoad = null;
            foreach (GameObject go in objects.ToArray()) DestroyNow(go);
            objects.Clear();
            components.Clear();
            pendingStart.Clear();
            coroutines.Clear();
            destroys.Clear();
            SceneManager.activeScene = new Scene(name);
            SceneManager.RaiseSceneLoaded();
        }

        /// <summary>Gives the copy the source's field values, pointing inside the copied hierarchy.</summary>
        internal static void CopyFields(Component source, Component target, Dictionary<Object, Object> map)
        {
            for (Type type = source.GetType(); type != typeof(Component); type = type.BaseType)
            {
                foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    // Every field that is not readonly is copied, private ones included, whereas
                    // Unity's Instantiate copies only serialized fields.
                    if (!field.IsInitOnly) field.SetValue(target, Remap(field.GetValue(source), map));
                }
            }
        }

        static object Remap(object value, Dictionary<Object, Object> map)
        {
            if (value is Object o) return map.TryGetValue(o, out Object copy) ? copy : o;
            if (value is Array array && array.Rank == 1 && !array.GetType().GetElementType().IsValueType)
            {
                var arrayCopy = (Array)array.Clone();
                for (int i = 0; i < arrayCopy.Length; i++) arrayCopy.SetValue(Remap(array.GetValue(i), map), i);
                return arrayCopy;
            }
            if (value is Array values) return values.Clone();
            if (value is IList list && value.GetType().IsGenericType)
            {
                var listCopy = (IList)Activator.CreateInstance(value.GetType());
                foreach (object item in list) listCopy.Add(Remap(item, map));
                return listCopy;
            }
            return value;
        }
    }
}
