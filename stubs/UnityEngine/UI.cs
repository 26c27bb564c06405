// Stand-in for Unity's UI (UnityEngine.UI: Text, Image, Button, Slider, Dropdown, AspectRatioFitter)
// and the engine's Canvas and CanvasGroup: components that hold what the game shows and fire their
// events as Unity's do.
using System;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine
{
    /// <summary>The root of a UI; a disabled Canvas neither shows nor takes clicks.</summary>
    public sealed class Canvas : Behaviour
    {
        internal override void Attach(GameObject go) { base.Attach(go); RectTransform.Require(go); }
    }

    /// <summary>Fades and locks the UI below it: alpha, and whether it takes clicks.</summary>
    public sealed class CanvasGroup : Behaviour
    {
        float alphaValue = 1f;
        bool interactableValue = true;
        bool blocksRaycastsValue = true;

        public float alpha { get { return alphaValue; } set { alphaValue = value; } }
        public bool interactable { get { return interactableValue; } set { interactableValue = value; } }
        public bool blocksRaycasts { get { return blocksRaycastsValue; } set { blocksRaycastsValue = value; } }
    }
}

namespace UnityEngine.UI
{
    /// <summary>Anything the UI draws: it has a colour and lives on a RectTransform.</summary>
    public abstract class Graphic : UIBehaviour
    {
        [SerializeField] Color m_Color = Color.white;

        public virtual Color color { get { return m_Color; } set { m_Color = value; } }

        internal override void Attach(GameObject go) { base.Attach(go); RectTransform.Require(go); }
    }

    public abstract class MaskableGraphic : Graphic { }

    public class Text : MaskableGraphic
    {
        [SerializeField] string m_Text = "";

        /// <summary>The text shown; null reads back as "".</summary>
        public virtual string text { get { return m_Text; } set { m_Text = value ?? ""; } }
    }

    public class Image : MaskableGraphic
    {
        [SerializeField] Sprite m_Sprite;
        [SerializeField] float m_FillAmount = 1f;

        public Sprite sprite { get { return m_Sprite; } set { m_Sprite = value; } }
        /// <summary>How much of a filled image shows, kept within 0..1.</summary>
        public float fillAmount { get { return m_FillAmount; } set { m_FillAmount = Mathf.Clamp01(value); } }
    }

    /// <summary>A control the player can use while it is interactable and no CanvasGroup above it says otherwise.</summary>
    public class Selectable : UIBehaviour
    {
        [SerializeField] bool m_Interactable = true;

        public bool interactable { get { return m_Interactable; } set { m_Interactable = value; } }

        /// <summary>Interactable, and every enabled CanvasGroup on it or above it is interactable.</summary>
        public virtual bool IsInteractable()
        {
            if (!m_Interactable) return false;
            for (Transform t = transform; t != null; t = t.parent)
                foreach (CanvasGroup group in t.GetComponents<CanvasGroup>())
                    if (group.enabled && !group.interactable) return false;
            return true;
        }
    }

    public class Button : Selectable
    {
        [Serializable] public class ButtonClickedEvent : UnityEvent { }

        [SerializeField] ButtonClickedEvent m_OnClick = new ButtonClickedEvent();

        public ButtonClickedEvent onClick { get { return m_OnClick; } set { m_OnClick = value; } }

        /// <summary>A click reaching the button: onClick runs when it is active and interactable.</summary>
        internal bool Press()
        {
            if (!IsActive() || !IsInteractable()) return false;
            m_OnClick.Invoke();
            return true;
        }
    }

    public class Slider : Selectable
    {
        [Serializable] public class SliderEvent : UnityEvent<float> { }

        [SerializeField] float m_MinValue = 0f;
        [SerializeField] float m_MaxValue = 1f;
        [SerializeField] bool m_WholeNumbers;
        [SerializeField] float m_Value;
        [SerializeField] SliderEvent m_OnValueChanged = new SliderEvent();

        public SliderEvent onValueChanged { get { return m_OnValueChanged; } set { m_OnValueChanged = value; } }

        /// <summary>Kept within minValue..maxValue (rounded with wholeNumbers); a change fires onValueChanged.</summary>
        public virtual float value
        {
            get { return m_WholeNumbers ? Mathf.Round(m_Value) : m_Value; }
            set { Set(value); }
        }

        void Set(float input)
        {
            float v = Mathf.Clamp(input, m_MinValue, m_MaxValue);
            if (m_WholeNumbers) v = Mathf.Round(v);
            if (m_Value == v) return;
            m_Value = v;
            m_OnValueChanged.Invoke(v);
        }
    }

    /// <summary>The game only declares dropdown fields and never uses them.</summary>
    public class Dropdown : Selectable { }

    /// <summary>Sizes its RectTransform to keep a width to height ratio.</summary>
    public class AspectRatioFitter : UIBehaviour
    {
        public enum AspectMode { None, WidthControlsHeight, HeightControlsWidth, FitInParent, EnvelopeParent }

        [SerializeField] AspectMode m_AspectMode = AspectMode.None;
        [SerializeField] float m_AspectRatio = 1f;

        public float aspectRatio { get { return m_AspectRatio; } set { m_AspectRatio = value; Fit(); } }

        internal override void Attach(GameObject go) { base.Attach(go); RectTransform.Require(go); }

        void OnEnable() { Fit(); }

        void Fit()
        {
            if (!isActiveAndEnabled || !(transform is RectTransform rt) || m_AspectRatio <= 0f) return;
            switch (m_AspectMode)
            {
                case AspectMode.WidthControlsHeight: rt.SetSize(1, rt.rect.width / m_AspectRatio); break;
                case AspectMode.HeightControlsWidth: rt.SetSize(0, rt.rect.height * m_AspectRatio); break;
                case AspectMode.FitInParent:
                case AspectMode.EnvelopeParent:
                    Vector2 parentSize = rt.ParentSize;
                    bool byHeight = (parentSize.y * m_AspectRatio < parentSize.x) == (m_AspectMode == AspectMode.FitInParent);
                    Vector2 size = byHeight ? new Vector2(parentSize.y * m_AspectRatio, parentSize.y)
                                            : new Vector2(parentSize.x, parentSize.x / m_AspectRatio);
                    rt.anchorMin = Vector2.zero;
                    rt.anchorMax = Vector2.one;
                    rt.anchoredPosition = Vector2.zero;
                    rt.sizeDelta = size - parentSize;
                    break;
            }
        }
    }
}
