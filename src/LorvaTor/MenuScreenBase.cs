using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

namespace LorvaTor
{
    /// <summary>
    /// A menu screen: a child "Canvas Group" (CanvasGroup) shown while open, with a child "Screen"
    /// panel that scales in and out, and an optional "Close Button". Unassigned references are
    /// found by those child names. Open fades and scales in, then calls OnScreenOpenEnd; Close
    /// does the reverse, hides the canvas group and calls OnScreenCloseEnd. The tweens ignore the
    /// time scale, so menus animate while the game is paused.
    /// </summary>
    public abstract class MenuScreenBase : LateBehaviour, ICoreLoopEvents
    {
        public CanvasGroup CanvasGroup;
        public Transform Screen;
        public Button CloseButton;

        public float AnimationDuration = 0.25f;
        /// <summary>
        /// Scale of the panel, relative to its open scale, when fully closed.
        /// </summary>
        public float ClosedScale = 0.8f;

        bool m_IsClosing;

        public bool IsOpen => CanvasGroup != null && CanvasGroup.gameObject.activeSelf && !m_IsClosing;

        /// <summary>
        /// Runs once, on the first enable: references, the close button, then GamePlayReset.
        /// </summary>
        protected override void Init()
        {
            SetRefs();

            if (CloseButton != null)
            {
                CloseButton.onClick.AddListener(Close);
            }

            GamePlayReset();
        }

        protected virtual void SetRefs()
        {
            if (CanvasGroup == null)
            {
                CanvasGroup = FindChildComponent<CanvasGroup>("Canvas Group") ?? GetComponent<CanvasGroup>();
            }

            if (Screen == null)
            {
                Screen = transform.FindDeepChild("Screen") ?? (CanvasGroup != null ? CanvasGroup.transform : transform);
            }

            if (CloseButton == null)
            {
                CloseButton = FindChildComponent<Button>("Close Button");
            }
        }

        /// <summary>
        /// Called on init and on each core loop reset, for subclasses to restore their game-time
        /// state.
        /// </summary>
        protected virtual void GamePlayReset()
        {
        }

        protected override void Late_OnEnable()
        {
        }

        protected override void Late_OnDisable()
        {
        }

        public virtual void Open()
        {
            OpenScreen(true, 1.0f);
        }

        public virtual void Close()
        {
            CloseScreen(true);
        }

        protected virtual void OnScreenOpenEnd()
        {
        }

        protected virtual void OnScreenCloseEnd()
        {
        }

        protected void OpenScreen(bool i_IsAnimated, float i_Scale)
        {
            // Activating the screen first runs Init on its first enable, so the references exist.
            gameObject.SetActive(true);
            killTweens();
            m_IsClosing = false;
            CanvasGroup.gameObject.SetActive(true);
            CanvasGroup.interactable = true;

            Vector3 openScale = Vector3.one * i_Scale;
            if (!i_IsAnimated || AnimationDuration <= 0.0f)
            {
                CanvasGroup.alpha = 1.0f;
                Screen.localScale = openScale;
                OnScreenOpenEnd();
                return;
            }

            CanvasGroup.alpha = 0.0f;
            Screen.localScale = openScale * ClosedScale;
            CanvasGroup.DOFade(1.0f, AnimationDuration).SetUpdate(true);
            Screen.DOScale(openScale, AnimationDuration).SetEase(Ease.OutBack).SetUpdate(true).OnComplete(OnScreenOpenEnd);
        }

        /// <summary>
        /// Ignored when the screen is not open or already closing, so OnScreenCloseEnd runs once
        /// per close.
        /// </summary>
        protected void CloseScreen(bool i_IsAnimated)
        {
            if (!IsOpen)
            {
                return;
            }

            killTweens();
            m_IsClosing = true;
            CanvasGroup.interactable = false;

            if (!i_IsAnimated || AnimationDuration <= 0.0f)
            {
                onCloseEnd();
                return;
            }

            CanvasGroup.DOFade(0.0f, AnimationDuration).SetUpdate(true);
            Screen.DOScale(Screen.localScale * ClosedScale, AnimationDuration).SetEase(Ease.InBack).SetUpdate(true).OnComplete(onCloseEnd);
        }

        void onCloseEnd()
        {
            m_IsClosing = false;
            CanvasGroup.alpha = 0.0f;
            CanvasGroup.gameObject.SetActive(false);
            OnScreenCloseEnd();
        }

        void killTweens()
        {
            CanvasGroup.DOKill();
            Screen.DOKill();
        }

        protected T FindChildComponent<T>(string i_ChildName) where T : Component
        {
            Transform child = transform.FindDeepChild(i_ChildName);
            T childComponent = child != null ? child.GetComponent<T>() : null;
            return childComponent == null ? null : childComponent;
        }

        public virtual void OnCoreLoop_Awake()
        {
        }

        public virtual void OnCoreLoop_Start()
        {
        }

        public virtual void OnCoreLoop_End()
        {
        }

        public virtual void OnCoreLoop_Reset()
        {
            GamePlayReset();
        }
    }
}
