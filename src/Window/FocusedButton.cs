/*
 * Button base that routes clicks to OnClick only while its parent window has focus. The listener
 * is added on enable or gaining focus and removed on losing focus or disable, so background
 * windows ignore clicks.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Features.Window
{
    [RequireComponent(typeof(Button))]
    public abstract class FocusedButton : MonoBehaviour
    {
        protected Button button;
        protected Window current;

        protected abstract void OnClick();

        protected virtual void Awake()
        {
            button = GetComponent<Button>();
            current = GetComponentInParent<Window>();
        }

        protected virtual void OnEnable()
        {
            current.OnFocus += OnFocusChange;

            if (current.IsFocused)
            {
                button.onClick.AddListener(OnClick);
            }
        }

        protected virtual void OnFocusChange(bool focused)
        {
            if (focused)
            {
                button.onClick.AddListener(OnClick);
            }
            else
            {
                button.onClick.RemoveListener(OnClick);
            }
        }

        protected virtual void OnDisable()
        {
            current.OnFocus -= OnFocusChange;

            // Mirrors OnEnable: the listener was added only when focused, so the same check
            // decides its removal.
            if (current.IsFocused)
            {
                button.onClick.RemoveListener(OnClick);
            }
        }
    }
}
