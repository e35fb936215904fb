// Stand-in for the game engine's player loop: not the real engine. It holds the scene, runs one
// frame at a time, and reads the host's commands (input, animation events, listings).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;

namespace UnityEngine
{
    public static class Host
    {
        internal static readonly List<GameObject> roots = new List<GameObject>();
        internal static readonly List<(Object obj, float time)> destroyQueue = new List<(Object, float)>();
        static readonly Dictionary<(Type, string, int), MethodInfo> methods = new Dictionary<(Type, string, int), MethodInfo>();

        /// <summary>Exceptions thrown by the game's messages, printed and kept as the engine logs them.</summary>
        public static readonly List<Exception> exceptions = new List<Exception>();
        /// <summary>Extra lines for the show command.</summary>
        public static readonly List<Func<string>> reports = new List<Func<string>>();

        /// <summary>An asset: an object the scene does not run, which Instantiate copies into it.</summary>
        public static GameObject Prefab(string name) => new GameObject(name) { isAsset = true };

        /// <summary>Holds an axis or button (a key as "key F1", a mouse button as "mouse 1") at a value; 0 lets go.</summary>
        public static void Hold(string name, float value) => Input.Set(name, value);

        /// <summary>Empties the scene and resets time and input.</summary>
        public static void Clear()
        {
            foreach (GameObject go in roots.ToArray()) Remove(go);
            roots.Clear();
            destroyQueue.Clear();
            exceptions.Clear();
            Input.Clear();
            Physics.Clear();
            Time.timeScale = 1f;
            Time.time = 0f;
            Application.targetFrameRate = -1;
        }

        internal static IEnumerable<GameObject> Scene() => roots.ToArray().Where(r => r.inScene).SelectMany(r => r.transform.Walk());

        internal static List<T> Active<T>() => Scene().Where(go => go.activeInHierarchy).SelectMany(go => go.components.OfType<T>()).ToList();

        /// <summary>Advances one frame of the given length.</summary>
        public static void Frame(float step)
        {
            Time.frameCount++;
            Time.unscaledDeltaTime = step;
            Time.deltaTime = step * Time.timeScale;
            Time.time += Time.deltaTime;
            Input.BeginFrame();
            // Physics.Step is called here once a frame with the frame's scaled time, whereas the
            // engine runs its physics in fixed steps, none or several a frame.
            if (Time.timeScale > 0) Physics.Step(Time.deltaTime);
            foreach (MonoBehaviour b in Active<MonoBehaviour>())
                if (!b.started && b.isActiveAndEnabled) { b.started = true; Invoke(b, "Start"); }
            Send("Update");
            AI.NavMeshAgent.Step(Time.deltaTime);
            foreach (MonoBehaviour b in Active<MonoBehaviour>())
                foreach (Coroutine c in b.coroutines.ToArray())
                {
                    if (b.destroyed || !b.gameObject.activeInHierarchy) break;
                    try { c.Step(); } catch (Exception e) { Log(e); c.done = true; }
                    if (c.done) b.coroutines.Remove(c);
                }
            foreach (Animator a in Active<Animator>()) a.Step(Time.deltaTime);
            Send("LateUpdate");
            foreach (var entry in destroyQueue.ToArray())
                if (entry.time <= Time.time) { destroyQueue.Remove(entry); Remove(entry.obj); }
        }

        static void Send(string message)
        {
            foreach (MonoBehaviour b in Active<MonoBehaviour>())
                if (b.started && b.isActiveAndEnabled) Invoke(b, message);
        }

        static void Remove(Object obj)
        {
            if (obj.destroyed) return;
            if (obj is GameObject go)
            {
                if (go.activeInHierarchy) Deactivate(go);
                // OnDestroy is never sent here, unlike the engine, which calls it on each awoken
                // MonoBehaviour of a destroyed object.
                foreach (GameObject g in go.transform.Walk().ToArray()) { g.destroyed = true; g.components.ForEach(c => c.destroyed = true); }
                if (go.transform.parent != null) go.transform.SetParent(null, false);
                roots.Remove(go);
            }
            else if (obj is Component c)
            {
                if (c is MonoBehaviour b && b.isActiveAndEnabled) { Invoke(b, "OnDisable"); b.StopAllCoroutines(); }
                // A destroyed component gets OnDisable but no OnDestroy, unlike in the engine.
                c.destroyed = true;
                c.gameObject.components.Remove(c);
            }
            else obj.destroyed = true;
        }

        static IEnumerable<GameObject> Subtree(GameObject go)
        {
            if (!go.activeSelf) yield break;
            yield return go;
            foreach (Transform child in go.transform)
                foreach (GameObject g in Subtree(child.gameObject)) yield return g;
        }

        /// <summary>Awake and OnEnable for what has just become active.</summary>
        internal static void Activate(GameObject go)
        {
            if (!go.activeInHierarchy) return;
            foreach (GameObject g in Subtree(go).ToArray())
                foreach (Component c in g.components.ToArray()) Wake(c);
        }

        internal static void Wake(Component c)
        {
            if (c is not MonoBehaviour b || !b.gameObject.activeInHierarchy) return;
            if (!b.awoken) { b.awoken = true; Invoke(b, "Awake"); }
            if (b.enabled) Invoke(b, "OnEnable");
        }

        /// <summary>OnDisable for what is about to become inactive; its coroutines stop.</summary>
        internal static void Deactivate(GameObject go)
        {
            foreach (GameObject g in Subtree(go).ToArray())
                foreach (MonoBehaviour b in g.components.OfType<MonoBehaviour>().ToArray())
                {
                    if (b.awoken && b.enabled) Invoke(b, "OnDisable");
                    b.StopAllCoroutines();
                }
        }

        /// <summary>Calls a message on its most derived declaration, public or private.</summary>
        internal static bool Invoke(object target, string name, object[] args = null)
        {
            int count = args?.Length ?? 0;
            var key = (target.GetType(), name, count);
            if (!methods.TryGetValue(key, out MethodInfo method))
            {
                for (Type t = target.GetType(); t != null && method == null; t = t.BaseType)
                    method = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                        .FirstOrDefault(m => m.Name == name && m.GetParameters().Length == count);
                methods[key] = method;
            }
            if (method == null) return false;
            try
            {
                if (args != null && args[0] is IConvertible && method.GetParameters()[0].ParameterType.IsPrimitive)
                    args = new[] { Convert.ChangeType(args[0], method.GetParameters()[0].ParameterType, CultureInfo.InvariantCulture) };
                method.Invoke(target, args);
            }
            catch (TargetInvocationException e) { Log(e.InnerException); }
            return true;
        }

        static void Log(Exception e)
        {
            exceptions.Add(e);
            Console.Error.WriteLine(e);
        }

        #region Commands

        /// <summary>Reads commands, one a line, and runs frames as the engine would, paced to the target frame rate.</summary>
        public static void Run(TextReader input, TextWriter output)
        {
            var clock = System.Diagnostics.Stopwatch.StartNew();
            double last = 0;
            void Play(double seconds)
            {
                double end = clock.Elapsed.TotalSeconds + seconds;
                do
                {
                    if (Application.targetFrameRate > 0)
                        while (clock.Elapsed.TotalSeconds - last < 1.0 / Application.targetFrameRate) System.Threading.Thread.Sleep(1);
                    double now = clock.Elapsed.TotalSeconds;
                    Frame((float)Math.Min(now - last, 0.1));
                    last = now;
                } while (clock.Elapsed.TotalSeconds < end);
            }
            Play(0.1);
            string line;
            while ((line = input.ReadLine()) != null)
            {
                string[] w = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
                if (w.Length == 0) continue;
                try
                {
                    switch (w[0])
                    {
                        case "hold": Hold(w[1], float.Parse(w[2], CultureInfo.InvariantCulture)); break;
                        case "press": Hold(w[1], 1); Play(0); Hold(w[1], 0); break;
                        case "key": Hold("key " + Enum.Parse<KeyCode>(w[1]), 1); Play(0); Hold("key " + w[1], 0); break;
                        case "mouse": Hold("mouse " + int.Parse(w[1]), w[2] == "1" ? 1 : 0); break;
                        case "click":
                            var button = Required(w[1]).GetComponent<UI.Button>();
                            if (button == null || !button.isActiveAndEnabled || !button.interactable) output.WriteLine($"{w[1]} is not a button that can be clicked now");
                            else button.onClick.Invoke();
                            break;
                        case "slide":
                            var slider = Required(w[1]).GetComponent<UI.Slider>();
                            if (slider == null || !slider.isActiveAndEnabled) output.WriteLine($"{w[1]} is not a slider that can be moved now");
                            else slider.value = float.Parse(w[2], CultureInfo.InvariantCulture);
                            break;
                        case "send":
                            if (!Required(w[1]).Deliver(w[2], w.Length > 3 ? int.Parse(w[3]) : null)) output.WriteLine($"no component of {w[1]} answers {w[2]}");
                            break;
                        case "wait": Play(double.Parse(w[1], CultureInfo.InvariantCulture)); break;
                        case "show": output.Write(Show()); break;
                        case "inspect": output.Write(Inspect(Required(w[1]))); break;
                        case "quit": return;
                        default: output.WriteLine($"unknown command: {w[0]} (hold, press, key, mouse, click, slide, send, wait, show, inspect, quit)"); break;
                    }
                }
                catch (Exception e) when (e is IndexOutOfRangeException || e is FormatException || e is ArgumentException || e is KeyNotFoundException)
                {
                    output.WriteLine($"cannot read '{line}': {e.Message}");
                }
            }
        }

        static GameObject Required(string path) => GameObject.Find(path) ?? throw new KeyNotFoundException($"nothing at {path}");

        static string Path(GameObject go) => go.transform.parent == null ? go.name : Path(go.transform.parent.gameObject) + "/" + go.name;

        public static string Show()
        {
            var s = new StringBuilder();
            foreach (UI.Text t in Active<UI.Text>().Where(t => t.enabled)) s.AppendLine($"text {Path(t.gameObject)}: {t.text}");
            foreach (UI.Button b in Active<UI.Button>()) s.AppendLine($"button {Path(b.gameObject)}{(b.interactable ? "" : " (not yet)")}");
            foreach (UI.Slider slider in Active<UI.Slider>()) s.AppendLine($"slider {Path(slider.gameObject)}: {slider.value:0.##}");
            var selected = EventSystems.EventSystem.current?.currentSelectedGameObject;
            s.AppendLine($"selected: {(selected == null ? "none" : Path(selected))}");
            s.AppendLine($"time scale: {Time.timeScale}, target frame rate: {Application.targetFrameRate}, time: {Time.time:F2}");
            foreach (var report in reports) s.AppendLine(report());
            return s.ToString();
        }

        public static string Inspect(GameObject go)
        {
            var s = new StringBuilder($"{Path(go)} at {go.transform.position}, {(go.activeInHierarchy ? "active" : "inactive")}, layer {go.layer}\n");
            foreach (Transform child in go.transform) s.AppendLine($"  child {child.name}");
            foreach (Component c in go.components.Where(c => c is not Transform))
            {
                s.AppendLine($"  {c.GetType().Name}{(c is Behaviour b && !b.enabled ? " (disabled)" : "")}");
                foreach (FieldInfo f in c.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public))
                {
                    object v = f.GetValue(c);
                    string text = v is System.Collections.IList list && v is not string ? $"[{string.Join(", ", list.Cast<object>())}]" : $"{v}";
                    s.AppendLine($"    {f.Name} = {text}");
                }
            }
            return s.ToString();
        }

        #endregion
    }
}
