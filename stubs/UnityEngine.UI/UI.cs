// Stand-in for Unity's UI (UnityEngine.UI), its EventSystem (UnityEngine.EventSystems) and Canvas:
// components keep what the scripts set (texts, sprites, colours, values) and draw nothing; a click
// on a GameObject runs its click handlers as the EventSystem does. Plain C# for this project.
using System;
using System.Linq;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine
{
    public class Canvas : Behaviour { }
}

namespace UnityEngine.EventSystems
{
    public interface IEventSystemHandler { }
    public interface IPointerClickHandler : IEventSystemHandler { void OnPointerClick(PointerEventData e); }
    public interface IPointerDownHandler : IEventSystemHandler { void OnPointerDown(PointerEventData e); }
    public interface IPointerUpHandler : IEventSystemHandler { void OnPointerUp(PointerEventData e); }

    public class UIBehaviour : MonoBehaviour
    {
        public virtual bool IsActive() { return isActiveAndEnabled; }
    }

    public class BaseEventData { }
    public class PointerEventData : BaseEventData { }

    public static class ExecuteEvents
    {
        public delegate void EventFunction<T>(T handler, BaseEventData eventData);
        public static EventFunction<IPointerClickHandler> pointerClickHandler = (h, e) => h.OnPointerClick((PointerEventData)e);
        public static EventFunction<IPointerDownHandler> pointerDownHandler = (h, e) => h.OnPointerDown((PointerEventData)e);
        public static EventFunction<IPointerUpHandler> pointerUpHandler = (h, e) => h.OnPointerUp((PointerEventData)e);
        public static bool Execute<T>(GameObject target, BaseEventData data, EventFunction<T> f) where T : IEventSystemHandler
        {
            if (target == null || !target.activeInHierarchy) return false;
            var hs = target.GetComponents<Component>().OfType<T>().Where(h => !(h is Behaviour b) || b.enabled).ToList();
            foreach (var h in hs)
            {
                try { f(h, data); } catch (Exception ex) { Debug.LogException(ex); }
            }
            return hs.Count > 0;
        }
        public static GameObject ExecuteHierarchy<T>(GameObject root, BaseEventData data, EventFunction<T> f) where T : IEventSystemHandler
        {
            for (Transform t = root != null ? root.transform : null; t != null; t = t.parent)
                if (Execute(t.gameObject, data, f)) return t.gameObject;
            return null;
        }
    }

    public class EventSystem : UIBehaviour
    {
        static EventSystem s_Current;
        public static EventSystem current
        {
            get { if (s_Current == null) s_Current = FindObjectOfType<EventSystem>(); return s_Current; }
            set { s_Current = value; }
        }

        /// <summary>A tap on the GameObject: pointer down, up and click, as the EventSystem sends them.</summary>
        public static bool Click(GameObject go)
        {
            if (go == null || !go.activeInHierarchy) return false;
            var e = new PointerEventData();
            ExecuteEvents.ExecuteHierarchy(go, e, ExecuteEvents.pointerDownHandler);
            ExecuteEvents.ExecuteHierarchy(go, e, ExecuteEvents.pointerUpHandler);
            return ExecuteEvents.ExecuteHierarchy(go, e, ExecuteEvents.pointerClickHandler) != null;
        }
    }
    public class BaseInputModule : UIBehaviour { }
    public class StandaloneInputModule : BaseInputModule { }
}

namespace UnityEngine.UI
{
    public class Graphic : UIBehaviour
    {
        public virtual Color color { get; set; } = Color.white;
        public virtual Material material { get; set; }
        public RectTransform rectTransform { get { return transform as RectTransform; } }
    }
    public class MaskableGraphic : Graphic { }

    public class Text : MaskableGraphic
    {
        public virtual string text { get; set; } = "";
    }

    public class Image : MaskableGraphic
    {
        public Sprite sprite { get; set; }
        public Sprite overrideSprite { get { return m_Override ?? sprite; } set { m_Override = value; } }
        Sprite m_Override;
    }

    public class Selectable : UIBehaviour, IPointerDownHandler, IPointerUpHandler
    {
        Graphic m_TargetGraphic;
        public Graphic targetGraphic { get { return m_TargetGraphic != null ? m_TargetGraphic : GetComponent<Graphic>(); } set { m_TargetGraphic = value; } }
        public Image image { get { return targetGraphic as Image; } set { targetGraphic = value; } }
        /// <summary>
        /// Unity's Selectable also has its own interactable flag that IsInteractable checks, and it
        /// stops at a CanvasGroup with ignoreParentGroups set. This stub has neither, so only the
        /// CanvasGroups above decide.
        /// </summary>
        public virtual bool IsInteractable()
        {
            foreach (var g in GetComponentsInParent<CanvasGroup>()) if (!g.interactable) return false;
            return true;
        }
        /// <summary>
        /// Unity's Selectable selects the object on press and plays its colour or sprite transition
        /// on press and release, but these bodies do nothing.
        /// </summary>
        public virtual void OnPointerDown(PointerEventData e) { }
        public virtual void OnPointerUp(PointerEventData e) { }
    }

    public class Button : Selectable, IPointerClickHandler
    {
        [Serializable] public class ButtonClickedEvent : UnityEvent { }
        public ButtonClickedEvent onClick { get; set; } = new ButtonClickedEvent();
        public virtual void OnPointerClick(PointerEventData e) { if (IsActive() && IsInteractable()) onClick.Invoke(); }
    }

    public class ToggleGroup : UIBehaviour
    {
        internal readonly System.Collections.Generic.List<Toggle> m_Toggles = new System.Collections.Generic.List<Toggle>();
    }

    public class Toggle : Selectable, IPointerClickHandler
    {
        ToggleGroup m_Group; bool m_IsOn;
        public ToggleGroup group
        {
            get { return m_Group; }
            set { m_Group?.m_Toggles.Remove(this); m_Group = value; value?.m_Toggles.Add(this); }
        }
        // Turning one toggle of a group on turns the others off; a tap does not turn a grouped toggle off.
        public bool isOn
        {
            get { return m_IsOn; }
            // Unity's Toggle sends onValueChanged when isOn changes, but this stub has no such
            // event. The group's other toggles are also switched off without any call.
            set { m_IsOn = value; if (value && m_Group != null) foreach (var t in m_Group.m_Toggles) if (t != this) t.m_IsOn = false; }
        }
        public virtual void OnPointerClick(PointerEventData e) { if (IsActive() && IsInteractable()) isOn = m_Group != null || !isOn; }
    }

    public class Slider : Selectable
    {
        float m_Value;
        /// <summary>
        /// The value is always clamped to 0..1 here. Unity's Slider clamps to its minValue and
        /// maxValue, which are 0 and 1 only by default, and it also sends onValueChanged.
        /// </summary>
        public float value { get { return m_Value; } set { m_Value = Mathf.Clamp01(value); } }
    }

    public class InputField : Selectable, IPointerClickHandler
    {
        string m_Text = "";
        public string text { get { return m_Text; } set { m_Text = value ?? ""; } }
        public virtual void OnPointerClick(PointerEventData e) { } // the tap stops at the field
    }
    public class CanvasScaler : UIBehaviour { }
    public class GraphicRaycaster : UIBehaviour { }
}
