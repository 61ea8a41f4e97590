/*
 * Button that has its parent window ask the UI module to close it, which also closes every window
 * above it.
 */
using UnityEngine;

namespace Features.Window
{
    public class CloseButton : AbstractButton
    {
        protected Window current;

        protected override void Awake()
        {
            base.Awake();

            current = GetComponentInParent<Window>();
        }

        protected override void OnClick()
        {
            current.Close(current.WindowInfo);
        }
    }
}
