using System.Collections;
using UnityEngine;
using UnityEngine.UI;

namespace Features.UI
{
    [RequireComponent(typeof(Button))]
    public class LockButton : MonoBehaviour
    {
        /// <summary>
        /// The button ignores clicks for startDelay seconds after each enable, so a press carried
        /// over from the previous screen does not hit it.
        /// </summary>
        [SerializeField, Range(0f, 5f)]
        private float startDelay = 0.2f;

        private WaitForSecondsRealtime delay;
        private Button button;

        private void Awake()
        {
            button = GetComponent<Button>();
        }

        private void OnEnable()
        {
            // Button.enabled gates interaction. Click-on-key components check the same flag.
            button.enabled = false;

            // A wait cut short by a disable keeps its old deadline, so each enable makes a new one.
            delay = new WaitForSecondsRealtime(startDelay);
            StartCoroutine(DelayedEnable());
        }

        private IEnumerator DelayedEnable()
        {
            // Realtime waiting is used, so the lock also expires while the game is paused.
            yield return delay;

            button.enabled = true;
        }
    }
}
