// Stand-in for the game engine's UI (UnityEngine.UI, UnityEngine.Events,
// UnityEngine.EventSystems): text, images, buttons, toggles, their events, and the event system's
// raycast over UI rectangles in screen pixels.
using System;
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public delegate void UnityAction<T0>(T0 arg0);

    public abstract class UnityEventBase
    {
    }

    public class UnityEvent : UnityEventBase
    {
        private List<UnityAction> listeners = new List<UnityAction>();

        public void AddListener(UnityAction call)
        {
            listeners.Add(call);
        }

        public void Invoke()
        {
            foreach (UnityAction call in listeners.ToArray())
            {
                call();
            }
        }
    }

    public class UnityEvent<T0> : UnityEventBase
    {
        private List<UnityAction<T0>> listeners = new List<UnityAction<T0>>();

        public void AddListener(UnityAction<T0> call)
        {
            listeners.Add(call);
        }

        public void Invoke(T0 arg0)
        {
            foreach (UnityAction<T0> call in listeners.ToArray())
            {
                call(arg0);
            }
        }
    }
}

namespace UnityEngine.UI
{
    public class Graphic : MonoBehaviour
    {
        public Color color = new Color(1, 1, 1, 1);
    }

    public class Text : Graphic
    {
        public string text = string.Empty;
    }

    public class Image : Graphic
    {
        public Sprite sprite;
    }

    public class Selectable : MonoBehaviour
    {
        public bool interactable = true;
    }

    public class Button : Selectable
    {
        public class ButtonClickedEvent : UnityEvent
        {
        }

        public ButtonClickedEvent onClick = new ButtonClickedEvent();
    }

    public class Toggle : Selectable
    {
        public class ToggleEvent : UnityEvent<bool>
        {
        }

        public ToggleEvent onValueChanged = new ToggleEvent();
        private bool _isOn;

        /// <summary>
        /// Setting another value calls onValueChanged with it.
        /// </summary>
        public bool isOn
        {
            get { return _isOn; }
            set
            {
                if (_isOn != value)
                {
                    _isOn = value;
                    onValueChanged.Invoke(value);
                }
            }
        }
    }
}

namespace UnityEngine.EventSystems
{
    public class EventSystem : MonoBehaviour
    {
        /// <summary>
        /// The enabled event system of the scene, else null.
        /// </summary>
        public static EventSystem current
        {
            get
            {
                foreach (EventSystem system in Object.FindObjectsOfType<EventSystem>())
                {
                    if (system.enabled)
                    {
                        return system;
                    }
                }
                return null;
            }
        }

        /// <summary>
        /// The active images and texts whose rectangle holds the point, topmost (drawn last) first.
        /// </summary>
        public void RaycastAll(PointerEventData eventData, List<RaycastResult> raycastResults)
        {
            // Unlike Unity's RaycastAll, which clears the list and asks the scene's raycasters,
            // this stub only appends, and it counts every enabled Graphic with a RectTransform,
            // ignoring raycastTarget, canvases, rotation and pivot: the rectangle is sizeDelta
            // times lossyScale, centred on position.
            foreach (UI.Graphic graphic in Object.FindObjectsOfType<UI.Graphic>())
            {
                RectTransform rect = graphic.transform as RectTransform;
                if (rect == null || !graphic.enabled)
                {
                    continue;
                }
                Vector3 p = rect.position;
                Vector3 s = rect.lossyScale;
                if (Math.Abs(eventData.position.x - p.x) < rect.sizeDelta.x * s.x / 2 && Math.Abs(eventData.position.y - p.y) < rect.sizeDelta.y * s.y / 2)
                {
                    raycastResults.Insert(0, new RaycastResult { gameObject = graphic.gameObject });
                }
            }
        }
    }

    public class BaseEventData
    {
        /// <summary>
        /// The event system is dropped here, while Unity's BaseEventData keeps it.
        /// </summary>
        public BaseEventData(EventSystem eventSystem)
        {
        }
    }

    public class PointerEventData : BaseEventData
    {
        public Vector2 position;

        public PointerEventData(EventSystem eventSystem) : base(eventSystem)
        {
        }
    }

    public struct RaycastResult
    {
        public GameObject gameObject;
    }
}
