/*
 * Fades a CanvasGroup's alpha from a start value to a target value over duration seconds of
 * unscaled time, after an optional real-time delay, so fades keep running while time scale is
 * zero. Subclasses either call Play, which starts Fade as a coroutine, or yield Fade directly.
 * Awake must run first because it fetches the group and builds the delay from startDelayTime.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

namespace Features.Animation
{
    [RequireComponent(typeof(CanvasGroup))]
    public abstract class FadeCanvasAnimation : MonoBehaviour
    {
        [SerializeField, Range(0, 1)] protected float duration = 0.5f;
        [SerializeField, Range(0, 1)] protected float startDelayTime;
        protected float elapsedTime;

        protected CanvasGroup canvasGroup;

        protected Coroutine coroutine;

        protected WaitForEndOfFrame delay = new();

        protected WaitForSecondsRealtime startDelay;

        protected virtual void Awake()
        {
            startDelay = new(startDelayTime);

            canvasGroup = GetComponent<CanvasGroup>();
        }

        protected virtual void Play(float startValue = 0, float targetValue = 1)
        {
            if (!gameObject.activeSelf) return;
            // Asking for the alpha already shown does nothing.
            if (targetValue == canvasGroup.alpha) return;

            if (coroutine is not null)
            {
                StopCoroutine(coroutine);
                // Restarting from the current alpha keeps a reversed fade from jumping back to
                // startValue.
                startValue = canvasGroup.alpha;
            }
            
            coroutine = StartCoroutine(Fade(startValue, targetValue));
        }

        protected IEnumerator Fade(float startValue = 0, float targetValue = 1)
        {
            canvasGroup.alpha = startValue;

            elapsedTime = 0f;

            yield return startDelay;

            while (elapsedTime < duration)
            {
                elapsedTime += Time.unscaledDeltaTime;

                // Example: with duration 0.5, after 0.25 s of real time the alpha is halfway
                // between start and target.
                canvasGroup.alpha = Mathf.Lerp(startValue, targetValue, elapsedTime / duration);

                yield return delay;
            }

            // Also covers a zero duration, where the loop never runs.
            canvasGroup.alpha = targetValue; 

            coroutine = null;
        }
    }
}
