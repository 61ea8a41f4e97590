/*
 * Base for window components that react to focus: they listen to the window's focus event while
 * enabled, and each enable reports the current state at once.
 */
using UnityEngine;

namespace Features.Window
{
    [RequireComponent(typeof(Window))]
    public abstract class AbstractFocusChange : MonoBehaviour
    {
        protected Window current;

        protected abstract void OnFocusChange(bool focused);

        protected virtual void Awake()
        {
            current = GetComponent<Window>();
        }

        protected virtual void OnEnable()
        {
            current.OnFocus += OnFocusChange;

            OnFocusChange(current.IsFocused);
        }

        protected virtual void OnDisable()
        {
            current.OnFocus -= OnFocusChange;
        }
    }
}
