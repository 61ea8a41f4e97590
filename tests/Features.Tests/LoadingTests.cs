/*
 * Checks scene loads through the LoadingController. The start button chooses the cutscene or Main
 * from the saved "Index". The loading screen freezes time and fills its bar while the old scene
 * stays active. The completion event, the time scale and the window change come when the load
 * ends, and repeated clicks start a load only once.
 */
using Features.Loading;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Features.Tests
{
    public class LoadingTests : Game
    {
        [Fact]
        public void StartButtonWithoutCheckpointLoadsStartCutsceneBehindTheLoadingScreen()
        {
            var completed = 0;
            LoadingController.Instance.onComplete += () => completed++;
            Part<StartButton>(Find("Menu(Clone)"), "Start");
            Host.Click(Find("Start"));
            Host.Run(0.5f);
            // Half a second in, time is frozen and the loading screen shows. Two seconds later the
            // active scene is still Menu while the bar keeps filling.
            Assert.Equal(0, Time.timeScale);
            Assert.True(Find("Screen").activeSelf);

            Host.Run(1.5f);
            var bar = Find("Screen").GetComponent<Image>();
            var before = bar.fillAmount;
            Host.Run(1);
            Assert.True(bar.fillAmount > before);
            Assert.Equal("Menu", Host.ActiveScene.name);

            Host.Run(3);
            Assert.Equal("StartCutscene", Host.ActiveScene.name);
            Assert.Equal(new[] { WindowInfo.StartCutscene }, OpenWindows());
            Assert.Equal(1, completed);
            Assert.Equal(1, Time.timeScale);
            Assert.False(Find("Screen").activeSelf);
        }

        [Fact]
        public void StartButtonWithCheckpointLoadsMainAndLoadButtonsLoadOnce()
        {
            var starts = 0;
            LoadingController.Instance.onLoadStart += () => starts++;
            // A saved Index of 2 counts as a checkpoint, so Start goes to Main instead of the
            // cutscene, and the double click still makes one load.
            PlayerPrefs.SetInt("Index", 2);
            Part<StartButton>(Find("Menu(Clone)"), "Start");
            Host.Click(Find("Start"));
            Host.Click(Find("Start"));
            Host.Run(6);
            Assert.Equal(new[] { WindowInfo.GameOverlay }, OpenWindows());

            Part<LoadButtonView>(Find("GameOverlay(Clone)"), "Load", ("nextScene", SceneInfo.Menu));
            Host.Click(Find("Load"));
            Host.Run(1.5f);
            Host.Click(Find("Load"));

            // A newer load takes over from one that already holds its scene's activation.
            Part<LoadButtonView>(Find("GameOverlay(Clone)"), "Cutscene", ("nextScene", SceneInfo.StartCutscene));
            Host.Click(Find("Cutscene"));
            Host.Run(6);
            Assert.Equal("StartCutscene", Host.ActiveScene.name);
            Assert.Equal(new[] { WindowInfo.StartCutscene }, OpenWindows());
            Assert.Equal(1, Time.timeScale);
            // There are three starts: the start button's load, one for the two Load clicks, and
            // the cutscene load that takes over.
            Assert.Equal(3, starts);
        }

        [Fact]
        public void AssetLoaderReleaseAfterReleaseAllDoesNothing()
        {
            // Releasing a clip after ReleaseAll must not throw; the test passes if nothing is
            // thrown.
            var loader = new AssetLoader<AudioClip>();
            var clip = loader.LoadAsset("Menu");
            Host.Run(0.1f);

            loader.ReleaseAll();
            loader.Release(clip.Result);
        }
    }
}
