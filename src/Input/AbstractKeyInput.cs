using UnityEngine;
using UnityEngine.InputSystem;

namespace Features
{
    /// <summary>
    /// Key input that acts on its action while enabled.
    /// </summary>
    public abstract class AbstractKeyInput : MonoBehaviour
    {
        [SerializeField]
        private InputAction inputAction;

        protected InputAction InputAction => inputAction;

        protected abstract void Act(InputAction.CallbackContext context);

        protected virtual void OnEnable()
        {
            InputAction.performed += Act;
            InputAction.Enable();
        }

        protected virtual void OnDisable()
        {
            InputAction.Disable();
            InputAction.performed -= Act;
        }
    }
}
