/*
 * Fires the Animator's "start" trigger from Play and its "end" trigger from PlayEnd, serving both
 * the opening and closing animation roles.
 */
using UnityEngine;

namespace Features.Animation
{
    public class AnimationAppear : MonoBehaviour, StartAnimation, EndAnimation
    {
        [SerializeField] Animator animator;

        private readonly string startKey = "start";
        private readonly string endKey = "end";

        public void Play() => animator.SetTrigger(startKey);

        public void PlayEnd() => animator.SetTrigger(endKey);
    }
}
