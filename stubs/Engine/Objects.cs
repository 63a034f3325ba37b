// Stand-in of the game engine (UnityEngine): objects, components and the transform, with only the
// members that the game's scripts and the example host call. Not the engine: no rendering, no physics.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Object
    {
        public string name;
        internal bool destroyed;

        /// <summary>
        /// As in the engine, a destroyed object compares equal to null, so a static instance left from
        /// an unloaded scene is looked up again.
        /// </summary>
        public static bool operator ==(Object a, Object b)
        {
            bool aNull = ReferenceEquals(a, null) || a.destroyed;
            bool bNull = ReferenceEquals(b, null) || b.destroyed;
            return aNull || bNull ? aNull && bNull : ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b)
        {
            return !(a == b);
        }

        public static void Destroy(Object obj)
        {
            if (obj is GameObject gameObject)
            {
                foreach (GameObject each in gameObject.Subtree())
                {
                    each.components.ForEach(Engine.DestroyComponent);
                    Engine.StopRoutines(each);
                    each.destroyed = true;
                    Engine.Objects.Remove(each);
                }
            }
            else if (obj is Component component && !component.destroyed)
            {
                Engine.DestroyComponent(component);
                component.gameObject.components.Remove(component);
            }
        }

        public static T FindObjectOfType<T>() where T : Object
        {
            return (T)FindObjectOfType(typeof(T));
        }

        /// <summary>The first component of the type on an active object, or null.</summary>
        public static Object FindObjectOfType(Type type)
        {
            return Engine.ActiveComponents().FirstOrDefault(type.IsInstanceOfType);
        }
    }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        bool active = true;
        public string tag = "Untagged";
        public Transform transform { get; }

        public GameObject(string name)
        {
            this.name = name;
            transform = new Transform { gameObject = this };
            components.Add(transform);
            Engine.Objects.Add(this);
        }

        public bool activeSelf => active;

        /// <summary>An object under an inactive parent counts as inactive.</summary>
        public bool activeInHierarchy => active && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        /// <summary>
        /// Objects that become active get Awake (the first time); objects that go inactive get OnDisable
        /// and lose their coroutines.
        /// </summary>
        public void SetActive(bool value)
        {
            List<GameObject> subtree = Subtree();
            List<GameObject> before = subtree.Where(o => o.activeInHierarchy).ToList();
            active = value;
            foreach (GameObject each in subtree)
            {
                bool now = each.activeInHierarchy;
                if (now && !before.Contains(each))
                {
                    each.Behaviours().ToList().ForEach(Engine.Awake);
                }
                else if (!now && before.Contains(each))
                {
                    Engine.StopRoutines(each);
                    foreach (MonoBehaviour behaviour in each.Behaviours().Where(b => b.awoken))
                    {
                        Engine.Send(behaviour, "OnDisable");
                    }
                }
            }
        }

        public T AddComponent<T>() where T : Component
        {
            T component = (T)Activator.CreateInstance(typeof(T), true);
            component.gameObject = this;
            components.Add(component);
            return component;
        }

        public T GetComponent<T>()
        {
            return components.OfType<T>().FirstOrDefault();
        }

        public T[] GetComponents<T>()
        {
            return components.OfType<T>().ToArray();
        }

        /// <summary>Calls the named method, private ones too, on every component of this object.</summary>
        public void SendMessage(string methodName, object value)
        {
            foreach (MonoBehaviour behaviour in Behaviours().ToList())
            {
                Engine.Send(behaviour, methodName, value);
            }
        }

        /// <summary>The active objects with the tag.</summary>
        public static GameObject[] FindGameObjectsWithTag(string tag)
        {
            return Engine.Objects.Where(o => o.tag == tag && o.activeInHierarchy).ToArray();
        }

        internal IEnumerable<MonoBehaviour> Behaviours()
        {
            return components.OfType<MonoBehaviour>();
        }

        internal List<GameObject> Subtree()
        {
            return Engine.Objects.Where(o => o.IsUnder(this)).ToList();
        }

        bool IsUnder(GameObject ancestor)
        {
            return ReferenceEquals(this, ancestor) || (transform.parent != null && transform.parent.gameObject.IsUnder(ancestor));
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        internal bool awoken, started;

        public string tag
        {
            get { return gameObject.tag; }
            set { gameObject.tag = value; }
        }

        public T GetComponent<T>()
        {
            return gameObject.GetComponent<T>();
        }
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        /// <summary>Starts the coroutine method of that name; StopCoroutine with the name ends it.</summary>
        public void StartCoroutine(string methodName)
        {
            Engine.StartRoutine(this, methodName, (IEnumerator)Engine.Send(this, methodName));
        }

        public void StartCoroutine(IEnumerator routine)
        {
            Engine.StartRoutine(this, null, routine);
        }

        public void StopCoroutine(string methodName)
        {
            Engine.StopRoutines(gameObject, this, methodName);
        }

        /// <summary>Calls the method of that name after so many seconds of scaled time.</summary>
        public void Invoke(string methodName, float time)
        {
            Engine.Invokes.Add(new Engine.Call { owner = this, name = methodName, at = Engine.scaledTime + time });
        }

        /// <summary>As Invoke, then again every repeatRate seconds until CancelInvoke ends it.</summary>
        public void InvokeRepeating(string methodName, float time, float repeatRate)
        {
            Engine.Invokes.Add(new Engine.Call { owner = this, name = methodName, at = Engine.scaledTime + time, repeat = repeatRate });
        }

        public void CancelInvoke(string methodName)
        {
            Engine.Invokes.RemoveAll(c => c.owner == this && c.name == methodName);
        }
    }

    /// <summary>
    /// Position and rotation are in world space; the parent only decides whether an object is active.
    /// </summary>
    public class Transform : Component
    {
        public Transform parent;
        public Vector3 position;
        public Quaternion rotation = Quaternion.identity;

        public Vector3 forward => rotation * new Vector3(0, 0, 1);

        public void Rotate(Vector3 eulers)
        {
            rotation = rotation * Quaternion.Euler(eulers);
        }

        public void LookAt(Transform target)
        {
            LookAt(target.position);
        }

        public void LookAt(Vector3 worldPosition)
        {
            rotation = Quaternion.LookRotation(worldPosition - position);
        }
    }
}
