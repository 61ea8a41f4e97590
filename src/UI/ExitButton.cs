/*
 * Button whose click quits the application.
 */
using UnityEngine;

namespace Features.UI
{
    public class ExitButton : AbstractButton
    {
        protected override void OnClick()
        {
            Application.Quit();
        }
    }
}
