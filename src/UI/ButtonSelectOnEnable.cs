/*
 * Selects its button in the event system every time the object is enabled, giving keyboard or
 * gamepad navigation a starting point.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Features.UI
{
    [RequireComponent(typeof(Button))]
    public sealed class ButtonSelectOnEnable : MonoBehaviour
    {
        private Button button;

        private void Awake()
        {
            button = GetComponent<Button>();
        }

        private void OnEnable()
        {
            button.Select();
        }
    }
}
