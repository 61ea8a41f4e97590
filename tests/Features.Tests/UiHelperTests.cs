/*
 * Checks small UI helpers: AutoClick and LockButton timing under a frozen time scale,
 * SelectAnimation's colour pulse, ScaleAnimation on pointer events, the exit button and exit view,
 * and CoroutineExtension stopping the coroutine it holds. Setting Time.timeScale to 0 shows which
 * parts run on real time.
 */
using System.Collections;
using Features.Animation;
using Features.Extensions;
using Features.Player;
using Features.UI;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

namespace Features.Tests
{
    public class UiHelperTests : Game
    {
        [Fact]
        public void AutoClickAndLockButtonRunOnRealTimeAfterEachEnable()
        {
            var clicks = 0;
            var auto = Make("Auto", active: false);
            auto.AddComponent<AutoClick>().GetComponent<Button>().onClick.AddListener(() => clicks++);
            var locked = Make("Locked").AddComponent<LockButton>().GetComponent<Button>();
            // With time frozen, AutoClick still clicks between 0.5 and 1.1 s after being enabled.
            Time.timeScale = 0;
            auto.SetActive(true);
            Host.Run(0.5f);
            Assert.Equal(0, clicks);
            // Once re-enabled, LockButton turns the button off and back on within 0.25 s, even at
            // time scale 0.
            Assert.True(locked.enabled);
            Host.Run(0.6f);
            Assert.Equal(1, clicks);

            locked.gameObject.SetActive(false);
            locked.gameObject.SetActive(true);
            Assert.False(locked.enabled);
            Host.Run(0.25f);
            Assert.True(locked.enabled);
        }

        [Fact]
        public void SelectionPulsesTheSelectedButtonUntilDeselected()
        {
            var pulsing = Make("Pulsing", active: false);
            // The image starts black, so the pulse shows as a rise in red.
            pulsing.AddComponent<Image>().color = new Color(0, 0, 0);
            pulsing.AddComponent<SelectAnimation>();
            pulsing.SetActive(true);
            // ButtonSelectOnEnable takes the selection when it is enabled.
            var other = Make("Other").AddComponent<ButtonSelectOnEnable>();
            Assert.Same(other.gameObject, EventSystem.current.currentSelectedGameObject);

            pulsing.GetComponent<Button>().Select();
            Host.Run(0.25f);
            var image = pulsing.GetComponent<Image>();
            // A quarter second after selection the red is mid-pulse. Re-enabling the other button
            // takes the selection away, and within 2 s the colour fades back to 0 and holds there.
            Assert.InRange(image.color.r, 0.2f, 0.8f);
            other.gameObject.SetActive(false);
            other.gameObject.SetActive(true);
            Assert.Same(other.gameObject, EventSystem.current.currentSelectedGameObject);
            Host.Run(2);
            var ended = image.color.r;
            Assert.Equal(0, ended, 1);
            Host.Run(0.5f);
            Assert.Equal(ended, image.color.r);
        }

        [Fact]
        public void ScaleAnimationGrowsOnHoverAndReturnsOnExitOrPress()
        {
            var scaled = Make("Scaled").AddComponent<ScaleAnimation>();
            Host.PointerEnter(scaled.gameObject);
            Host.Run(1.1f);
            // Hovering grows the scale to 1.1 and leaving returns it to 1. A press while hovering
            // also returns it to 1.
            Assert.Equal(1.1f, scaled.transform.localScale.x, 3);
            Host.PointerExit(scaled.gameObject);
            Host.Run(1.1f);
            Assert.Equal(1, scaled.transform.localScale.x, 3);
            Host.PointerEnter(scaled.gameObject);
            Host.Run(0.5f);
            Host.PointerDown(scaled.gameObject);
            Host.Run(1.1f);
            Assert.Equal(1, scaled.transform.localScale.x, 3);
        }

        [Fact]
        public void ExitButtonQuits()
        {
            Host.Click(Make("Exit").AddComponent<ExitButton>().gameObject);
            Assert.True(Host.QuitRequested);
        }

        [Fact]
        public void ExitViewQuitsAfterItsPause()
        {
            Make("ExitView").AddComponent<ExitView>();
            // The exit view quits between 0.5 and 1.1 s after it appears.
            Host.Run(0.5f);
            Assert.False(Host.QuitRequested);
            Host.Run(0.6f);
            Assert.True(Host.QuitRequested);
        }

        /// <summary>
        /// Each coroutine counts a or b once per frame, so the test can see which one still runs.
        /// </summary>
        private sealed class Owner : MonoBehaviour
        {
            public int a, b;

            public IEnumerator Count(bool first)
            {
                while (true)
                {
                    _ = first ? a++ : b++;
                    yield return null;
                }
            }
        }

        [Fact]
        public void CoroutineExtensionStopsTheCoroutineItHeld()
        {
            var owner = Make("Owner").AddComponent<Owner>();
            var extension = new CoroutineExtension(owner);
            extension.Coroutine = owner.StartCoroutine(owner.Count(true));
            // Setting Coroutine again stops the one held before: a stays at 1, counted when
            // StartCoroutine ran the first step.
            extension.Coroutine = owner.StartCoroutine(owner.Count(false));
            Host.Run(0.1f);
            Assert.Equal(1, owner.a);
            // Stop ends the coroutine it holds, so b no longer grows.
            extension.Stop();
            var b = owner.b;
            Host.Run(0.1f);
            Assert.Equal(b, owner.b);
        }
    }
}
