// Stand-in for the Unity engine: UnityEngine.Events (UnityEvent, UnityAction) and UnityEngine.UI
// (Graphic, Text, Image, RawImage, Button, Toggle, ToggleGroup, Slider, Scrollbar, InputField,
// ScrollRect, CanvasGroup, Canvas, CanvasScaler, layout, Outline/Shadow, Mask) as plain state,
// plus UnityEngine.UI.ProceduralImage (only used as a namespace) and the Standard Assets image
// effects (PostEffectsBase, BloomOptimized) that src uses without a using.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);
    public delegate void UnityAction<T0, T1>(T0 arg0, T1 arg1);

    public abstract class UnityEventBase
    {
        public int GetPersistentEventCount() { return 0; }
    }
    /// <summary>Runtime listeners only (AddListener/RemoveListener/RemoveAllListeners/Invoke).</summary>
    [Serializable]
    public class UnityEvent : UnityEventBase
    {
        readonly List<UnityAction> calls = new List<UnityAction>();
        public void AddListener(UnityAction call) { calls.Add(call); }
        public void RemoveListener(UnityAction call) { calls.Remove(call); }
        public void RemoveAllListeners() { calls.Clear(); }
        public int ListenerCount { get { return calls.Count; } }
        public void Invoke() { foreach (var c in calls.ToList()) c(); }
    }
    [Serializable]
    public class UnityEvent<T0> : UnityEventBase
    {
        readonly List<UnityAction<T0>> calls = new List<UnityAction<T0>>();
        public void AddListener(UnityAction<T0> call) { calls.Add(call); }
        public void RemoveListener(UnityAction<T0> call) { calls.Remove(call); }
        public void RemoveAllListeners() { calls.Clear(); }
        public int ListenerCount { get { return calls.Count; } }
        public void Invoke(T0 arg0) { foreach (var c in calls.ToList()) c(arg0); }
    }
    [Serializable]
    public class UnityEvent<T0, T1> : UnityEventBase
    {
        readonly List<UnityAction<T0, T1>> calls = new List<UnityAction<T0, T1>>();
        public void AddListener(UnityAction<T0, T1> call) { calls.Add(call); }
        public void RemoveListener(UnityAction<T0, T1> call) { calls.Remove(call); }
        public void RemoveAllListeners() { calls.Clear(); }
        public void Invoke(T0 a, T1 b) { foreach (var c in calls.ToList()) c(a, b); }
    }
}

namespace UnityEngine.UI
{
    public enum TextAnchor { UpperLeft, UpperCenter, UpperRight, MiddleLeft, MiddleCenter, MiddleRight, LowerLeft, LowerCenter, LowerRight }
    public enum HorizontalWrapMode { Wrap, Overflow }
    public enum VerticalWrapMode { Truncate, Overflow }

    public abstract partial class Graphic : UIBehaviour
    {
        internal Color colorField = Color.white;
        public virtual Color color { get { return colorField; } set { colorField = value; } }
        public bool raycastTarget = true;
        public Material material;
        internal float crossFadeAlpha = 1f;
        public RectTransform rectTransform { get { return (RectTransform)transform; } }
        public Canvas canvas { get { return GetComponentInParent<Canvas>(); } }
        /// <summary>Done at once: the alpha is the target.</summary>
        public void CrossFadeAlpha(float alpha, float duration, bool ignoreTimeScale) { crossFadeAlpha = alpha; var c = color; c.a = alpha; color = c; }
        public void CrossFadeColor(Color target, float duration, bool ignoreTimeScale, bool useAlpha) { color = target; }
        public virtual void SetAllDirty() { }
        public virtual void SetVerticesDirty() { }
        public virtual void SetMaterialDirty() { }
        public virtual void SetNativeSize() { }
    }
    public abstract class MaskableGraphic : Graphic
    {
        public bool maskable = true;
    }

    public class Text : MaskableGraphic
    {
        internal string textField = "";
        public virtual string text { get { return textField; } set { textField = value ?? ""; } }
        public Font font;
        public int fontSize = 14;
        public FontStyle fontStyle;
        public TextAnchor alignment;
        public bool supportRichText = true, resizeTextForBestFit;
        public int resizeTextMinSize = 10, resizeTextMaxSize = 40;
        public float lineSpacing = 1f;
        public HorizontalWrapMode horizontalOverflow;
        public VerticalWrapMode verticalOverflow;
        /// <summary>An estimate: the longest line's characters × fontSize (CJK wide, others half).</summary>
        public float preferredWidth
        {
            get
            {
                float best = 0;
                foreach (var line in StripTags(textField).Split('\n'))
                {
                    float w = 0;
                    foreach (char ch in line) w += ch > 0x2E80 ? fontSize : fontSize * 0.55f;
                    best = Math.Max(best, w);
                }
                return best;
            }
        }
        public float preferredHeight
        {
            get
            {
                int lines = StripTags(textField).Split('\n').Length;
                float width = rectTransform.sizeDelta.x;
                if (horizontalOverflow == HorizontalWrapMode.Wrap && width > 0) lines = Math.Max(lines, (int)Math.Ceiling(preferredWidth / width));
                return lines * fontSize * lineSpacing * 1.15f;
            }
        }
        static string StripTags(string s) { return System.Text.RegularExpressions.Regex.Replace(s ?? "", "<[^>]*>", ""); }
    }
    public enum FontStyle { Normal, Bold, Italic, BoldAndItalic }

    public class Image : MaskableGraphic
    {
        public enum Type { Simple, Sliced, Tiled, Filled }
        public enum FillMethod { Horizontal, Vertical, Radial90, Radial180, Radial360 }
        public Sprite sprite;
        public Sprite overrideSprite { get { return sprite; } set { sprite = value; } }
        public Type type;
        public FillMethod fillMethod;
        internal float fillAmountField = 1f;
        public float fillAmount { get { return fillAmountField; } set { fillAmountField = Mathf.Clamp01(value); } }
        public bool fillClockwise = true, preserveAspect, fillCenter = true;
        public int fillOrigin;
        public override void SetNativeSize()
        {
            if (sprite != null && sprite.rect.width > 0) rectTransform.sizeDelta = new Vector2(sprite.rect.width, sprite.rect.height);
        }
    }
    public class RawImage : MaskableGraphic
    {
        public Texture texture;
        public Rect uvRect = new Rect(0, 0, 1, 1);
    }

    public class Selectable : UIBehaviour
    {
        public enum Transition { None, ColorTint, SpriteSwap, Animation }
        internal bool interactableField = true;
        public bool interactable { get { return interactableField; } set { interactableField = value; } }
        public Graphic targetGraphic;
        public Transition transition = Transition.ColorTint;
        public Image image { get { return targetGraphic as Image; } set { targetGraphic = value; } }
        public bool IsInteractable()
        {
            for (var t = transform; t != null; t = t.parent)
            {
                var g = t.gameObject.FindComponent(typeof(CanvasGroup)) as CanvasGroup;
                if (g != null && !g.interactable) return false;
                if (g != null && g.ignoreParentGroups) break;
            }
            return interactableField;
        }
        public virtual void Select() { if (EventSystem.current != null) EventSystem.current.SetSelectedGameObject(gameObject); }
    }

    /// <summary>A click (Engine.Click) fires onClick when active and interactable.</summary>
    public class Button : Selectable, IPointerClickHandler
    {
        [Serializable] public class ButtonClickedEvent : UnityEvent { }
        public ButtonClickedEvent onClick = new ButtonClickedEvent();
        public virtual void OnPointerClick(PointerEventData eventData)
        {
            if (eventData.button != PointerEventData.InputButton.Left || !IsActive() || !IsInteractable()) return;
            onClick.Invoke();
        }
    }

    /// <summary>A click (Engine.Click) flips isOn when active and interactable.</summary>
    public class Toggle : Selectable, IPointerClickHandler
    {
        public virtual void OnPointerClick(PointerEventData eventData)
        {
            if (eventData.button != PointerEventData.InputButton.Left || !IsActive() || !IsInteractable()) return;
            isOn = !isOn;
        }
        [Serializable] public class ToggleEvent : UnityEvent<bool> { }
        public ToggleEvent onValueChanged = new ToggleEvent();
        public Graphic graphic;
        internal ToggleGroup groupField;
        internal bool isOnField;
        public ToggleGroup group
        {
            get { return groupField; }
            set
            {
                groupField?.toggles.Remove(this);
                groupField = value;
                if (value != null) { if (!value.toggles.Contains(this)) value.toggles.Add(this); if (isOnField) value.NotifyOn(this); }
            }
        }
        /// <summary>Fires onValueChanged when it changes; in a group, turning one on turns the others off.</summary>
        public bool isOn
        {
            get { return isOnField; }
            set { Set(value, true); }
        }
        internal void Set(bool value, bool notify)
        {
            if (isOnField == value) return;
            if (!value && groupField != null && !groupField.allowSwitchOff && groupField.toggles.Count(t => t.isOnField && t.isActiveAndEnabled) <= 1 && groupField.toggles.Contains(this)) return;
            isOnField = value;
            if (graphic != null) graphic.canvasRendererAlpha = value ? 1f : 0f;
            if (value) groupField?.NotifyOn(this);
            if (notify) onValueChanged.Invoke(value);
        }
        public void SetIsOnWithoutNotify(bool value) { Set(value, false); }
    }
    public class ToggleGroup : UIBehaviour
    {
        public bool allowSwitchOff;
        [NonSerialized] internal List<Toggle> toggles = new List<Toggle>();
        internal void NotifyOn(Toggle on)
        {
            foreach (var t in toggles.ToList()) if (t != on && t.isOnField) { t.isOnField = false; t.onValueChanged.Invoke(false); }
        }
        public bool AnyTogglesOn() { return toggles.Any(t => t.isOnField); }
        public IEnumerable<Toggle> ActiveToggles() { return toggles.Where(t => t.isOnField); }
        public void SetAllTogglesOff() { bool a = allowSwitchOff; allowSwitchOff = true; foreach (var t in toggles.ToList()) t.isOn = false; allowSwitchOff = a; }
        public void RegisterToggle(Toggle t) { if (!toggles.Contains(t)) toggles.Add(t); }
        public void UnregisterToggle(Toggle t) { toggles.Remove(t); }
    }

    public class Slider : Selectable
    {
        public enum Direction { LeftToRight, RightToLeft, BottomToTop, TopToBottom }
        [Serializable] public class SliderEvent : UnityEvent<float> { }
        public SliderEvent onValueChanged = new SliderEvent();
        public RectTransform fillRect, handleRect;
        public Direction direction;
        internal float minValueField = 0f, maxValueField = 1f, valueField;
        internal bool wholeNumbersField;
        public float minValue { get { return minValueField; } set { minValueField = value; Set(valueField, false); } }
        public float maxValue { get { return maxValueField; } set { maxValueField = value; Set(valueField, false); } }
        public bool wholeNumbers { get { return wholeNumbersField; } set { wholeNumbersField = value; Set(valueField, false); } }
        /// <summary>Clamped to [minValue, maxValue], rounded when wholeNumbers; onValueChanged fires on a change.</summary>
        public float value { get { return wholeNumbersField ? Mathf.Round(valueField) : valueField; } set { Set(value, true); } }
        public float normalizedValue
        {
            get { return Mathf.Approximately(minValueField, maxValueField) ? 0f : Mathf.InverseLerp(minValueField, maxValueField, value); }
            set { this.value = Mathf.Lerp(minValueField, maxValueField, value); }
        }
        public void SetValueWithoutNotify(float v) { Set(v, false); }
        void Set(float v, bool notify)
        {
            float n = Mathf.Clamp(v, Math.Min(minValueField, maxValueField), Math.Max(minValueField, maxValueField));
            if (wholeNumbersField) n = Mathf.Round(n);
            if (valueField == n) return;
            valueField = n;
            if (notify) onValueChanged.Invoke(n);
        }
    }

    public class Scrollbar : Selectable
    {
        public enum Direction { LeftToRight, RightToLeft, BottomToTop, TopToBottom }
        [Serializable] public class ScrollEvent : UnityEvent<float> { }
        public ScrollEvent onValueChanged = new ScrollEvent();
        public Direction direction;
        internal float valueField;
        public float size = 0.2f;
        public int numberOfSteps;
        public RectTransform handleRect;
        public float value { get { return valueField; } set { float n = Mathf.Clamp01(value); if (n == valueField) return; valueField = n; onValueChanged.Invoke(n); } }
    }

    public class InputField : Selectable
    {
        public enum ContentType { Standard, Autocorrected, IntegerNumber, DecimalNumber, Alphanumeric, Name, EmailAddress, Password, Pin, Custom }
        public enum InputType { Standard, AutoCorrect, Password }
        public enum LineType { SingleLine, MultiLineSubmit, MultiLineNewline }
        [Serializable] public class SubmitEvent : UnityEvent<string> { }
        [Serializable] public class OnChangeEvent : UnityEvent<string> { }
        public SubmitEvent onEndEdit = new SubmitEvent();
        public OnChangeEvent onValueChanged = new OnChangeEvent();
        public OnChangeEvent onValueChange { get { return onValueChanged; } }
        public Text textComponent;
        public Graphic placeholder;
        public ContentType contentType;
        public InputType inputType;
        public LineType lineType;
        public bool readOnly;
        internal int characterLimitField;
        internal string textField = "";
        [NonSerialized] bool focused;
        public bool isFocused { get { return focused; } }
        public int caretPosition;
        public int characterLimit { get { return characterLimitField; } set { characterLimitField = Math.Max(0, value); text = textField; } }
        /// <summary>characterLimit applies; onValueChanged fires on a change.</summary>
        public string text
        {
            get { return textField; }
            set { SetText(value, true); }
        }
        public void SetTextWithoutNotify(string v) { SetText(v, false); }
        void SetText(string v, bool notify)
        {
            v = v ?? "";
            if (characterLimitField > 0 && v.Length > characterLimitField) v = v.Substring(0, characterLimitField);
            if (v == textField) return;
            textField = v;
            if (textComponent != null) textComponent.text = v;
            if (notify) onValueChanged.Invoke(v);
        }
        public void ActivateInputField() { focused = true; }
        public void DeactivateInputField() { if (focused) { focused = false; onEndEdit.Invoke(textField); } }
        public override void Select() { base.Select(); focused = true; }
        public void ForceLabelUpdate() { }
        /// <summary>Stub-only: what a user typing then leaving the field does (text, then onEndEdit).</summary>
        public void Type(string value) { focused = true; text = value; focused = false; onEndEdit.Invoke(textField); }
    }

    public class ScrollRect : UIBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler
    {
        public enum MovementType { Unrestricted, Elastic, Clamped }
        public enum ScrollbarVisibility { Permanent, AutoHide, AutoHideAndExpandViewport }
        [Serializable] public class ScrollRectEvent : UnityEvent<Vector2> { }
        public ScrollRectEvent onValueChanged = new ScrollRectEvent();
        public RectTransform content, viewport;
        public bool horizontal = true, vertical = true, inertia = true;
        public MovementType movementType = MovementType.Elastic;
        public float elasticity = 0.1f, decelerationRate = 0.135f, scrollSensitivity = 1f;
        public Scrollbar horizontalScrollbar, verticalScrollbar;
        public Vector2 velocity;
        internal Vector2 normalized = new Vector2(0, 1);
        public Vector2 normalizedPosition { get { return normalized; } set { SetNormalized(value); } }
        public float horizontalNormalizedPosition { get { return normalized.x; } set { SetNormalized(new Vector2(value, normalized.y)); } }
        public float verticalNormalizedPosition { get { return normalized.y; } set { SetNormalized(new Vector2(normalized.x, value)); } }
        void SetNormalized(Vector2 v)
        {
            if (v == normalized) return;
            normalized = v;
            onValueChanged.Invoke(v);
        }
        public void StopMovement() { velocity = Vector2.zero; }
        public void OnBeginDrag(PointerEventData e) { }
        public void OnDrag(PointerEventData e)
        {
            if (content == null) return;
            var d = e.delta;
            if (!horizontal) d.x = 0;
            if (!vertical) d.y = 0;
            content.anchoredPosition += d;
        }
        public void OnEndDrag(PointerEventData e) { }
    }

    public class Mask : UIBehaviour { public bool showMaskGraphic = true; }
    public class RectMask2D : UIBehaviour { }
    public class BaseMeshEffect : UIBehaviour { }
    public class Shadow : BaseMeshEffect
    {
        public Color effectColor = new Color(0, 0, 0, 0.5f);
        public Vector2 effectDistance = new Vector2(1, -1);
        public bool useGraphicAlpha = true;
    }
    public class Outline : Shadow { }

    public class CanvasScaler : UIBehaviour
    {
        public enum ScaleMode { ConstantPixelSize, ScaleWithScreenSize, ConstantPhysicalSize }
        public enum ScreenMatchMode { MatchWidthOrHeight, Expand, Shrink }
        public ScaleMode uiScaleMode = ScaleMode.ScaleWithScreenSize;
        public ScreenMatchMode screenMatchMode;
        public Vector2 referenceResolution = new Vector2(720, 1280);
        public float matchWidthOrHeight;
        public float scaleFactor = 1f;
        public float referencePixelsPerUnit = 100f;
    }

    public abstract class LayoutGroup : UIBehaviour
    {
        public RectOffset padding = new RectOffset();
        public TextAnchor childAlignment;
    }
    public abstract class HorizontalOrVerticalLayoutGroup : LayoutGroup
    {
        public float spacing;
        public bool childForceExpandWidth = true, childForceExpandHeight = true, childControlWidth, childControlHeight;
    }
    public class HorizontalLayoutGroup : HorizontalOrVerticalLayoutGroup { }
    public class VerticalLayoutGroup : HorizontalOrVerticalLayoutGroup { }
    public class GridLayoutGroup : LayoutGroup
    {
        public enum Constraint { Flexible, FixedColumnCount, FixedRowCount }
        public Vector2 cellSize = new Vector2(100, 100), spacing;
        public Constraint constraint;
        public int constraintCount = 2;
    }
    public class LayoutElement : UIBehaviour
    {
        public float minWidth = -1, minHeight = -1, preferredWidth = -1, preferredHeight = -1, flexibleWidth = -1, flexibleHeight = -1;
        public bool ignoreLayout;
    }
    public class ContentSizeFitter : UIBehaviour
    {
        public enum FitMode { Unconstrained, MinSize, PreferredSize }
        public FitMode horizontalFit, verticalFit;
    }
    public static class LayoutRebuilder
    {
        public static void ForceRebuildLayoutImmediate(RectTransform layoutRoot) { }
        public static void MarkLayoutForRebuild(RectTransform rect) { }
    }
}

namespace UnityEngine
{
    [Serializable]
    public class RectOffset
    {
        public int left, right, top, bottom;
        public RectOffset() { }
        public RectOffset(int left, int right, int top, int bottom) { this.left = left; this.right = right; this.top = top; this.bottom = bottom; }
        public int horizontal { get { return left + right; } }
        public int vertical { get { return top + bottom; } }
    }

    public enum RenderMode { ScreenSpaceOverlay, ScreenSpaceCamera, WorldSpace }
    public class Canvas : Behaviour
    {
        public RenderMode renderMode;
        public Camera worldCamera;
        public float scaleFactor = 1f, planeDistance = 100f;
        public int sortingOrder;
        public bool overrideSorting, pixelPerfect;
        public string sortingLayerName = "Default";
        public bool isRootCanvas { get { return transform.parent == null || transform.parent.GetComponentInParentNoAdd<Canvas>() == null; } }
        public static void ForceUpdateCanvases() { }
    }
    /// <summary>alpha clamped to 0..1; interactable/blocksRaycasts plain state (interactable gates Selectable.IsInteractable).</summary>
    public class CanvasGroup : Component
    {
        internal float alphaField = 1f;
        public float alpha { get { return alphaField; } set { alphaField = Mathf.Clamp01(value); } }
        public bool interactable = true, blocksRaycasts = true, ignoreParentGroups;
        public bool enabled = true;
    }
    public class CanvasRenderer : Component
    {
        public float alpha = 1f;
        public void SetAlpha(float a) { alpha = a; }
        public float GetAlpha() { return alpha; }
        public Color color = Color.white;
        public void SetColor(Color c) { color = c; }
        public Color GetColor() { return color; }
    }

    static class TransformExt
    {
        internal static T GetComponentInParentNoAdd<T>(this Transform t) where T : Component
        {
            for (; t != null; t = t.parent) { var c = t.gameObject.FindComponent(typeof(T)); if (c != null) return (T)c; }
            return null;
        }
    }
}

namespace UnityEngine.UI
{
    public abstract partial class Graphic
    {
        /// <summary>What the CanvasRenderer's alpha would be (Toggle's graphic shows/hides with it).</summary>
        public float canvasRendererAlpha = 1f;
        public CanvasRenderer canvasRenderer { get { return GetComponent<CanvasRenderer>(); } }
    }
}

namespace UnityEngine.UI.ProceduralImage
{
    /// <summary>The procedural-image asset's namespace; src only names it in a using.</summary>
    public class ProceduralImage : UnityEngine.UI.Image
    {
        public float borderWidth, falloffDistance = 1f;
    }
}

// ---- Standard Assets image effects (global namespace, as src uses them without a using) ----
public class PostEffectsBase : UnityEngine.MonoBehaviour { }
/// <summary>Plain state: the bloom's settings.</summary>
public class BloomOptimized : PostEffectsBase
{
    public float threshhold = 0.25f;
    public float intensity = 0.75f;
    public float blurSize = 1.0f;
}
