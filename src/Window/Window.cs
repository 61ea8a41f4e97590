/*
 * Base window component: tracks whether it is open and focused, plays open and close animations
 * through its WindowAnimationController, and registers with the UiModule history. Opening adds it
 * to history at once, while closing removes it only from the end-animation callback. Open and
 * close requests for other windows are forwarded only while this one is open.
 */
using System;
using Features.Animation;
using Features.UI;
using UnityEngine;

namespace Features.Window
{
    [RequireComponent(typeof(WindowAnimationController))]
    public class Window : MonoBehaviour
    {
        [SerializeField]
        protected WindowInfo windowInfo;

        public event Action<bool> OnFocus = x => { };

        protected bool isFocused;
        protected WindowAnimationController animationController;
        protected UiModule controller;

        public bool IsFocused
        {
            get
            {
                return isFocused;
            }
            set
            {
                // Fires only on an actual change, so repeated Focus calls with the same value
                // raise nothing.
                if (isFocused != value)
                {
                    isFocused = value;

                    OnFocus.Invoke(isFocused);
                }
            }
        }

        public bool Opened { get; protected set; }

        public WindowInfo WindowInfo => windowInfo;

        protected virtual void Awake()
        {
            animationController = GetComponent<WindowAnimationController>();
        }

        public void Focus(bool focused)
        {
            IsFocused = focused;
        }

        /// <summary>
        /// Must run before Open or Close, since both use the controller; UiModule calls it right
        /// after instantiating.
        /// </summary>
        public virtual void Initialize(UiModule controller)
        {
            this.controller = controller;
        }

        public virtual void Open()
        {
            // A second Open while open is ignored, keeping one history entry per window.
            if (Opened)
            {
                return;
            }

            Opened = true;
            animationController.StartAnimation();

            controller.AddToHistory(this);
        }

        public virtual void Close(Action callback = null)
        {
            if (!Opened)
            {
                return;
            }

            Opened = false;
            // Opened turns false before the animation, so a close already under way is not
            // restarted; with a null callback only the history removal runs.
            animationController.EndAnimation(RemoveFromHistory + callback);
        }

        public virtual void Open(WindowInfo info, bool closePrevious)
        {
            if (!Opened)
            {
                return;
            }

            // With closePrevious, the next window opens only after this one's close animation
            // ends, from its callback.
            if (closePrevious)
            {
                Close(() => controller.Open(info, closePrevious));
            }
            else
            {
                controller.Open(info, closePrevious);
            }
        }

        public virtual void Close(WindowInfo info)
        {
            // A closed window forwards nothing, so buttons on a window that is fading out have no
            // effect.
            if (!Opened)
            {
                return;
            }

            controller.Close(info);
        }

        private void RemoveFromHistory()
        {
            controller.RemoveFromHistory(this);
        }
    }
}
