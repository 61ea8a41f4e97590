using UnityEngine;

namespace Features.Window
{
    /// <summary>
    /// Focus-gated button that opens the configured window from its parent window, optionally
    /// closing the parent first.
    /// </summary>
    public class FocusedOpenButton : FocusedButton
    {
        [SerializeField]
        protected WindowInfo windowInfo;
        [SerializeField]
        protected bool closePrevious;

        protected override void OnClick()
        {
            current.Open(windowInfo, closePrevious);
        }
    }
}
