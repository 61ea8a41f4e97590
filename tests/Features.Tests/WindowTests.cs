/*
 * Xunit tests that drive the window system through a simulated host. Each test builds window
 * prefabs with button parts, clicks them or calls the UI directly, and advances time with
 * Host.Run. It then asserts the open windows, the history order and which window holds focus. The
 * timings encode the expected animation lengths: an open settles within 0.1 s, and a close leaves
 * its object active past 0.25 s but has finished by 0.75 s. Most tests assume a Menu window is
 * already open and focused when they begin.
 */
using System.Collections.Generic;
using Features.Animation;
using Features.UI;
using Features.Window;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.InputSystem;
using UnityEngine.UI;
using Xunit;

namespace Features.Tests
{
    public class WindowTests : Game
    {
        /// <summary>
        /// Builds the stack Menu, Settings, Credits by clicks. It then checks that focus passes
        /// back before the closing window is deactivated, and that reopening a lower window
        /// reorders the history instead of duplicating it.
        /// </summary>
        [Fact]
        public void OpenAndCloseButtonsStackWindowsAndHandBackTheFocus()
        {
            AddWindow(WindowInfo.Settings, w =>
            {
                Part<OpenButton>(w, "ToCredits", ("windowInfo", WindowInfo.Credits));
                Part<CloseButton>(w, "CloseSettings");
            });
            AddWindow(WindowInfo.Credits, w => Part<CloseButton>(w, "CloseCredits"));
            Part<OpenButton>(Find("Menu(Clone)"), "ToSettings", ("windowInfo", WindowInfo.Settings));
            // A second click while Settings loads makes no second Settings.
            Host.Click(Find("ToSettings"));
            // Both clicks land before any time passes, so the open from the first click is still
            // pending; the assertion below expects only one Settings in the list.
            Host.Click(Find("ToSettings"));
            Host.Run(0.1f);

            Host.Click(Find("ToCredits"));
            Host.Run(0.1f);
            Assert.Equal(new[] { WindowInfo.Menu, WindowInfo.Settings, WindowInfo.Credits }, OpenWindows());
            Assert.Equal(WindowInfo.Credits, Focused.WindowInfo);

            var credits = Find("Credits(Clone)");
            Host.Click(Find("CloseCredits"));
            // At 0.25 s the close is still animating, yet focus has already moved to Settings and
            // the Credits object remains active.
            Host.Run(0.25f);
            Assert.Equal(WindowInfo.Settings, Focused.WindowInfo);
            Assert.True(credits.activeSelf);
            // At 0.75 s in total the close has finished: the object is deactivated, not destroyed,
            // since the reference is still usable.
            Host.Run(0.5f);
            Assert.False(credits.activeSelf);
            Assert.Equal(new[] { WindowInfo.Menu, WindowInfo.Settings }, OpenWindows());

            // A window already open lower in the history moves to the top.
            Host.Click(Find("ToCredits"));
            Host.Run(0.1f);
            Host.Click(Find("ToSettings"));
            Host.Run(0.1f);
            // Settings sat below Credits, so opening it again moves it to the end of the history
            // list, which is ordered from bottom to top.
            Assert.Equal(new[] { WindowInfo.Menu, WindowInfo.Credits, WindowInfo.Settings }, History());
            Assert.Equal(WindowInfo.Settings, Focused.WindowInfo);
            Host.Click(Find("CloseSettings"));
            Host.Run(1);
            Assert.Equal(new[] { WindowInfo.Menu, WindowInfo.Credits }, History());
            Assert.Equal(WindowInfo.Credits, Focused.WindowInfo);
        }

        /// <summary>
        /// Reads the private windowHistory list and maps each window to its WindowInfo, keeping the
        /// list order, so index 0 is the bottom of the stack.
        /// </summary>
        private static List<WindowInfo> History() => Field<List<Features.Window.Window>>(Ui, "windowHistory").ConvertAll(w => w.WindowInfo);

        [Fact]
        public void OpenButtonWithClosePreviousOpensTheNextWindowAfterThisOneClosed()
        {
            // With closePrevious set, Credits waits for Settings to finish closing. At 0.25 s
            // Settings is already gone from the open list while Credits has not yet appeared; by
            // 0.75 s Credits is open and focused.
            AddWindow(WindowInfo.Settings, w => Part<OpenButton>(w, "ToCredits", ("windowInfo", WindowInfo.Credits), ("closePrevious", true)));
            Ui.Open(WindowInfo.Settings, false);
            Host.Run(0.1f);

            Host.Click(Find("ToCredits"));
            Host.Run(0.25f);
            Assert.Equal(new[] { WindowInfo.Menu }, OpenWindows());
            Host.Run(0.5f);
            Assert.Equal(new[] { WindowInfo.Menu, WindowInfo.Credits }, OpenWindows());
            Assert.Equal(WindowInfo.Credits, Focused.WindowInfo);
        }

        [Fact]
        public void FocusedButtonsAreInertWhileTheirWindowLacksFocus()
        {
            AddWindow(WindowInfo.Settings, w =>
            {
                Part<FocusedOpenButton>(w, "ToExit", ("windowInfo", WindowInfo.Exit));
                Part<FocusedCloseButton>(w, "CloseSettings");
            });
            Ui.Open(WindowInfo.Settings, false);
            Host.Run(0.1f);
            Ui.Open(WindowInfo.Credits, false);
            Host.Run(0.1f);

            Host.Click(Find("ToExit"));
            Host.Click(Find("CloseSettings"));
            Host.Run(0.1f);
            Assert.Equal(new[] { WindowInfo.Menu, WindowInfo.Settings, WindowInfo.Credits }, OpenWindows());

            Ui.Close(WindowInfo.Credits);
            Host.Run(1);
            Host.Click(Find("ToExit"));
            Host.Run(0.1f);
            Assert.Equal(WindowInfo.Exit, Focused.WindowInfo);
            Ui.Close(WindowInfo.Exit);
            // No Run separates Close(Exit) from this click, so the test requires focus to return
            // to Settings within the Close call itself.
            Host.Click(Find("CloseSettings"));
            Host.Run(1);
            Assert.Equal(new[] { WindowInfo.Menu }, OpenWindows());
        }

        [Fact]
        public void CloseOnDefocusClosesItsWindowWhenAnotherTakesTheFocus()
        {
            AddWindow(WindowInfo.Settings, w => w.AddComponent<CloseOnDefocus>());
            AddWindow(WindowInfo.Credits, w => w.AddComponent<CloseOnDefocus>());
            Ui.Open(WindowInfo.Pause, false);
            Host.Run(0.1f);
            Ui.Open(WindowInfo.Settings, false);
            Host.Run(0.1f);
            Ui.Open(WindowInfo.Credits, false);
            Host.Run(1);
            Assert.Equal(new[] { WindowInfo.Menu, WindowInfo.Pause, WindowInfo.Credits }, OpenWindows());
            Assert.Equal(WindowInfo.Credits, Focused.WindowInfo);

            // Settings was loaded before, so it opens without a load.
            Ui.Open(WindowInfo.Settings, false);
            Host.Run(1);
            Assert.Equal(new[] { WindowInfo.Menu, WindowInfo.Pause, WindowInfo.Settings }, History());
            Assert.Equal(WindowInfo.Settings, Focused.WindowInfo);
        }

        [Fact]
        public void OpeningAWindowInTheHistoryClosesTheOnesAboveAndCloseAllEndsWhenAllClosed()
        {
            Ui.Open(WindowInfo.Settings, false);
            Host.Run(0.1f);
            Ui.Open(WindowInfo.Credits, false);
            Host.Run(0.1f);
            Ui.Open(WindowInfo.Menu);
            Host.Run(1);
            Assert.Equal(new[] { WindowInfo.Menu }, OpenWindows());
            Assert.Equal(WindowInfo.Menu, Focused.WindowInfo);

            Ui.Open(WindowInfo.Settings, false);
            Host.Run(0.1f);
            var closing = Ui.CloseAll();
            Host.Run(0.6f);
            // 0.6 s is not enough for the close to end; by 1.2 s the returned task has completed,
            // no windows remain open and nothing holds focus.
            Assert.False(closing.IsCompleted);
            Host.Run(0.6f);
            Assert.True(closing.IsCompleted);
            Assert.Empty(OpenWindows());
            Assert.Null(Focused);
        }

        [Fact]
        public void ClickSelectOnEnableSelectsAndClicksTheButtonAtSelectIndex()
        {
            AddWindow(WindowInfo.Settings, w =>
            {
                w.AddComponent<ClickSelectOnEnable>();
                Part<Button>(w, "First");
                Part<OpenButton>(w, "Second", ("windowInfo", WindowInfo.Credits));
            });
            Ui.SelectIndex = 1;
            Ui.Open(WindowInfo.Settings, false);
            Host.Run(0.5f);
            Assert.Same(Find("Second"), EventSystem.current.currentSelectedGameObject);
            Assert.Equal(WindowInfo.Credits, Focused.WindowInfo);
        }

        [Fact]
        public void WindowTriggerOpensItsWindowWhenSomethingLeavesIt()
        {
            // Both colliders start at the origin and overlap. Moving the body to y = 5 puts it
            // well outside the trigger's default 1x1 box, and the exit opens Credits. Afterwards
            // Credits is the only open window, so Menu is closed as well.
            Make("Trigger").AddComponent<BoxCollider2D>().gameObject.AddComponent<Player.WindowTrigger>();
            Host.Set(Find("Trigger").GetComponent<Player.WindowTrigger>(), "info", WindowInfo.Credits);
            var body = Make("Body").AddComponent<BoxCollider2D>();
            Host.Run(0.1f);
            Assert.Equal(WindowInfo.Menu, Focused.WindowInfo);

            body.transform.position = new Vector3(0, 5, 0);
            Host.Run(1);
            Assert.Equal(new[] { WindowInfo.Credits }, OpenWindows());
        }

        [Fact]
        public void InputDeviceIgnoresAMouse()
        {
            var changes = new List<string>();
            Ui.OnInputDeviceChange += device => changes.Add(device.name);
            Ui.InputDevice = new InputDevice("Keyboard");
            Ui.InputDevice = new InputDevice("Mouse");
            Assert.Equal("Keyboard", Ui.InputDevice.name);
            Assert.Equal(new[] { "Keyboard" }, changes);
        }
    }
}
