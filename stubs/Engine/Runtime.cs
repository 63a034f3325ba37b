// Stand-in of the game engine (UnityEngine): time, input, camera, ray casts, bodies, sound, stored
// preferences, the application and the log. Not the engine: nothing moves by itself, nothing is drawn
// or heard; what would be is logged.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public static class Time
    {
        /// <summary>The last frame's time times timeScale: 0 while the game is paused.</summary>
        public static float deltaTime { get; internal set; }
        public static float fixedDeltaTime { get; set; } = 0.02f;
        public static float timeScale { get; set; } = 1;
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;

        /// <summary>Waits scaled time, so a coroutine stands still while timeScale is 0.</summary>
        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    public enum KeyCode
    {
        Escape = 27
    }

    public enum TouchPhase
    {
        Began,
        Moved,
        Ended,
        Canceled
    }

    public struct Touch
    {
        public Vector2 position;
        public TouchPhase phase;
    }

    /// <summary>What the host set for this frame: a key down, one touch, the pointer.</summary>
    public static class Input
    {
        internal static KeyCode? keyDown;
        public static bool multiTouchEnabled { get; set; } = true;
        public static Touch[] touches { get; internal set; } = new Touch[0];
        public static int touchCount => touches.Length;
        public static Vector3 mousePosition { get; internal set; }

        public static bool GetKeyDown(KeyCode key)
        {
            return keyDown == key;
        }

        public static Touch GetTouch(int index)
        {
            return touches[index];
        }

        internal static void Clear()
        {
            keyDown = null;
            touches = new Touch[0];
        }
    }

    /// <summary>
    /// Orthographic or perspective projection from its transform; the screen is pixelWidth by
    /// pixelHeight with (0, 0) at the bottom left.
    /// </summary>
    public class Camera : Behaviour
    {
        public bool orthographic;
        public float orthographicSize = 5;
        public float fieldOfView = 60;
        public int pixelWidth = 1000, pixelHeight = 1000;

        /// <summary>The active camera tagged "MainCamera".</summary>
        public static Camera main => Object.FindObjectOfType<Camera>() is Camera camera && camera.tag == "MainCamera" ? camera : null;

        float Scale(float depth)
        {
            return orthographic ? orthographicSize : depth * (float)Math.Tan(fieldOfView * Mathf.Deg2Rad / 2);
        }

        public Vector3 ScreenToWorldPoint(Vector3 point)
        {
            float scale = Scale(point.z) / (pixelHeight / 2f);
            Vector3 local = new Vector3((point.x - pixelWidth / 2f) * scale, (point.y - pixelHeight / 2f) * scale, point.z);
            return transform.position + transform.rotation * local;
        }

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 local = Quaternion.Inverse(transform.rotation) * (position - transform.position);
            float scale = (pixelHeight / 2f) / Scale(local.z);
            return new Vector3(pixelWidth / 2f + local.x * scale, pixelHeight / 2f + local.y * scale, local.z);
        }

        public Ray ScreenPointToRay(Vector3 point)
        {
            Vector3 near = ScreenToWorldPoint(new Vector3(point.x, point.y, orthographic ? 0 : 1));
            return new Ray(orthographic ? near : transform.position, orthographic ? transform.forward : near - transform.position);
        }
    }

    public struct Ray
    {
        public Vector3 origin, direction;

        public Ray(Vector3 origin, Vector3 direction)
        {
            this.origin = origin;
            this.direction = direction.normalized;
        }
    }

    public struct RaycastHit
    {
        public Collider collider;
        public Transform transform => collider.transform;
    }

    public static class Physics
    {
        /// <summary>The nearest active, enabled collider whose box the ray crosses.</summary>
        public static bool Raycast(Ray ray, out RaycastHit hitInfo)
        {
            hitInfo = new RaycastHit();
            float nearest = float.MaxValue;
            foreach (Collider collider in Engine.ActiveComponents().OfType<Collider>())
            {
                float? distance = collider.enabled ? collider.Cross(ray) : null;
                if (distance < nearest)
                {
                    nearest = distance.Value;
                    hitInfo.collider = collider;
                }
            }
            return hitInfo.collider != null;
        }
    }

    public class Collider : Behaviour
    {
        /// <summary>The box around the position that ray casts hit; the host gives it, zero for none.</summary>
        public Vector3 size;

        internal float? Cross(Ray ray)
        {
            float near = 0, far = float.MaxValue;
            float[] origin = { ray.origin.x, ray.origin.y, ray.origin.z }, direction = { ray.direction.x, ray.direction.y, ray.direction.z };
            float[] centre = { transform.position.x, transform.position.y, transform.position.z }, half = { size.x / 2, size.y / 2, size.z / 2 };
            for (int i = 0; i < 3; i++)
            {
                if (half[i] <= 0)
                {
                    return null;
                }
                float low = centre[i] - half[i], high = centre[i] + half[i];
                if (Math.Abs(direction[i]) < 1e-9f)
                {
                    if (origin[i] < low || origin[i] > high)
                    {
                        return null;
                    }
                    continue;
                }
                float t1 = (low - origin[i]) / direction[i], t2 = (high - origin[i]) / direction[i];
                near = Math.Max(near, Math.Min(t1, t2));
                far = Math.Min(far, Math.Max(t1, t2));
            }
            return near <= far ? near : null;
        }
    }

    public class MeshCollider : Collider
    {
    }

    public enum ForceMode
    {
        Acceleration
    }

    /// <summary>Keeps velocity and the gravity flag; nothing moves it.</summary>
    public class Rigidbody : Component
    {
        public Vector3 velocity;
        public bool useGravity = true;

        /// <summary>An acceleration over one physics step.</summary>
        public void AddForce(Vector3 force, ForceMode mode)
        {
            velocity = velocity + force * Time.fixedDeltaTime;
        }
    }

    public class AudioClip : Object
    {
    }

    /// <summary>Keeps clip, volume and whether it plays, and logs what it plays.</summary>
    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1;
        public bool isPlaying;

        public void Play()
        {
            isPlaying = true;
            Debug.Log("sound: " + gameObject.name + " plays " + clip?.name);
        }

        public void PlayOneShot(AudioClip clip)
        {
            Debug.Log("sound: " + gameObject.name + " plays once " + clip?.name);
        }
    }

    public class Animation : Behaviour
    {
    }

    /// <summary>In memory, for this run of the game.</summary>
    public static class PlayerPrefs
    {
        internal static readonly Dictionary<string, string> values = new Dictionary<string, string>();

        public static bool HasKey(string key)
        {
            return values.ContainsKey(key);
        }

        public static string GetString(string key)
        {
            return values.TryGetValue(key, out string value) ? value : "";
        }

        public static void SetString(string key, string value)
        {
            values[key] = value;
        }
    }

    public enum RuntimePlatform
    {
        OSXPlayer = 1,
        IPhonePlayer = 8,
        LinuxPlayer = 13
    }

    public static class Application
    {
        public static RuntimePlatform platform => RuntimePlatform.LinuxPlayer;

        /// <summary>The host ends its loop after this frame.</summary>
        public static void Quit()
        {
            Debug.Log("application: quit");
            Engine.QuitRequested = true;
        }

        public static void OpenURL(string url)
        {
            Debug.Log("application: open " + url);
        }
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Console.WriteLine(message);
        }
    }
}
