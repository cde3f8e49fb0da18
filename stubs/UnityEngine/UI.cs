// Stand-in for the Unity engine: UnityEngine.Events (UnityEvent, UnityAction) and UnityEngine.UI
// (Graphic, Text, Image, RawImage, Button, Toggle, Slider, InputField, ScrollRect, CanvasGroup,
// CanvasScaler) as plain state, plus UnityEngine.UI.ProceduralImage (only named in a using) and the
// Standard Assets image effects (PostEffectsBase, BloomOptimized) that src uses without a using.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);

    public abstract class UnityEventBase { }
    /// <summary>Runtime listeners (AddListener/RemoveAllListeners/Invoke); Instantiate gives the copy an empty one.</summary>
    [Serializable]
    public class UnityEvent : UnityEventBase
    {
        readonly List<UnityAction> calls = new List<UnityAction>();
        public void AddListener(UnityAction call) { calls.Add(call); }
        public void RemoveAllListeners() { calls.Clear(); }
        public void Invoke() { foreach (var c in calls.ToList()) c(); }
    }
    [Serializable]
    public class UnityEvent<T0> : UnityEventBase
    {
        readonly List<UnityAction<T0>> calls = new List<UnityAction<T0>>();
        public void AddListener(UnityAction<T0> call) { calls.Add(call); }
        public void Invoke(T0 arg0) { foreach (var c in calls.ToList()) c(arg0); }
    }
}

namespace UnityEngine.UI
{
    public abstract class Graphic : UIBehaviour
    {
        public Color color = Color.white;
        public bool raycastTarget = true;
        internal Material materialField;
        /// <summary>The material set, else a default one (as Unity's defaultMaterial).</summary>
        public Material material
        {
            get { return materialField ?? (materialField = new Material { name = "Default UI Material" }); }
            set { materialField = value; }
        }
        public RectTransform rectTransform { get { return (RectTransform)transform; } }
    }

    public class Text : Graphic
    {
        internal string textField = "";
        public string text { get { return textField; } set { textField = value ?? ""; } }
        public int fontSize = 14;
        /// <summary>An estimate: lines (the text's own, and wrapping at the rect's width; CJK characters count fontSize wide, others half) × fontSize × 1.15.</summary>
        public float preferredHeight
        {
            get
            {
                float width = rectTransform.sizeDelta.x;
                int lines = 0;
                foreach (var line in System.Text.RegularExpressions.Regex.Replace(textField, "<[^>]*>", "").Split('\n'))
                {
                    float w = 0;
                    foreach (char ch in line) w += ch > 0x2E80 ? fontSize : fontSize * 0.5f;
                    lines += width > 0 ? Math.Max(1, (int)Math.Ceiling(w / width)) : 1;
                }
                return lines * fontSize * 1.15f;
            }
        }
    }

    public class Image : Graphic
    {
        public Sprite sprite;
        internal float fillAmountField = 1f;
        /// <summary>Clamped to 0..1.</summary>
        public float fillAmount { get { return fillAmountField; } set { fillAmountField = Mathf.Clamp01(value); } }
    }
    public class RawImage : Graphic
    {
        public Rect uvRect = new Rect(0, 0, 1, 1);
    }

    public class Selectable : UIBehaviour
    {
        public bool interactable = true;
    }

    /// <summary>A click (Engine.Click) fires onClick when active and interactable.</summary>
    public class Button : Selectable, IPointerClickHandler
    {
        [Serializable] public class ButtonClickedEvent : UnityEvent { }
        public ButtonClickedEvent onClick = new ButtonClickedEvent();
        public void OnPointerClick(PointerEventData eventData)
        {
            if (!IsActive() || !interactable) return;
            onClick.Invoke();
        }
    }

    /// <summary>A click (Engine.Click) flips isOn when active and interactable.</summary>
    public class Toggle : Selectable, IPointerClickHandler
    {
        public bool isOn;
        internal Graphic graphicField;
        /// <summary>The check mark: a child "Checkmark" with an Image when the scene gave none.</summary>
        public Graphic graphic
        {
            get
            {
                if (graphicField == null) graphicField = Engine.FindChildOrMake(transform, "Checkmark", true).gameObject.GetComponent<Image>();
                return graphicField;
            }
        }
        public void OnPointerClick(PointerEventData eventData)
        {
            if (!IsActive() || !interactable) return;
            isOn = !isOn;
        }
    }

    /// <summary>value is clamped to [minValue, maxValue].</summary>
    public class Slider : Selectable
    {
        internal float minValueField = 0f, maxValueField = 1f, valueField;
        public float minValue { get { return minValueField; } set { minValueField = value; Set(valueField); } }
        public float maxValue { get { return maxValueField; } set { maxValueField = value; Set(valueField); } }
        public float value { get { return valueField; } set { Set(value); } }
        void Set(float v)
        {
            valueField = Mathf.Clamp(v, Math.Min(minValueField, maxValueField), Math.Max(minValueField, maxValueField));
        }
    }

    /// <summary>text is cut to characterLimit (when &gt; 0).</summary>
    public class InputField : Selectable
    {
        [Serializable] public class SubmitEvent : UnityEvent<string> { }
        public SubmitEvent onEndEdit = new SubmitEvent();
        internal int characterLimitField;
        internal string textField = "";
        internal Text textComponentField;
        public int characterLimit { get { return characterLimitField; } set { characterLimitField = Math.Max(0, value); text = textField; } }
        public string text
        {
            get { return textField; }
            set
            {
                var v = value ?? "";
                if (characterLimitField > 0 && v.Length > characterLimitField) v = v.Substring(0, characterLimitField);
                textField = v;
                if (textComponentField != null) textComponentField.text = v;
            }
        }
        /// <summary>The text shown: a child "Text" with a Text when the scene gave none.</summary>
        public Text textComponent
        {
            get
            {
                if (textComponentField == null) { textComponentField = Engine.FindChildOrMake(transform, "Text", true).gameObject.GetComponent<Text>(); textComponentField.text = textField; }
                return textComponentField;
            }
        }
    }

    public class ScrollRect : UIBehaviour { }

    public class CanvasScaler : UIBehaviour
    {
        public float scaleFactor = 1f;
    }
}

namespace UnityEngine
{
    /// <summary>alpha clamped to 0..1; blocksRaycasts is plain state.</summary>
    public class CanvasGroup : Component
    {
        internal float alphaField = 1f;
        public float alpha { get { return alphaField; } set { alphaField = Mathf.Clamp01(value); } }
        public bool blocksRaycasts = true;
    }
}

namespace UnityEngine.UI.ProceduralImage
{
    /// <summary>The procedural-image asset's namespace; src only names it in a using.</summary>
    public class ProceduralImage : UnityEngine.UI.Image { }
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
