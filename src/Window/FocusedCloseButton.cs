using UnityEngine;

namespace Features.Window
{
    /// <summary>
    /// Focus-gated button that closes its parent window through the UI module.
    /// </summary>
    public class FocusedCloseButton : FocusedButton
    {
        protected override void OnClick()
        {
            current.Close(current.WindowInfo);
        }
    }
}
