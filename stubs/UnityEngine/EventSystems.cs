// Stand-in for the game engine's event system and UI: not the real engine.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.EventSystems
{
    public interface IEventSystemHandler { }

    public class BaseEventData { }

    public static class ExecuteEvents
    {
        public delegate void EventFunction<T1>(T1 handler, BaseEventData eventData);

        static List<T> Handlers<T>(GameObject target) =>
            target == null ? new List<T>() : target.components.OfType<T>().Where(c => c is not Behaviour b || b.isActiveAndEnabled).ToList();

        /// <summary>Calls each active and enabled component of type T on the object.</summary>
        public static bool Execute<T>(GameObject target, BaseEventData eventData, EventFunction<T> functor) where T : IEventSystemHandler
        {
            List<T> handlers = Handlers<T>(target);
            // An exception from a handler stops the loop and reaches the caller, unlike the
            // engine, which logs it and goes on to the next handler.
            foreach (T handler in handlers) functor(handler, eventData);
            return handlers.Count > 0;
        }

        public static bool CanHandleEvent<T>(GameObject go) where T : IEventSystemHandler => Handlers<T>(go).Count > 0;
    }

    public class EventSystem : MonoBehaviour
    {
        public static EventSystem current { get; private set; }
        public GameObject currentSelectedGameObject { get; private set; }

        /// <summary>
        /// The EventSystem enabled last becomes current and stays current after it is disabled or
        /// destroyed, whereas the engine keeps the first one that is still enabled.
        /// </summary>
        void OnEnable() => current = this;

        public void SetSelectedGameObject(GameObject selected) => currentSelectedGameObject = selected;
    }

    /// <summary>Clicks the selected button on the frame its submit button goes down.</summary>
    public class StandaloneInputModule : MonoBehaviour
    {
        public string submitButton { get; set; } = "Submit";
        public string cancelButton { get; set; } = "Cancel";

        void Update()
        {
            GameObject selected = EventSystem.current?.currentSelectedGameObject;
            UI.Button button = selected == null ? null : selected.GetComponent<UI.Button>();
            // Only submit is read here: cancelButton and the navigation axes do nothing, unlike
            // the engine's module, which also sends cancel and moves the selection.
            if (Input.GetButtonDown(submitButton) && button != null && button.isActiveAndEnabled && button.interactable) button.onClick.Invoke();
        }
    }
}

namespace UnityEngine.UI
{
    public class Text : Behaviour
    {
        public string text { get; set; } = "";
        public Color color { get; set; } = Color.white;
    }

    public class Button : Behaviour
    {
        public bool interactable { get; set; } = true;
        public Events.UnityEvent onClick { get; set; } = new Events.UnityEvent();
    }

    public class Slider : Behaviour
    {
        float current;
        public Events.UnityEvent<float> onValueChanged { get; } = new Events.UnityEvent<float>();

        /// <summary>Kept between 0 and 1; a new value calls the listeners.</summary>
        public float value
        {
            get => current;
            set
            {
                value = Mathf.Clamp01(value);
                if (value == current) return;
                current = value;
                onValueChanged.Invoke(value);
            }
        }
    }
}

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public class UnityEvent
    {
        readonly List<UnityAction> listeners = new List<UnityAction>();
        public void AddListener(UnityAction call) => listeners.Add(call);
        public void Invoke() { foreach (UnityAction call in listeners.ToArray()) call(); }
    }

    public delegate void UnityAction<T0>(T0 arg0);

    public class UnityEvent<T0>
    {
        readonly List<UnityAction<T0>> listeners = new List<UnityAction<T0>>();
        public void AddListener(UnityAction<T0> call) => listeners.Add(call);
        public void Invoke(T0 arg0) { foreach (UnityAction<T0> call in listeners.ToArray()) call(arg0); }
    }
}

namespace UnityEngine.SceneManagement
{
    /// <summary>The host builds its one scene itself; this holds the engine's scene namespace for the game's using directives.</summary>
    public static class SceneManager { }
}

namespace UnityEngine.Assertions
{
    /// <summary>Holds the engine's assertion namespace for the game's using directives.</summary>
    public static class Assert { }
}
