// Stand-in for UnityEngine.UI (Unity's UI package): graphics and buttons as plain data; nothing is drawn
using System;
using UnityEngine.Events;

namespace UnityEngine.UI
{
    [RequireComponent(typeof(RectTransform))]
    public abstract class Graphic : MonoBehaviour
    {
        [SerializeField] Color m_Color = Color.white;
        public virtual Color color { get => m_Color; set => m_Color = value; }
        public RectTransform rectTransform => transform as RectTransform;
    }

    public class Image : Graphic
    {
        [SerializeField] Sprite m_Sprite;
        [SerializeField] float m_FillAmount = 1f;
        public Sprite sprite { get => m_Sprite; set => m_Sprite = value; }
        public float fillAmount { get => m_FillAmount; set => m_FillAmount = Mathf.Clamp01(value); }
    }

    public class Text : Graphic
    {
        [SerializeField] string m_Text = "";
        public virtual string text { get => m_Text; set => m_Text = value ?? ""; }
    }

    public class Selectable : MonoBehaviour
    {
        [SerializeField] bool m_Interactable = true;
        public bool interactable { get => m_Interactable; set => m_Interactable = value; }

        public virtual bool IsActive() => isActiveAndEnabled;

        // As in Unity: a CanvasGroup on this object or a parent with interactable off disables the control.
        public virtual bool IsInteractable()
        {
            for (Transform t = transform; t != null; t = t.parent)
            {
                CanvasGroup group = t.GetComponent<CanvasGroup>();
                if (group != null && group.enabled && !group.interactable) return false;
            }
            return m_Interactable;
        }
    }

    // A click (the host presses a button when IsActive() and IsInteractable()) invokes onClick.
    public class Button : Selectable
    {
        [Serializable]
        public class ButtonClickedEvent : UnityEvent { }

        [SerializeField] ButtonClickedEvent m_OnClick = new ButtonClickedEvent();
        public ButtonClickedEvent onClick { get => m_OnClick; set => m_OnClick = value; }
    }
}
