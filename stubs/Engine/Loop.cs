// Stand-in of the game engine (UnityEngine): the frame loop, messages by name, coroutines and Invoke,
// stepped by the example host one frame at a time. Not the engine.
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// What the host calls: Step runs one frame of FrameTime seconds; the input setters hold for the
    /// next frame only.
    /// </summary>
    public static class Engine
    {
        public const float FrameTime = 0.02f;

        /// <summary>Set by Application.Quit; the host ends its loop after the frame.</summary>
        public static bool QuitRequested { get; internal set; }

        internal static readonly List<GameObject> Objects = new List<GameObject>();
        internal static readonly List<Call> Invokes = new List<Call>();
        internal static readonly ConcurrentQueue<Action> MainThread = new ConcurrentQueue<Action>();
        static readonly List<Routine> routines = new List<Routine>();
        internal static double scaledTime;
        static int frame;

        internal class Call
        {
            public MonoBehaviour owner;
            public string name;
            public double at;
            public double repeat;
        }

        class Routine
        {
            public MonoBehaviour owner;
            public string name;
            public IEnumerator body;
            public bool stopped;
            public double wakeAt;
            public int wakeFrame;
        }

        /// <summary>Unloads the scene and clears time, input and the stored preferences.</summary>
        public static void Reset()
        {
            foreach (GameObject root in Objects.Where(o => o.transform.parent == null).ToList())
            {
                Object.Destroy(root);
            }
            Invokes.Clear();
            routines.Clear();
            MainThread.Clear();
            PlayerPrefs.values.Clear();
            Time.timeScale = 1;
            Time.deltaTime = 0;
            scaledTime = 0;
            frame = 0;
            QuitRequested = false;
            Input.Clear();
            Input.mousePosition = Vector3.zero;
        }

        public static void PressKey(KeyCode key)
        {
            Input.keyDown = key;
        }

        /// <summary>One finger for the next frame; the pointer follows it, as on a phone.</summary>
        public static void Touch(TouchPhase phase, Vector2 position)
        {
            Input.touches = new[] { new Touch { phase = phase, position = position } };
            Input.mousePosition = position;
        }

        public static void MovePointer(Vector2 position)
        {
            Input.mousePosition = position;
        }

        /// <summary>
        /// One frame: queued actions, Awake and Start for what became active, Update, then the Invokes
        /// and coroutines that are due.
        /// </summary>
        public static void Step()
        {
            frame++;
            Time.deltaTime = FrameTime * Time.timeScale;
            scaledTime += Time.deltaTime;
            while (MainThread.TryDequeue(out Action action))
            {
                Run(action);
            }
            Active().Where(b => !b.awoken).ToList().ForEach(Awake);
            List<MonoBehaviour> starting;
            while ((starting = Active().Where(b => !b.started).ToList()).Count > 0)
            {
                foreach (MonoBehaviour behaviour in starting)
                {
                    behaviour.started = true;
                    Send(behaviour, "Start");
                }
            }
            foreach (MonoBehaviour behaviour in Active().ToList())
            {
                if (behaviour.enabled && behaviour.gameObject.activeInHierarchy)
                {
                    Send(behaviour, "Update");
                }
            }
            foreach (Call call in Invokes.Where(c => c.at <= scaledTime + 1e-6).ToList())
            {
                if (Invokes.Remove(call))
                {
                    // A repeat is queued before the call, so a CancelInvoke in the call ends it too.
                    if (call.repeat > 0)
                    {
                        call.at += call.repeat;
                        Invokes.Add(call);
                    }
                    Send(call.owner, call.name);
                }
            }
            foreach (Routine routine in routines.ToList())
            {
                if (!routine.stopped && frame >= routine.wakeFrame && scaledTime + 1e-6 >= routine.wakeAt)
                {
                    Advance(routine);
                }
            }
            Input.Clear();
        }

        static IEnumerable<MonoBehaviour> Active()
        {
            return ActiveComponents().OfType<MonoBehaviour>().Where(b => b.enabled);
        }

        /// <summary>The components of the active objects, in the order the objects were made.</summary>
        internal static IEnumerable<Component> ActiveComponents()
        {
            return Objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components);
        }

        internal static void Awake(MonoBehaviour behaviour)
        {
            if (!behaviour.awoken)
            {
                behaviour.awoken = true;
                Send(behaviour, "Awake");
            }
        }

        internal static void DestroyComponent(Component component)
        {
            if (component is MonoBehaviour behaviour && behaviour.awoken)
            {
                Send(behaviour, "OnDestroy");
            }
            component.destroyed = true;
            Invokes.RemoveAll(c => ReferenceEquals(c.owner, component));
        }

        /// <summary>
        /// Calls a method by name, private ones too, as the engine sends its messages; an exception is
        /// logged and the loop goes on.
        /// </summary>
        internal static object Send(MonoBehaviour target, string name, params object[] args)
        {
            for (Type type = target.GetType(); type != null; type = type.BaseType)
            {
                MethodInfo method = type.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(m => m.Name == name && m.GetParameters().Length == args.Length);
                if (method != null)
                {
                    object result = null;
                    Run(() => result = method.Invoke(target, args));
                    return result;
                }
            }
            return null;
        }

        static void Run(Action action)
        {
            try
            {
                action();
            }
            catch (Exception e)
            {
                Exception inner = e is TargetInvocationException ? e.InnerException : e;
                Debug.Log(inner.GetType().Name + ": " + inner.Message + "\n" + inner.StackTrace);
            }
        }

        /// <summary>Runs the coroutine to its first yield at once; an inactive object starts none.</summary>
        internal static void StartRoutine(MonoBehaviour owner, string name, IEnumerator body)
        {
            if (!owner.gameObject.activeInHierarchy)
            {
                Debug.Log("Coroutine couldn't be started because the game object '" + owner.gameObject.name + "' is inactive!");
                return;
            }
            if (body != null)
            {
                Routine routine = new Routine { owner = owner, name = name, body = body };
                routines.Add(routine);
                Advance(routine);
            }
        }

        static void Advance(Routine routine)
        {
            bool more = false;
            Run(() => more = routine.body.MoveNext());
            if (!more || routine.stopped)
            {
                routines.Remove(routine);
                return;
            }
            routine.wakeFrame = frame + 1;
            routine.wakeAt = routine.body.Current is WaitForSeconds wait ? scaledTime + wait.seconds : 0;
        }

        /// <summary>Ends the coroutines of an object, or only those of one behaviour started under a name.</summary>
        internal static void StopRoutines(GameObject gameObject, MonoBehaviour owner = null, string name = null)
        {
            foreach (Routine routine in routines.Where(r => ReferenceEquals(r.owner.gameObject, gameObject) && (owner == null || (ReferenceEquals(r.owner, owner) && r.name == name))).ToList())
            {
                routine.stopped = true;
                routines.Remove(routine);
            }
        }
    }
}
