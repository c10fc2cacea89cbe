using System.Collections.Generic;
using UnityEngine;

namespace LorvaTor
{
    /// <summary>
    /// Opens menu screens by name. The screens and the shared MessageBox come from MenuScreensRefs,
    /// which is looked up among the loaded objects when not assigned.
    /// </summary>
    public class MenuManagerBase : LifeCycleAttacher
    {
        [SerializeField]
        MenuScreensRefs m_MenuScreensRefs;

        public MenuScreensRefs MenuScreensRefs
        {
            get
            {
                if (m_MenuScreensRefs == null)
                {
                    m_MenuScreensRefs = FindObjectOfType<MenuScreensRefs>();
                }

                return m_MenuScreensRefs == null ? null : m_MenuScreensRefs;
            }
        }

        protected override int GetExecutionOrder()
        {
            return -2100;
        }

        /// <summary>
        /// The name is the screen's object name or class name, e.g. "Screen_Settings".
        /// </summary>
        public void OpenMenuScreen(string i_ScreenName)
        {
            MenuScreenBase screen = MenuScreensRefs != null ? MenuScreensRefs.GetScreen(i_ScreenName) : null;

            if (screen == null)
            {
                Debug.LogError("MenuManager: no menu screen named " + i_ScreenName);
                return;
            }

            screen.Open();
        }
    }

    /// <summary>
    /// Holds the menu screens and the MessageBox. Unassigned, they are collected from this object's
    /// hierarchy, inactive children included.
    /// </summary>
    public class MenuScreensRefs : MonoBehaviour
    {
        public MessageBox MessageBox;

        public List<MenuScreenBase> MenuScreens = new List<MenuScreenBase>();

        private void Awake()
        {
            collectScreens();
        }

        public MenuScreenBase GetScreen(string i_ScreenName)
        {
            collectScreens();
            return MenuScreens.Find(x => x != null && (x.name == i_ScreenName || x.GetType().Name == i_ScreenName));
        }

        void collectScreens()
        {
            if (MenuScreens.Count == 0)
            {
                collectScreens(transform);
            }

            if (MessageBox == null)
            {
                MessageBox = (MessageBox)MenuScreens.Find(x => x is MessageBox);
            }
        }

        void collectScreens(Transform i_Parent)
        {
            MenuScreenBase screen = i_Parent.GetComponent<MenuScreenBase>();
            if (screen != null)
            {
                MenuScreens.Add(screen);
            }

            for (int i = 0; i < i_Parent.childCount; i++)
            {
                collectScreens(i_Parent.GetChild(i));
            }
        }
    }
}
