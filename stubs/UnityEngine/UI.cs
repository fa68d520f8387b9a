// Stand-in for the Unity engine's uGUI (UnityEngine.UI: UIBehaviour, Graphic, MaskableGraphic, Text, Image, Selectable, Button;
// UnityEngine.Events: UnityEvent, UnityAction): nothing is drawn or raycast; the components keep what the game sets
// and reads back (text, sprite, colour, interactable), and Button.onClick calls its listeners when invoked.
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public class UnityEvent
    {
        readonly List<UnityAction> listeners = new List<UnityAction>();
        public void AddListener(UnityAction call) { if (call != null) listeners.Add(call); }
        public void RemoveListener(UnityAction call) { listeners.Remove(call); }
        public void RemoveAllListeners() { listeners.Clear(); }
        public int listenerCount { get { return listeners.Count; } }
        public void Invoke() { foreach (var l in listeners.ToArray()) l(); }
    }
}

namespace UnityEngine.UI
{
    using UnityEngine.Events;

    public class UIBehaviour : MonoBehaviour { }

    public class Graphic : UIBehaviour
    {
        public virtual Color color { get; set; } = new Color(1, 1, 1, 1);
        public bool raycastTarget { get; set; } = true;
        /// <summary>
        /// Null until assigned here; Unity's Graphic.material falls back to the default UI material
        /// when none is set.
        /// </summary>
        public Material material { get; set; }
        public RectTransform rectTransform { get { return transform as RectTransform; } }
        public virtual void SetAllDirty() { }
        public virtual void SetVerticesDirty() { }
        public virtual void SetLayoutDirty() { }
    }

    public class MaskableGraphic : Graphic
    {
        public bool maskable { get; set; } = true;
    }

    public class Text : MaskableGraphic
    {
        public string text { get; set; } = "";
        public Font font { get; set; }
        public int fontSize { get; set; } = 14;
        public TextAnchor alignment { get; set; } = TextAnchor.UpperLeft;
        public bool resizeTextForBestFit { get; set; }
        public bool supportRichText { get; set; } = true;
        public float lineSpacing { get; set; } = 1f;
    }

    public class Image : MaskableGraphic
    {
        public enum Type { Simple, Sliced, Tiled, Filled }
        public Sprite sprite { get; set; }
        public Sprite overrideSprite { get { return overrideValue ?? sprite; } set { overrideValue = value; } }
        Sprite overrideValue;
        public Type type { get; set; }
        public float fillAmount { get { return fill; } set { fill = Mathf.Clamp01(value); } }
        float fill = 1f;
        public bool preserveAspect { get; set; }
        public void SetNativeSize()
        {
            var rt = rectTransform;
            if (rt != null && sprite != null) rt.sizeDelta = new Vector2(sprite.rect.width, sprite.rect.height);
        }
    }

    public class Selectable : UIBehaviour
    {
        public bool interactable { get; set; } = true;
        /// <summary>
        /// Only interactable and enabled count here; Unity also makes the result false under a
        /// parent CanvasGroup whose interactable is off.
        /// </summary>
        public bool IsInteractable() { return interactable && enabled; }
    }

    public class Button : Selectable
    {
        public class ButtonClickedEvent : UnityEvent { }
        ButtonClickedEvent clicked = new ButtonClickedEvent();
        public ButtonClickedEvent onClick { get { return clicked ?? (clicked = new ButtonClickedEvent()); } set { clicked = value; } }
        // What a tap on an interactable, active button does.
        public void Press() { if (IsInteractable() && gameObject != null && gameObject.activeInHierarchy) onClick.Invoke(); }
    }
}
