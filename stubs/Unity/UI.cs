// Stand-in for the Unity engine's UI parts: UnityEngine.UI's Image, the EventSystem and UnityAction.
namespace UnityEngine.UI
{
    public class Image : Behaviour
    {
        public Sprite sprite;
        public float fillAmount = 1;
    }
}

namespace UnityEngine.EventSystems
{
    public class EventSystem
    {
        public static EventSystem current = new EventSystem();

        /// <summary>The host's touches are steering drags on the track, never on a button: buttons are tapped by name.</summary>
        public bool IsPointerOverGameObject(int pointerId) => false;
    }
}

namespace UnityEngine.Events
{
    public delegate void UnityAction();
}
