/*
 * Quits the application after a short real-time pause once the object starts, regardless of time
 * scale.
 */
using System.Collections;
using UnityEngine;

namespace Features.UI
{
    public sealed class ExitView : MonoBehaviour
    {
        [SerializeField, Range(0f, 1f)]
        private float pauseTime = 1f;

        private IEnumerator Start()
        {
            yield return new WaitForSecondsRealtime(pauseTime);

            Application.Quit();
        }
    }
}
