/*
 * Runs one reusable dialog on top of MenuScreenBase. SetRefs finds the child widgets by name, and
 * Init wires each button it found to onButtonClick with that button's own flag. Open(text, config)
 * stores the config in m_Config, fills the text, shows the buttons whose flags are set, sets the
 * Bg Modal and the Screen position, runs the open-start callback and then calls OpenScreen. The
 * overridden end hooks run the config's end callbacks. Clicks, Close and the parameterless Open
 * all read the config from the latest Open, so opening again replaces the callbacks of the request
 * still on screen.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace LorvaTor
{
    /// <summary>
    /// Shared message box screen. Open shows the text and the config's active buttons; a pressed
    /// button closes the box first when it is one of the closing buttons, then runs its callback.
    /// Child names: "Message Text" (Text), "Ok Button", "Yes Button", "No Button", "Next Button"
    /// and an optional "Bg Modal" object.
    /// </summary>
    public class MessageBox : MenuScreenBase
    {
        public Text MessageText;
        public Button OkButton;
        public Button YesButton;
        public Button NoButton;
        public Button NextButton;
        public GameObject BgModal;

        /// <summary>
        /// Starts as an empty config, so Close, the end hooks and Open() have one to read before
        /// the first Open(text, config). Every later Open replaces it and never leaves it null.
        /// </summary>
        MessageBoxConfig m_Config = new MessageBoxConfig();

        /// <summary>
        /// Gives a new config on each call, so callers can fill one in and pass it to Open without
        /// changing a config that is already in use.
        /// </summary>
        public static MessageBoxConfig Builder()
        {
            return new MessageBoxConfig();
        }

        protected override void SetRefs()
        {
            base.SetRefs();
            MessageText = FindChildComponent<Text>("Message Text");
            OkButton = FindChildComponent<Button>("Ok Button");
            YesButton = FindChildComponent<Button>("Yes Button");
            NoButton = FindChildComponent<Button>("No Button");
            NextButton = FindChildComponent<Button>("Next Button");

            // When there is no Bg Modal child, the field stays null and Open skips the background.
            Transform bgModal = transform.FindDeepChild("Bg Modal");
            BgModal = bgModal != null ? bgModal.gameObject : null;
        }

        protected override void Init()
        {
            base.Init();
            // A button that SetRefs did not find is skipped, so it gets no listener.
            listen(OkButton, eMessageBoxButtons.Ok);
            listen(YesButton, eMessageBoxButtons.Yes);
            listen(NoButton, eMessageBoxButtons.No);
            listen(NextButton, eMessageBoxButtons.Next);
        }

        void listen(Button i_Button, eMessageBoxButtons i_ButtonType)
        {
            if (i_Button != null)
            {
                // The lambda captures this button's flag, so a click tells onButtonClick which
                // button was pressed.
                i_Button.onClick.AddListener(() => onButtonClick(i_ButtonType));
            }
        }

        public void Open(string i_Text, MessageBoxConfig i_Config)
        {
            // Activated first so that Init has found the children.
            gameObject.SetActive(true);
            // A null config is replaced with a fresh one here, which is why the rest of the class
            // reads m_Config without null checks.
            m_Config = i_Config ?? Builder();

            if (MessageText != null)
            {
                MessageText.text = i_Text;
            }

            // A button is visible only when its flag bit is set in ActiveButtons. For example,
            // with Yes | No, Yes and No are shown and Ok and Next are hidden.
            showButton(OkButton, eMessageBoxButtons.Ok);
            showButton(YesButton, eMessageBoxButtons.Yes);
            showButton(NoButton, eMessageBoxButtons.No);
            showButton(NextButton, eMessageBoxButtons.Next);

            if (BgModal != null)
            {
                BgModal.SetActive(m_Config.IsBgModalActive);
            }

            if (Screen != null)
            {
                Screen.localPosition = m_Config.LocalPosition;
            }

            // The start callback runs before OpenScreen, while the box is already active with its
            // new text and buttons.
            m_Config.OnOpenStartCallback?.Invoke();
            OpenScreen(m_Config.IsAnimateIn, m_Config.Size);
        }

        /// <summary>
        /// Reopens with the last text and config.
        /// </summary>
        public override void Open()
        {
            // Reuses the text currently on screen, or an empty string when there is no Message
            // Text child, together with the stored config.
            Open(MessageText != null ? MessageText.text : string.Empty, m_Config);
        }

        public override void Close()
        {
            // Closing a box that is not open returns before the close-start callback, so that
            // callback never fires twice.
            if (!IsOpen)
            {
                return;
            }

            m_Config.OnCloseStartCallback?.Invoke();
            CloseScreen(m_Config.IsAnimateOut);
        }

        protected override void OnScreenOpenEnd()
        {
            base.OnScreenOpenEnd();
            m_Config.OnOpenEndCallback?.Invoke();
        }

        protected override void OnScreenCloseEnd()
        {
            base.OnScreenCloseEnd();
            m_Config.OnCloseEndCallback?.Invoke();
        }

        void showButton(Button i_Button, eMessageBoxButtons i_ButtonType)
        {
            if (i_Button != null)
            {
                i_Button.gameObject.SetActive((m_Config.ActiveButtons & i_ButtonType) != 0);
            }
        }

        void onButtonClick(eMessageBoxButtons i_ButtonType)
        {
            // The callback is read before Close runs. If the close callback reopens this box with
            // another config, the pressed button still runs the callback from the config it was
            // shown with.
            UnityAction callback = getCallback(i_ButtonType);

            // For example, with ClosingButtons = Ok, pressing Ok closes the box and then runs
            // OkButtonCallBack, while pressing No only runs NoButtonCallBack and leaves the box
            // open.
            if ((m_Config.ClosingButtons & i_ButtonType) != 0)
            {
                Close();
            }

            callback?.Invoke();
        }

        UnityAction getCallback(eMessageBoxButtons i_ButtonType)
        {
            switch (i_ButtonType)
            {
                case eMessageBoxButtons.Ok: return m_Config.OkButtonCallBack;
                case eMessageBoxButtons.Yes: return m_Config.YesButtonCallBack;
                case eMessageBoxButtons.No: return m_Config.NoButtonCallBack;
                case eMessageBoxButtons.Next: return m_Config.NextButtonCallBack;
                // listen only passes single flags, so this branch serves combined or unknown
                // values and yields no callback.
                default: return null;
            }
        }
    }
}
