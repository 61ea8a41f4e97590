/*
 * Briefly flips a target's active state and restores it after pauseTime real seconds, so with
 * isActive true, Play hides the target and then shows it again.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Features.Animation
{
    public sealed class PauseEnableAnimation : MonoBehaviour, StartAnimation
    {
        [SerializeField, Range(0f, 1f)] float pauseTime = 1F;
        [SerializeField] GameObject target;

        [SerializeField, HideInInspector] bool isActive = true;

        private WaitForSecondsRealtime waitForSeconds;

        private void Awake()
        {
            waitForSeconds = new WaitForSecondsRealtime(pauseTime);
        }

        public void Play() 
        { 
            target.SetActive(!isActive);

            StartCoroutine(DelayedEnable());
        }

        private IEnumerator DelayedEnable()
        {
            // Real time keeps the wait running while time scale is zero.
            yield return waitForSeconds; 

            target.SetActive(isActive);
        }
    }
}
