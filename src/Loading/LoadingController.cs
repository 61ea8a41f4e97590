/*
 * Single persistent scene loader: it freezes game time, waits a start delay, and loads the scene
 * asynchronously while reporting progress. It activates the scene only after a minimum wait, then
 * restores time. Views follow it through its three events.
 */
using System;
using System.Collections;
using Features.Extensions;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Features.Loading
{
    public class LoadingController : MonoBehaviour
    {
        public static LoadingController Instance;

        public event Action onLoadStart = () => { };
        public event Action<float> onSceneProgressLoadChanged = (float x) => { };
        public event Action onComplete = () => { };

        [SerializeField, Range(0, 1)]
        protected float startDelay = 1f;
        [SerializeField, Range(0, 10)]
        protected float loadingTimeout = 3f;
        [SerializeField, Range(0, 1)]
        protected float endDelay = 1f;
        /// <summary>
        /// Setting raises onSceneProgressLoadChanged only when the value differs from the stored
        /// one.
        /// </summary>
        public float LoadProgress
        {
            get => loadProgress;
            protected set
            {
                if (loadProgress != value)
                {
                    loadProgress = value;
                    onSceneProgressLoadChanged(loadProgress);
                }
            }
        }
        protected float loadProgress;
        protected CoroutineExtension coroutineExtension;

        protected WaitForSecondsRealtime startDelayRealtime;
        protected WaitForSecondsRealtime endDelayRealtime;

        protected AsyncOperation asyncOperation;

        /// <summary>
        /// The first instance becomes Instance and persists across scene loads, and any later copy
        /// destroys its own GameObject. The waits are built once here, so later changes to the
        /// delays do not affect them.
        /// </summary>
        protected void Awake()
        {
            if (Instance == null)
            {
                Instance = this;
                DontDestroyOnLoad(gameObject);
                coroutineExtension = new CoroutineExtension(this);
                startDelayRealtime = new WaitForSecondsRealtime(startDelay);
                endDelayRealtime = new WaitForSecondsRealtime(endDelay);
                return;
            }
            Destroy(gameObject);
        }

        public void LoadScene(SceneInfo sceneInfo)
        {
            coroutineExtension.Coroutine = StartCoroutine(Load(sceneInfo));
        }

        protected IEnumerator Load(SceneInfo sceneInfo)
        {
            // With timeScale at zero, the realtime waits and unscaled time below keep counting.
            Time.timeScale = 0;

            onLoadStart();

            yield return startDelayRealtime;

            Resources.UnloadUnusedAssets();
            // A load that a newer one stopped still holds its activation, and would keep this one
            // waiting behind it.
            if (asyncOperation != null)
            {
                asyncOperation.allowSceneActivation = true;
            }
            asyncOperation = SceneManager.LoadSceneAsync(sceneInfo.ToString());
            // Holding activation stops progress at 0.9, which is why the check below uses 0.9f.
            asyncOperation.allowSceneActivation = false;
            float loadStartTime = Time.unscaledTime;

            while (!asyncOperation.isDone && isActiveAndEnabled)
            {
                LoadProgress = asyncOperation.progress;
                // Activates once loading reaches 0.9 and more than loadingTimeout real seconds
                // have passed; with the default 3, a load ready after 1 s still waits until past 3
                // s.
                if (asyncOperation.progress >= 0.9f && Time.unscaledTime - loadStartTime > loadingTimeout)
                {
                    asyncOperation.allowSceneActivation = true;

                    yield return endDelayRealtime;

                    onComplete();
                }
                yield return null;
            }

            Time.timeScale = 1;
        }
    }
}
