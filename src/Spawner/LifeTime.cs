/*
 * Deactivates its GameObject a fixed number of seconds after each enable, which for a pooled
 * object triggers the return in ItemPool.OnDisable.
 */
using System.Collections;
using UnityEngine;

namespace Features.Spawner
{
    public sealed class LifeTime : MonoBehaviour
    {
        [SerializeField, Range(0.1f, 10f)]
        private float time = 3f;

        private Coroutine coroutine;
        private WaitForSeconds waitForSeconds;

        private void Awake()
        {
            // The wait is built once from the serialized time, so later changes to time are not
            // picked up.
            waitForSeconds = new WaitForSeconds(time);
        }

        private void OnEnable()
        {
            coroutine = StartCoroutine(Life());
        }

        private IEnumerator Life()
        {
            yield return waitForSeconds;

            gameObject.SetActive(false);

            coroutine = null;
        }

        private void OnDisable()
        {
            // An early disable stops the pending wait, so the next enable starts a fresh
            // countdown.
            if (coroutine != null)
            {
                StopCoroutine(coroutine);
                coroutine = null;
            }
        }
    }
}
