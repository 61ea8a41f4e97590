/*
 * Closes the window as soon as it loses focus while still open, such as when another window is
 * opened over it.
 */
namespace Features.Window
{
    public class CloseOnDefocus : AbstractFocusChange
    {
        protected override void OnFocusChange(bool focused)
        {
            if (!focused && current.Opened)
            {
                current.Close(current.WindowInfo);
            }
        }
    }
}
