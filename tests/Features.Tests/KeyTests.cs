/*
 * Checks the parts that turn keys into button clicks: ClickOnKey presses its Button from an input
 * action, and ClickOnFocusedKey does so only while its window has focus.
 */
using Features.UI;
using Features.Window;
using UnityEngine;
using UnityEngine.InputSystem;
using UnityEngine.UI;
using Xunit;

namespace Features.Tests
{
    public class KeyTests : Game
    {
        [Fact]
        public void ClickOnKeyClicksItsButtonUnlessTheButtonOrItIsDisabled()
        {
            var clicks = 0;
            var key = Make("Key", active: false).AddComponent<ClickOnKey>();
            key.gameObject.AddComponent<LockButton>();
            key.GetComponent<Button>().onClick.AddListener(() => clicks++);
            Host.Set(key, "inputAction", new InputAction(binding: "<Keyboard>/space"));
            key.gameObject.SetActive(true);

            // A press right after enabling is ignored because the LockButton keeps the button off
            // for a moment, and after 0.25 s a press clicks. Disabling the key component stops
            // further clicks.
            Host.Press("<Keyboard>/space");
            Assert.Equal(0, clicks);
            Host.Run(0.25f);
            Host.Press("<Keyboard>/space");
            Assert.Equal(1, clicks);
            key.enabled = false;
            Host.Press("<Keyboard>/space");
            Assert.Equal(1, clicks);
        }

        [Fact]
        public void ClickOnFocusedKeyAnswersOnlyWhileItsWindowIsFocused()
        {
            var escape = new InputAction(binding: "<Keyboard>/escape");
            // The Settings window is built with a Back part bound to escape.
            AddWindow(WindowInfo.Settings, w => Part<ClickOnFocusedKey>(w, "Back", ("inputAction", escape)));
            Ui.Open(WindowInfo.Settings, false);
            Host.Run(0.1f);
            var clicks = 0;
            Find("Back").GetComponent<Button>().onClick.AddListener(() => clicks++);

            Host.Press("<Keyboard>/escape");
            // Credits opened over Settings takes the focus, so the second escape is ignored.
            // Closing Credits gives the focus back, and escape clicks again, which brings the
            // count from 1 to 2.
            Ui.Open(WindowInfo.Credits, false);
            Host.Run(0.1f);
            Host.Press("<Keyboard>/escape");
            Assert.Equal(1, clicks);
            Ui.Close(WindowInfo.Credits);
            Host.Press("<Keyboard>/escape");
            Assert.Equal(2, clicks);
        }
    }
}
