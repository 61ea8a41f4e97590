/*
 * Invokes its button's click handlers a set number of real-time seconds after each enable, so the
 * delay ignores time scale.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

namespace Features.UI
{
    [RequireComponent(typeof(Button))]
    public sealed class AutoClick : MonoBehaviour
    {
        [SerializeField, Range(0f, 10f)]
        private float time = 1f;

        private Button button;
        private WaitForSecondsRealtime waitForSeconds;

        private void Awake()
        {
            button = GetComponent<Button>();
            waitForSeconds = new WaitForSecondsRealtime(time);
        }

        private void OnEnable()
        {
            // Deactivating the object before the wait ends stops the coroutine, so no click fires
            // for that enable.
            StartCoroutine(DelayedClick());
        }

        private IEnumerator DelayedClick()
        {
            yield return waitForSeconds;

            button.onClick.Invoke();
        }
    }
}
