/*
 * Keeps the player's save data as one JSON string in PlayerPrefs under PlayerPrefsKey. The
 * StorageData property loads it lazily, and OnInit_AppLaunch loads it at launch when nothing is
 * loaded yet. Load falls back to a fresh StorageData when there is nothing saved or the JSON is
 * unreadable, then attaches the m_OnValueChanged hook. After that, every changed property value
 * goes through SetValue to that hook, which saves the whole object and notifies LifeCycleManager.
 */
using System;
using System.Collections.Generic;
using System.Text.Json;
using UnityEngine;

namespace LorvaTor
{
    /// <summary>
    /// Saved player data. Every setter that changes a value reports it to the storage manager,
    /// which saves and raises OnStorage_DataValueChanged; setting an equal value does nothing.
    /// </summary>
    [Serializable]
    public class StorageDataBase
    {
        int m_SessionAttempts;
        int m_TotalSessionAttempts;
        int m_TotalVideosWatched;
        bool m_IsMusicMuted;
        bool m_IsSFXMuted;
        /// <summary>
        /// Deserializing sets only the properties present in the JSON, so data saved without this
        /// value keeps vibration on.
        /// </summary>
        bool m_IsVibrationOn = true;

        /// <summary>
        /// Stays null until Load attaches it. System.Text.Json fills the object through the public
        /// setters, and while the hook is still null those setters only store values, so loading
        /// causes no save.
        /// </summary>
        [NonSerialized]
        internal Action m_OnValueChanged;

        /// <summary>
        /// Game overs since this launch (zeroed at app launch).
        /// </summary>
        public int SessionAttempts { get { return m_SessionAttempts; } set { SetValue(ref m_SessionAttempts, value); } }
        public int TotalSessionAttempts { get { return m_TotalSessionAttempts; } set { SetValue(ref m_TotalSessionAttempts, value); } }
        public int TotalVideosWatched { get { return m_TotalVideosWatched; } set { SetValue(ref m_TotalVideosWatched, value); } }
        public bool IsMusicMuted { get { return m_IsMusicMuted; } set { SetValue(ref m_IsMusicMuted, value); } }
        public bool IsSFXMuted { get { return m_IsSFXMuted; } set { SetValue(ref m_IsSFXMuted, value); } }
        public bool IsVibrationOn { get { return m_IsVibrationOn; } set { SetValue(ref m_IsVibrationOn, value); } }

        protected void SetValue<T>(ref T i_Field, T i_Value)
        {
            // Setting a value it already holds, such as IsMusicMuted = true when it is already
            // true, writes nothing to PlayerPrefs and raises no event.
            if (EqualityComparer<T>.Default.Equals(i_Field, i_Value))
            {
                return;
            }

            i_Field = i_Value;
            // Each change saves the whole object, so setting three properties in a row writes
            // PlayerPrefs three times.
            m_OnValueChanged.InvokeSafe();
        }
    }

    /// <summary>
    /// Loads StorageData from PlayerPrefs (one JSON string) on first access or at app launch, and
    /// saves it on every change.
    /// </summary>
    [ExecutionOrder(-3100)]
    public class StorageManagerBase : LifeCycleAttacher, IInitializationEvents
    {
        public string PlayerPrefsKey = "StorageData";

        StorageData m_StorageData;

        protected override int GetExecutionOrder()
        {
            return -3100;
        }

        public StorageData StorageData
        {
            get
            {
                // The first read loads the data, so callers never see null.
                if (m_StorageData == null)
                {
                    Load();
                }

                return m_StorageData;
            }
        }

        public void Load()
        {
            StorageData storageData = null;
            string json = PlayerPrefs.GetString(PlayerPrefsKey, string.Empty);

            if (!string.IsNullOrEmpty(json))
            {
                try
                {
                    // A stored JSON "null" deserializes to null rather than throwing, and the
                    // fallback below covers that case as well.
                    storageData = JsonSerializer.Deserialize<StorageData>(json);
                }
                catch (JsonException exception)
                {
                    Debug.LogWarning("StorageManager: saved data unreadable, starting fresh. " + exception.Message);
                }
            }

            // The hook is detached from the old object. Otherwise a stale reference would still
            // trigger saves of the newly loaded data and report it as changed.
            if (m_StorageData != null)
            {
                m_StorageData.m_OnValueChanged = null;
            }

            // Data that is missing or unreadable becomes a new default object, so the manager
            // always holds a live instance.
            m_StorageData = storageData ?? new StorageData();
            m_StorageData.m_OnValueChanged = onDataValueChanged;
            // When there is no LifeCycleManager, the notification is skipped but the data is still
            // loaded.
            LifeCycleManager.Instance?.OnStorage_DataLoaded(m_StorageData);
        }

        public void Save()
        {
            // Reads through the property, so calling Save before anything is loaded first loads
            // the data and then writes it back.
            PlayerPrefs.SetString(PlayerPrefsKey, JsonSerializer.Serialize(StorageData));
            LifeCycleManager.Instance?.OnStorage_DataSaved();
        }

        void onDataValueChanged()
        {
            Save();
            LifeCycleManager.Instance?.OnStorage_DataValueChanged(m_StorageData);
        }

        public virtual void OnInit_AppLaunch()
        {
            // Keeps data that was already loaded lazily before launch, instead of reloading it and
            // replacing the instance that callers may hold.
            if (m_StorageData == null)
            {
                Load();
            }
        }

        public virtual void OnInit_Init()
        {
        }
    }
}
