/*
 * Shows and hides the window's GameObject. StartAnimation cancels any pending close, activates the
 * object and calls Play on every StartAnimation child found in Awake. EndAnimation calls PlayEnd
 * on every EndAnimation child, then after endAnimationDelay of real time runs the callback and
 * deactivates the object. Children added after Awake are not included.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Features.Animation
{
    public class WindowAnimationController : MonoBehaviour
    {
        #region Params
        [SerializeField, Range(0f, 2f)] protected float endAnimationDelay = 0.5f;
        #endregion

        #region Local Params
        protected WaitForSecondsRealtime endDelay;
        protected Coroutine coroutine;

        protected List<StartAnimation> startAnimations = new List<StartAnimation>();
        protected List<EndAnimation> endAnimations = new List<EndAnimation>();
        #endregion

        #region Methods
        protected virtual void Awake()
        {
            // Created once from endAnimationDelay and measured in real time, so the close delay
            // also runs while Time.timeScale is 0.
            endDelay = new WaitForSecondsRealtime(endAnimationDelay);
            startAnimations.AddRange(GetComponentsInChildren<StartAnimation>());
            endAnimations.AddRange(GetComponentsInChildren<EndAnimation>());
        }

        public virtual void StartAnimation()
        {
            if (coroutine != null)
            {
                StopCoroutine(coroutine);
                coroutine = null;
            }
            gameObject.SetActive(true);
            startAnimations.ForEach(anim => anim.Play());
        }

        public virtual void EndAnimation(Action callback = null)
        {
            endAnimations.ForEach(anim => anim.PlayEnd());
            // A second call before the delay ends replaces the earlier close, so a reopen cancels
            // the only one left.
            if (coroutine != null)
            {
                StopCoroutine(coroutine);
            }
            coroutine = StartCoroutine(Delay(callback));
        }

        protected IEnumerator Delay(Action callback = null)
        {
            yield return endDelay;
            // The callback runs while the object is still active, just before it is deactivated.
            callback?.Invoke();
            gameObject.SetActive(false);
            coroutine = null;
        }
        #endregion
    }
}
