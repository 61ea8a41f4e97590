/*
 * Clicks its button when the AbstractKeyInput base calls Act, but only while the Button component
 * is enabled.
 */
using UnityEngine;
using UnityEngine.InputSystem;
using UnityEngine.UI;

namespace Features.Window
{
    [RequireComponent(typeof(Button))]
    public class ClickOnKey : AbstractKeyInput
    {
        protected Button button;

        protected void Awake()
        {
            button = GetComponent<Button>();
        }

        protected override void Act(InputAction.CallbackContext context)
        {
            if (button.enabled)
            {
                button.onClick.Invoke();
            }
        }
    }
}
