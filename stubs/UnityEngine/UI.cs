// Stand-in for UnityEngine.UI: graphics hold their values and draw nothing; selectables, input
// fields, sliders and dropdowns keep their state and invoke their listeners as the engine does.
using UnityEngine.Events;
using UnityEngine.EventSystems;
namespace UnityEngine.UI
{
    public abstract class Graphic : UIBehaviour
    {
        public virtual Color color { get; set; } = Color.white;
        public virtual Material material { get; set; }
        /// <summary>
        /// Does nothing here, while Unity fades the graphic's rendered color toward targetColor
        /// over the duration.
        /// </summary>
        public virtual void CrossFadeColor(Color targetColor, float duration, bool ignoreTimeScale, bool useAlpha) { }
    }
    public abstract class MaskableGraphic : Graphic { }

    public class Text : MaskableGraphic { public virtual string text { get; set; } = ""; }

    public class Image : MaskableGraphic
    {
        float fill = 1;
        public Sprite sprite { get; set; }
        public float fillAmount { get => fill; set => fill = Mathf.Clamp01(value); }
    }
    public class RawImage : MaskableGraphic { public Texture texture { get; set; } }

    public struct ColorBlock
    {
        public Color normalColor, highlightedColor, pressedColor, disabledColor;
        public float colorMultiplier, fadeDuration;
        public static ColorBlock defaultColorBlock => new ColorBlock
        {
            normalColor = Color.white, highlightedColor = new Color(0.96f, 0.96f, 0.96f), pressedColor = new Color(0.78f, 0.78f, 0.78f),
            disabledColor = new Color(0.78f, 0.78f, 0.78f, 0.5f), colorMultiplier = 1, fadeDuration = 0.1f
        };
    }

    public class Selectable : UIBehaviour
    {
        public enum Transition { None, ColorTint, SpriteSwap, Animation }
        protected enum SelectionState { Normal, Highlighted, Pressed, Disabled }
        bool inter = true;
        public Graphic targetGraphic { get; set; }
        public Transition transition { get; set; } = Transition.ColorTint;
        public ColorBlock colors { get; set; } = ColorBlock.defaultColorBlock;
        public bool interactable
        {
            get => inter;
            set { if (inter == value) return; inter = value; DoStateTransition(value ? SelectionState.Normal : SelectionState.Disabled, false); }
        }
        public virtual bool IsInteractable() => inter;
        /// <summary>
        /// Does nothing here, while Unity applies the tint from colors, the sprite swap or the
        /// animation trigger that transition selects.
        /// </summary>
        protected virtual void DoStateTransition(SelectionState state, bool instant) { }
    }

    public class Button : Selectable, IPointerClickHandler
    {
        [System.Serializable] public class ButtonClickedEvent : UnityEvent { }
        public ButtonClickedEvent onClick { get; set; } = new ButtonClickedEvent();
        /// <summary>
        /// Any pointer button clicks here, while Unity's Button ignores clicks that are not made
        /// with the left button.
        /// </summary>
        public virtual void OnPointerClick(PointerEventData eventData) { if (IsActive() && IsInteractable()) onClick.Invoke(); }
    }

    public class InputField : Selectable
    {
        [System.Serializable] public class SubmitEvent : UnityEvent<string> { }
        string txt = "";
        public SubmitEvent onEndEdit { get; set; } = new SubmitEvent();
        public string text { get => txt; set => txt = value ?? ""; }
    }

    public class Slider : Selectable
    {
        [System.Serializable] public class SliderEvent : UnityEvent<float> { }
        float val; public float minValue = 0, maxValue = 1; public bool wholeNumbers;
        public SliderEvent onValueChanged { get; set; } = new SliderEvent();
        public float value
        {
            get => val;
            set { float v = Mathf.Clamp(value, minValue, maxValue); if (wholeNumbers) v = (float)System.Math.Round(v); if (val == v) return; val = v; onValueChanged.Invoke(v); }
        }
    }

    public class Dropdown : Selectable
    {
        [System.Serializable] public class DropdownEvent : UnityEvent<int> { }
        int val;
        public DropdownEvent onValueChanged { get; set; } = new DropdownEvent();
        public int value { get => val; set { if (val == value) return; val = value; onValueChanged.Invoke(value); } }
    }

    public class ScrollRect : UIBehaviour
    {
        public RectTransform content { get; set; }
        public bool horizontal = true, vertical = true, inertia = true;
        public Vector2 velocity { get; set; }
        /// <summary>
        /// Only stored here, neither read from nor applied to content, while Unity moves content
        /// when it is set.
        /// </summary>
        public Vector2 normalizedPosition { get; set; }
        public float horizontalNormalizedPosition { get => normalizedPosition.x; set => normalizedPosition = new Vector2(value, normalizedPosition.y); }
        public float verticalNormalizedPosition { get => normalizedPosition.y; set => normalizedPosition = new Vector2(normalizedPosition.x, value); }
    }

    public class AspectRatioFitter : UIBehaviour { public float aspectRatio = 1; }
    public abstract class LayoutGroup : UIBehaviour { }
    public class GridLayoutGroup : LayoutGroup { public Vector2 cellSize = new Vector2(100, 100); }
    /// <summary>
    /// Does nothing here, while Unity queues the layout for a rebuild.
    /// </summary>
    public static class LayoutRebuilder { public static void MarkLayoutForRebuild(RectTransform rect) { } }
}
