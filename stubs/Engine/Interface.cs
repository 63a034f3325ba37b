// Stand-in of the game engine's user interface (UnityEngine.UI, UnityEngine.EventSystems): controls
// that keep their values, and a UI ray cast over the screen rectangles the host gives them.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class CanvasGroup : Behaviour
    {
        public bool interactable = true;
    }
}

namespace UnityEngine.UI
{
    public class Text : MonoBehaviour
    {
        public string text = "";
        public Color color = Color.white;
    }

    public class Selectable : MonoBehaviour
    {
        public bool interactable = true;

        /// <summary>Where the control stands on the screen, in pixels.</summary>
        public Rect screenRect;
    }

    public class Button : Selectable
    {
    }

    public class Slider : Selectable
    {
        public float value;
    }
}

namespace UnityEngine.EventSystems
{
    public class EventSystem : MonoBehaviour
    {
        public static EventSystem current { get; private set; }

        void Awake()
        {
            current = this;
        }

        /// <summary>The active controls whose screen rectangle holds the point.</summary>
        public void RaycastAll(PointerEventData eventData, List<RaycastResult> raycastResults)
        {
            foreach (UI.Selectable control in Engine.ActiveComponents().OfType<UI.Selectable>())
            {
                if (control.screenRect.Contains(eventData.position))
                {
                    raycastResults.Add(new RaycastResult { gameObject = control.gameObject });
                }
            }
        }
    }

    public class PointerEventData
    {
        public Vector2 position;

        public PointerEventData(EventSystem eventSystem)
        {
        }
    }

    public struct RaycastResult
    {
        public GameObject gameObject;
    }
}

namespace UnityEngine.SceneManagement
{
    // The scripts import this namespace and use nothing from it.
    static class Namespace
    {
    }
}
