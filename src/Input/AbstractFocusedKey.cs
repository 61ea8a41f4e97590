/*
 * Binds a key's input action to the focus of the nearest parent Window. While that window is
 * focused, the action is enabled and Act runs on each press; otherwise the action is disabled and
 * Act is unsubscribed. Enabling subscribes to the window's focus event and syncs to its current
 * state, and disabling reverses both.
 */
using Features.Window;
using UnityEngine;
using UnityEngine.InputSystem;

namespace Features.Input
{
    public abstract class AbstractFocusedKey : AbstractKeyInput
    {
        protected Window.Window current;
        protected bool activeInput;
        /// <summary>
        /// Acts only on a real change, so Act is added to performed at most once per focus period
        /// and is never removed twice.
        /// </summary>
        protected bool Active
        {
            set
            {
                if (activeInput != value)
                {
                    activeInput = value;

                    if (activeInput)
                    {
                        OnFocus();
                    }
                    else
                    {
                        OnDefocus();
                    }
                }
            }
        }
        protected virtual void Awake()
        {
            current = GetComponentInParent<Window.Window>();
        }
        protected override void OnEnable()
        {
            current.OnFocus += HandleInput;
            HandleInput(current.IsFocused);
        }

        protected virtual void OnFocus()
        {
            InputAction.performed += Act;
            InputAction.Enable();
        }

        protected virtual void OnDefocus()
        {
            InputAction.Disable();
            InputAction.performed -= Act;
        }

        protected virtual void HandleInput(bool focus)
        {
            Active = focus;
        }
        protected override void OnDisable()
        {
            Active = false;
            current.OnFocus -= HandleInput;
        }
    }
}
