/*
 * Plays the animation controller's start animations when the parent window gains focus and its end
 * animations when it loses focus, listening only while enabled.
 */
using Features.Animation;
using Features.Window;
using UnityEngine;

namespace Features.UI
{
    public class FocusHider : WindowAnimationController
    {
        protected Window.Window current;

        protected override void Awake()
        {
            base.Awake();

            // Searched from this object upward, so the component can sit on the window itself or
            // any child.
            current = GetComponentInParent<Window.Window>();
        }

        protected virtual void OnEnable()
        {
            current.OnFocus += HandleInput;
        }

        protected virtual void HandleInput(bool focus)
        {
            if (focus)
            {
                startAnimations.ForEach(anim => anim.Play());
            }
            else
            {
                endAnimations.ForEach(anim => anim.PlayEnd());
            }
        }

        protected virtual void OnDisable()
        {
            current.OnFocus -= HandleInput;
        }
    }
}
