/*
 * Clicks its button when the base class calls Act, skipping the click while the Button component
 * is disabled.
 */
using Features.Input;
using UnityEngine;
using UnityEngine.InputSystem;
using UnityEngine.UI;

namespace Features.Window
{
    [RequireComponent(typeof(Button))]
    public class ClickOnFocusedKey : AbstractFocusedKey
    {
        protected Button button;

        protected override void Awake()
        {
            base.Awake();

            button = GetComponent<Button>();
        }

        protected override void Act(InputAction.CallbackContext context)
        {
            // A disabled Button, such as one LockButton holds back, ignores the key as it ignores
            // the pointer.
            if (button.enabled)
            {
                button.onClick.Invoke();
            }
        }
    }
}
