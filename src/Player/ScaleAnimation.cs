/*
 * Grows a UI element to hoverScale times its original size while the pointer is over it, and
 * shrinks it back on exit or press. Each pointer event stops any running scale coroutine before
 * starting a new one, so only one coroutine changes the scale at a time.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.EventSystems;

namespace Features.Player
{
    public class ScaleAnimation : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler, IPointerDownHandler
    {
        [SerializeField] float hoverScale = 1.1f;
        [SerializeField] float scaleTime = 1f;

        private Vector3 originalScale;
        private AnimationCurve curve = AnimationCurve.EaseInOut(0, 0, 1, 1);

        private Coroutine scaleCoroutine;

        private void Awake()
        {
            // Recorded once, so both targets stay fixed even while a scale change is in progress.
            originalScale = transform.localScale;
        }

        public void OnPointerEnter(PointerEventData eventData)
        {
            if (scaleCoroutine is not null)
            {
                StopCoroutine(scaleCoroutine);
                scaleCoroutine = null;
            }

            scaleCoroutine = StartCoroutine(ScaleTo(originalScale * hoverScale));
        }
        public void OnPointerExit(PointerEventData eventData)
        {
            if (scaleCoroutine is not null)
            {
                StopCoroutine(scaleCoroutine);
                scaleCoroutine = null;
            }

            scaleCoroutine = StartCoroutine(ScaleTo(originalScale));
        }

        public void OnPointerDown(PointerEventData eventData)
        {
            OnPointerExit(eventData);
        }

        private IEnumerator ScaleTo(Vector3 targetScale, float speed = 1f)
        {
            var elapsed = 0f;

            while(elapsed < scaleTime)
            {
                // Each frame lerps from the current scale, not the starting one, so the curve
                // value acts as a per-frame fraction; at elapsed 0 the curve gives 0 and nothing
                // moves.
                transform.localScale = Vector3.Lerp(transform.localScale, targetScale, curve.Evaluate(elapsed / scaleTime));

                // Unscaled time keeps the effect working while the game is paused.
                elapsed += Time.unscaledDeltaTime * speed;

                yield return null;
            }

            transform.localScale = targetScale;

            scaleCoroutine = null;
        }
    }
}
