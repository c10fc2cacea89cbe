using System;
using System.Collections.Generic;
using UnityEngine;

namespace LorvaTor
{
    public static class Utils
    {
        const string k_GooglePlayURL = "https://play.google.com/store/apps/details?id=";
        const string k_AppStoreURL = "https://apps.apple.com/app/id";

        /// <summary>
        /// Opens the store page of an app: the App Store id on iOS builds, the Google Play id
        /// everywhere else.
        /// </summary>
        public static void OpenUrlStore(string i_AndroidStoreId, string i_iOSStoreId)
        {
#if UNITY_IOS
            Application.OpenURL(k_AppStoreURL + i_iOSStoreId);
#else
            Application.OpenURL(k_GooglePlayURL + i_AndroidStoreId);
#endif
        }

        public static void QuitApplication()
        {
            Application.Quit();
        }
    }

    public static class ExtensionMethods
    {
        public static void InvokeSafe(this Action i_Action)
        {
            if (i_Action != null)
            {
                i_Action();
            }
        }

        public static void InvokeSafe<T>(this Action<T> i_Action, T i_Param)
        {
            if (i_Action != null)
            {
                i_Action(i_Param);
            }
        }

        /// <summary>
        /// Runs the action on each item that is not null; a null collection does nothing.
        /// </summary>
        public static void ForEachIfNotNull<T>(this IEnumerable<T> i_Items, Action<T> i_Action)
        {
            if (i_Items == null)
            {
                return;
            }

            foreach (T item in i_Items)
            {
                if (HasValue(item))
                {
                    i_Action(item);
                }
            }
        }

        /// <summary>
        /// True unless the object is null, or a Unity object that was destroyed.
        /// </summary>
        public static bool HasValue(this object i_Object)
        {
            UnityEngine.Object unityObject = i_Object as UnityEngine.Object;
            return unityObject is null ? i_Object != null : unityObject != null;
        }

        /// <summary>
        /// Logs an error naming the owner, the method and the variable when the object is null.
        /// Returns true when it was null.
        /// </summary>
        public static bool ShowDebugErrorIfNull(this object i_Object, string i_Owner, string i_Method, string i_VariableName)
        {
            if (HasValue(i_Object))
            {
                return false;
            }

            Debug.LogError(string.Format("{0}.{1}: {2} is null", i_Owner, i_Method, i_VariableName));
            return true;
        }
    }
}
