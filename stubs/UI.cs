// Stand-in for the Unity engine: UI controls, events, pointer handlers and TextMesh Pro's text.
namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public class UnityEvent
    {
        private UnityAction listeners;

        public void AddListener(UnityAction call) => listeners += call;
        public void Invoke() => listeners?.Invoke();
    }
}

namespace UnityEngine.EventSystems
{
    public class PointerEventData { }

    public interface IPointerEnterHandler
    {
        void OnPointerEnter(PointerEventData eventData);
    }

    public interface IPointerExitHandler
    {
        void OnPointerExit(PointerEventData eventData);
    }
}

namespace UnityEngine.UI
{
    using UnityEngine.Events;
    using UnityEngine.EventSystems;

    public class Button : Behaviour
    {
        public bool interactable = true;
        public UnityEvent onClick = new UnityEvent();

        // A CanvasGroup on it or above it that is not interactable locks it too
        public bool IsInteractable()
        {
            for (Transform t = transform; t is not null; t = t.parent)
            {
                CanvasGroup group = t.GetComponent<CanvasGroup>();
                if (group is not null && !group.interactable)
                    return false;
            }
            return interactable;
        }

        public void OnPointerClick(PointerEventData eventData)
        {
            // Only interactability is checked here; Unity also ignores a click on a button that is
            // disabled or on an inactive object.
            if (IsInteractable())
                onClick.Invoke();
        }
    }

    public class Slider : Behaviour
    {
        public float value;
    }

    public class Dropdown : Behaviour
    {
        public int value;
    }

    public class Toggle : Behaviour
    {
        public bool isOn;
    }
}

namespace TMPro
{
    public class TMP_Text : UnityEngine.Behaviour
    {
        public string text = "";
    }
}
