/*
 * Loads the main scene additively on Start and tells LifeCycleManager about scene loads, unloads
 * and when initialization may begin. Start either loads the scene named in GameSettings, makes it
 * active and then calls OnInit_Init, or, with IsOnlySimulateLoad, skips loading and calls
 * OnInit_Init at once. Loading and unloading each run as a coroutine that first reports the scene
 * to LifeCycleManager and then runs the caller's callback.
 */
using DG.Tweening;
using Sirenix.OdinInspector;
using Sirenix.Utilities;
using System.Collections;
using UnityEngine.SceneManagement;

namespace LorvaTor
{
    [ExecutionOrder(-1)]
    public abstract class GameSceneManagerBase : LifeCycleAttacher, ISceneEvents
    {
        public bool IsSceneDebuggingEnabled;
        public bool IsOnlySimulateLoad;

        protected GameSceneManagerBase()
        {
        }

        protected override int GetExecutionOrder()
        {
            return -1;
        }

        [ShowInInspector]
        public string MainScene
        {
            get
            {
                return GameSettings.Instance.SceneSelection.AdditiveScene;
            }
        }

        private void Start()
        {
            if (!IsOnlySimulateLoad)
                LoadMainScene();
            else
                LifeCycleManager.Instance.OnInit_Init();
        }

        #region Scene Loading

        /// <summary>
        /// Load main scene
        /// </summary>
        [BoxGroup("Debug"), Button]
        public void LoadMainScene()
        {
            // With no scene name set, nothing loads and OnInit_Init is not reached through this
            // path; only a critical analytics event records it.
            if (!string.IsNullOrEmpty(MainScene))
            {
                // Loaded synchronously, so OnMainSceneLoaded runs one frame later, when the
                // coroutine resumes.
                LoadScene(MainScene, LoadSceneMode.Additive, false, OnMainSceneLoaded);
            }
            else
            {
                AnalyticsManager.LogEventCritical("MainScene is Null", "None");
            }
        }

        private void OnMainSceneLoaded()
        {
            // SetActiveScene needs a scene that has finished loading, which is why this runs from
            // the load callback and not right after the load call.
            SceneManager.SetActiveScene(SceneManager.GetSceneByName(MainScene));
            LifeCycleManager.Instance.OnInit_Init();
        }

        /// <summary>
        /// Unload main scene
        /// </summary>
        [BoxGroup("Debug"), Button]
        public void UnLoadMainScene()
        {
            UnLoadScene(MainScene, false, OnMainSceneUnloaded);
        }

        private void OnMainSceneUnloaded()
        {
            LifeCycleManager.Instance.OnCoreLoop_End();
        }

        [BoxGroup("Debug"), Button]
        public void ReloadMainScene()
        {
            // Trace: tweens are killed without completing. The unload coroutine then runs
            // synchronously up to its first yield, so OnCoreLoop_End fires before the load below
            // is requested, and OnInit_Init follows a frame later.
            DOTween.KillAll(false);
            UnLoadMainScene();
            LoadMainScene();
        }

        protected void LoadScene(string i_SceneName, LoadSceneMode i_LoadSceneMode, bool i_IsAsync, System.Action i_OnSceneLoadedCallback = null)
        {
            StartCoroutine(LoadSceneCoroutine(i_SceneName, i_LoadSceneMode, i_IsAsync, i_OnSceneLoadedCallback));
        }

        IEnumerator LoadSceneCoroutine(string i_SceneName, LoadSceneMode i_LoadSceneMode, bool i_IsAsync, System.Action i_OnSceneLoadedCallback = null)
        {

            if (i_IsAsync)
            {
                var loadOperation = SceneManager.LoadSceneAsync(i_SceneName, i_LoadSceneMode);

                // Wait until the asynchronous scene fully loads
                while (!loadOperation.isDone)
                {
                    yield return null;
                }
            }
            else
            {
                SceneManager.LoadScene(i_SceneName, i_LoadSceneMode);
                // SceneManager.LoadScene finishes on the next frame, so waiting one frame lets
                // GetSceneByName below find the loaded scene.
                yield return null;
            }

            OnScene_Loaded(SceneManager.GetSceneByName(i_SceneName), i_LoadSceneMode);
            i_OnSceneLoadedCallback.InvokeSafe();
        }

        public void OnScene_Loaded(Scene i_Scene, LoadSceneMode i_LoadSceneMode)
        {
            LifeCycleManager.Instance.OnScene_Loaded(i_Scene, i_LoadSceneMode);
        }

        protected void UnLoadScene(string i_SceneName, bool i_IsAsync, System.Action i_OnSceneUnLoadedCallback = null)
        {
            StartCoroutine(UnLoadSceneCoroutine(i_SceneName, i_IsAsync, i_OnSceneUnLoadedCallback));
        }

        IEnumerator UnLoadSceneCoroutine(string i_SceneName, bool i_IsAsync, System.Action i_OnSceneUnLoadedCallback = null)
        {
            // Unloading always starts asynchronously. With i_IsAsync false, listeners and the
            // callback are told at once, before the unload has finished.
            var unloadOperation = SceneManager.UnloadSceneAsync(i_SceneName);

            // Wait until the asynchronous scene fully unloads
            if (i_IsAsync)
            {
                while (!unloadOperation.isDone)
                {
                    yield return null;
                }
            }

            OnScene_UnLoaded(SceneManager.GetSceneByName(i_SceneName));
            i_OnSceneUnLoadedCallback.InvokeSafe();
            yield return null;
        }

        public void OnScene_UnLoaded(Scene i_Scene)
        {
            LifeCycleManager.Instance.OnScene_UnLoaded(i_Scene);
        }

        #endregion
    }
}
