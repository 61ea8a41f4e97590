/*
 * Fills a loading bar image toward the controller's reported progress. Load start resets the bar,
 * plays the window animation and starts a per-frame easing loop. Completion sets the target to
 * full and ends the animation.
 */
using Features.Animation;
using Features.Extensions;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

namespace Features.Loading
{
    public class LoadingView : AbstractLoadView
    {
        [SerializeField]
        protected Image imageView;
        [SerializeField]
        protected WindowAnimationController animationController;

        protected WaitForEndOfFrame waitForEndOfFrame = new WaitForEndOfFrame();
        protected const float addValue = 0.1f;
        protected float target;
        protected CoroutineExtension coroutineExtension;

        protected virtual void Awake()
        {
            coroutineExtension = new CoroutineExtension(this);
        }

        public override void OnLoadStart()
        {
            target = 0f;
            imageView.fillAmount = 0f;
            animationController.StartAnimation();

            coroutineExtension.Coroutine = StartCoroutine(UpdateView());
        }

        protected IEnumerator UpdateView()
        {
            while (isActiveAndEnabled)
            {
                // Each frame closes the fraction unscaledDeltaTime of the remaining gap, about
                // 1.7% per frame at 60 fps, and keeps working while game time is frozen.
                imageView.fillAmount = Mathf.Lerp(imageView.fillAmount, target, Time.unscaledDeltaTime);
                yield return waitForEndOfFrame;
            }
            yield return null;
        }

        public override void OnUpdateProgressValue(float inputValue)
        {
            // Progress holds at 0.9 until activation, so this offset lets the bar aim for 1.0.
            target = inputValue + addValue;
        }

        public override void OnComplete()
        {
            target = 1f;
            animationController.EndAnimation(null);
            coroutineExtension.Coroutine = null;
        }
    }
}
