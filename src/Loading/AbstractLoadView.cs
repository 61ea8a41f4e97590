/*
 * Base for views that follow LoadingController: it hooks the three abstract handlers to the
 * controller's start, progress and completion events in Start, and removes them on destroy.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Features.Loading
{
    public abstract class AbstractLoadView : MonoBehaviour
    {
        [SerializeField]
        protected LoadingController loadingController;

        public abstract void OnLoadStart();
        public abstract void OnUpdateProgressValue(float inputValue);
        public abstract void OnComplete();

        protected virtual void Start()
        {
            loadingController.onLoadStart += OnLoadStart;
            loadingController.onSceneProgressLoadChanged += OnUpdateProgressValue;
            loadingController.onComplete += OnComplete;
        }

        protected virtual void OnDestroy()
        {
            // A destroyed Unity object tests false here, so unsubscribing is skipped when the
            // controller is already gone.
            if (loadingController)
            {
                loadingController.onLoadStart -= OnLoadStart;
                loadingController.onSceneProgressLoadChanged -= OnUpdateProgressValue;
                loadingController.onComplete -= OnComplete;
            }
        }
    }
}
