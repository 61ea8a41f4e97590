/*
 * Button that opens the configured window through its parent window; with closePrevious set, the
 * parent finishes its close animation before the new window opens.
 */
using UnityEngine;

namespace Features.Window
{
    public class OpenButton : AbstractButton
    {
        [SerializeField]
        protected WindowInfo windowInfo;
        [SerializeField]
        protected bool closePrevious;

        protected Window current;

        protected override void Awake()
        {
            base.Awake();

            current = GetComponentInParent<Window>();
        }

        protected override void OnClick()
        {
            current.Open(windowInfo, closePrevious);
        }
    }
}
