/*
 * Pulses a Button's image between its starting color and selectColor while the button holds UI
 * selection. OnSelect and Select start a single looping coroutine, while OnDeselect and Deselect
 * only raise a flag. The loop then finishes its current cycle and clears its handle. Each enable
 * waits pauseTime of real time, then starts the pulse if the event system already has this button
 * selected.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Features.Animation
{
    [RequireComponent(typeof(Button))]
    public sealed class SelectAnimation : MonoBehaviour, ISelectHandler, IDeselectHandler
    {
        #region Params
        /// <summary>
        /// Seconds per one-way fade; each fade ends with a pauseTime wait, so with defaults a full
        /// pulse takes 2 × (0.5 + 0.4) = 1.8 s.
        /// </summary>
        [SerializeField, Range(0.1f, 1f)] private float animTime = 0.5f;
        [SerializeField, Range(0.1f, 1f)] private float pauseTime = 0.4f;
        [SerializeField] private Color selectColor = Color.white;
        #endregion

        #region Local Params
        private Coroutine coroutine;
        private Color color;
        private WaitForSecondsRealtime waitForSeconds;
        private bool endAnimation;
        private Button button;
        private EventSystem eventSystem;
        private Image image;
        #endregion

        #region Methods

        private void Awake()
        {
            button = GetComponent<Button>();
            image = button.image;
            color = image.color;
            // Built once, so later pauseTime changes are ignored; real time keeps the pulse
            // running when Time.timeScale is 0.
            waitForSeconds = new WaitForSecondsRealtime(pauseTime);
            eventSystem = EventSystem.current;
        }

        //Чтобы избежать бага с первой подсветкой кнопки
        private void OnEnable()
        {
            StartCoroutine(Delay());
        }

        private IEnumerator Delay()
        {
            yield return waitForSeconds;
            if (eventSystem.currentSelectedGameObject == button.gameObject)
                Select();
        }

        private IEnumerator Animation()
        {
            // The flag is read only between full cycles, so a deselect mid-pulse still fades back
            // to the original color before stopping.
            while (isActiveAndEnabled && endAnimation == false)
            {
                yield return Fade(color, selectColor);
                yield return Fade(selectColor, color);
            }

            coroutine = null;
        }

        private IEnumerator Fade(Color start, Color target)
        {
            var time = 0f;

            while (time < animTime)
            {
                image.color = Color.Lerp(start, target, time / animTime);
                yield return null;
                time += Time.unscaledDeltaTime;
            }

            yield return waitForSeconds;
        }

        public void Deselect()
        {
            endAnimation = true;
        }

        public void Select()
        {
            endAnimation = false;
            if (coroutine == null)
                coroutine = StartCoroutine(Animation());
        }

        public void OnSelect(BaseEventData eventData)
        {
            Select();
        }

        public void OnDeselect(BaseEventData eventData)
        {
            Deselect();
        }

        private void OnDisable()
        {
            coroutine = null;
        }
        #endregion
    }
}
