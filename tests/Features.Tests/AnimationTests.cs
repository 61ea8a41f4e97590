/*
 * Tests for the window animation components, run on the host frame by frame. Each test builds a
 * window prefab with AddWindow, opens or closes it through Ui and lets time pass with Host.Run or
 * Host.Frame. It then checks a CanvasGroup's alpha, an Animator's flags or whether an object is
 * active. The ranges only bound each animation's progress, so the exact curves stay free.
 */
using System.Collections.Generic;
using System.Linq;
using Features.Animation;
using Features.UI;
using UnityEngine;
using Xunit;

namespace Features.Tests
{
    public class AnimationTests : Game
    {
        [Fact]
        public void WindowFadesInAndOutInUnscaledTimeAndHidesAfterItsDelay()
        {
            AddWindow(WindowInfo.Settings, w =>
            {
                var fade = Make("Fade", w);
                fade.AddComponent<FadeInCanvasAnimation>();
                fade.AddComponent<FadeOutCanvasAnimation>();
            });
            // With a time scale of 0, scaled waits never end, so a fade that still reaches full
            // alpha must run on unscaled time.
            Time.timeScale = 0;
            Ui.Open(WindowInfo.Settings, false);
            Host.Run(0.3f);
            var canvas = Find("Fade").GetComponent<CanvasGroup>();
            Assert.InRange(canvas.alpha, 0.2f, 0.8f);
            Host.Run(0.3f);
            // The alpha is mid-range at 0.3 seconds and 1 by 0.6 seconds, so the fade-in takes
            // more than 0.3 and at most 0.6 seconds.
            Assert.Equal(1, canvas.alpha);

            Ui.Close(WindowInfo.Settings);
            Host.Run(0.25f);
            Assert.InRange(canvas.alpha, 0.2f, 0.8f);
            Host.Run(0.3f);
            Assert.Equal(0, canvas.alpha);
            // Once the fade-out ends, the window clone is deactivated.
            Assert.False(Find("Settings(Clone)").activeSelf);

            // Reopening while the close fade runs must cancel the pending hide, so the window ends
            // active at full alpha.
            Ui.Open(WindowInfo.Settings, false);
            Host.Run(0.1f);
            Ui.Close(WindowInfo.Settings);
            Host.Run(0.25f);
            Ui.Open(WindowInfo.Settings, false);
            Host.Run(1);
            Assert.True(Find("Settings(Clone)").activeSelf);
            Assert.Equal(1, canvas.alpha);
        }

        [Fact]
        public void AnimationAppearSetsItsStartAndEndTriggers()
        {
            AddWindow(WindowInfo.Settings, w =>
            {
                var appear = Make("Appear", w);
                Host.Set(appear.AddComponent<AnimationAppear>(), "animator", appear.AddComponent<Animator>());
            });
            Ui.Open(WindowInfo.Settings, false);
            Host.Run(0.1f);
            var animator = Find("Appear").GetComponent<Animator>();
            Assert.True(animator.GetBool("start"));
            Assert.False(animator.GetBool("end"));
            Ui.Close(WindowInfo.Settings);
            // This is checked without running a frame, so the end trigger must be set during Close
            // itself.
            Assert.True(animator.GetBool("end"));
        }

        [Fact]
        public void ClipAnimationPulsesWhileEnabled()
        {
            AddWindow(WindowInfo.Settings, w => Make("Clip", w).AddComponent<ClipAnimation>());
            Ui.Open(WindowInfo.Settings, false);
            Host.Run(0.05f);
            var canvas = Find("Clip").GetComponent<CanvasGroup>();
            var alphas = new List<float>();
            // Over 128 frames, the alpha must reach 1 within the first 64, 0 within frames 32 to
            // 95, and 1 again within the last 64.
            for (int i = 0; i < 128; i++)
            {
                Host.Frame();
                alphas.Add(canvas.alpha);
            }
            Assert.Equal(1, alphas.Take(64).Max());
            Assert.Equal(0, alphas.Skip(32).Take(64).Min());
            Assert.Equal(1, alphas.Skip(64).Max());

            Find("Clip").GetComponent<ClipAnimation>().enabled = false;
            // After disabling, the alpha must stay fixed: its value after 1.1 seconds equals its
            // value 0.3 seconds later.
            Host.Run(1.1f);
            var stopped = canvas.alpha;
            Host.Run(0.3f);
            Assert.Equal(stopped, canvas.alpha);
        }

        [Fact]
        public void PauseEnableAnimationFlipsItsTargetAndRestoresIt()
        {
            // The target is off at 0.25 seconds and on again by 0.75, and the pauseTime of 0.5
            // lies between the two checks.
            AddWindow(WindowInfo.Settings, w => Part<PauseEnableAnimation>(w, "Pause", ("target", Make("Target", w)), ("pauseTime", 0.5f)));
            Ui.Open(WindowInfo.Settings, false);
            Host.Run(0.25f);
            Assert.False(Find("Target").activeSelf);
            Host.Run(0.5f);
            Assert.True(Find("Target").activeSelf);
        }

        [Fact]
        public void FocusHiderPlaysItsChildrensAnimationsOnFocusChanges()
        {
            AddWindow(WindowInfo.Settings, w =>
            {
                var hider = Make("Hider", w);
                var fade = Make("Hidden", hider);
                fade.AddComponent<FadeInCanvasAnimation>();
                fade.AddComponent<FadeOutCanvasAnimation>();
                hider.AddComponent<FocusHider>();
            });
            Ui.Open(WindowInfo.Settings, false);
            Host.Run(1);
            var canvas = Find("Hidden").GetComponent<CanvasGroup>();
            Assert.Equal(1, canvas.alpha);

            // Opening another window on top fades the hider's child out, and closing it fades the
            // child back in.
            Ui.Open(WindowInfo.Credits, false);
            Host.Run(1);
            Assert.Equal(0, canvas.alpha);
            Ui.Close(WindowInfo.Credits);
            Host.Run(1);
            Assert.Equal(1, canvas.alpha);
        }

        [Fact]
        public void FadeOutSpriteAnimationFadesItsCanvasOut()
        {
            // Played directly with no window, the alpha is mid-range after 0.25 seconds and 0 by
            // 0.55.
            var fade = Make("Sprite").AddComponent<FadeOutSpriteAnimation>();
            fade.Play();
            Host.Run(0.25f);
            Assert.InRange(fade.GetComponent<CanvasGroup>().alpha, 0.2f, 0.8f);
            Host.Run(0.3f);
            Assert.Equal(0, fade.GetComponent<CanvasGroup>().alpha);
        }
    }
}
