/*
 * Checks the boot path and the module plumbing. The first scene opens the menu with its music, and
 * scene loads swap the open window while a single GameManager, LoadingController and AudioManager
 * survive. A ModuleProvider holds back its view until its module reports loaded.
 */
using Features.Audio;
using Features.Loading;
using Features.Modules;
using UnityEngine;
using Xunit;

namespace Features.Tests
{
    public class BootTests : Game
    {
        [Fact]
        public void FirstSceneOpensMenuAndLaterScenesKeepOneOfEachManager()
        {
            Assert.Equal(new[] { WindowInfo.Menu }, OpenWindows());
            Assert.Equal(WindowInfo.Menu, Focused.WindowInfo);
            var music = AudioManager.Instance.GetComponent<AudioSource>();
            Assert.True(music.isPlaying);
            Assert.Equal("Menu", music.clip.name);

            var world = GameManager.Instance.World;
            LoadingController.Instance.LoadScene(SceneInfo.Main);
            // Eight seconds covers a full load, after which the overlay is the only open window.
            Host.Run(8);
            Assert.Equal(new[] { WindowInfo.GameOverlay }, OpenWindows());

            LoadingController.Instance.LoadScene(SceneInfo.Menu);
            Host.Run(8);
            Assert.Equal(new[] { WindowInfo.Menu }, OpenWindows());
            // Returning to the menu must keep the same World and exactly one of each manager, and
            // the survivor is still the static instance.
            Assert.Same(world, GameManager.Instance.World);
            Assert.Single(All<GameManager>());
            Assert.Single(All<LoadingController>());
            Assert.Single(All<AudioManager>());
            Assert.Same(AudioManager.Instance, All<AudioManager>()[0]);
        }

        /// <summary>
        /// CreateModule does nothing, so the module stays unloaded until the test calls Finish.
        /// </summary>
        private sealed class SlowModule : AbstractModule
        {
            protected override void CreateModule()
            {
            }

            public void Finish() => Loaded = true;
        }

        private sealed class SlowProvider : ModuleProvider<SlowModule>
        {
            public int views;

            /// <summary>
            /// Counts view updates so the test can see whether and how often the provider drew.
            /// </summary>
            protected override void UpdateView() => views++;
        }

        [Fact]
        public void ModuleProviderWaitsUntilItsModuleIsLoaded()
        {
            var world = GameManager.Instance.World;
            world.Add<SlowModule>();
            var provider = Make("Provider").AddComponent<SlowProvider>();
            Host.Run(0.5f);
            // Half a second with the module unloaded gives no view; after Finish, 0.1 s gives
            // exactly one view, not one per frame.
            Assert.Equal(0, provider.views);

            world.GetModule<SlowModule>().Finish();
            Host.Run(0.1f);
            Assert.Equal(1, provider.views);

            world.Remove<SlowModule>();
            Assert.False(world.HasModule<SlowModule>(out _));
            // Removing the test module leaves the UI module in place. After the world is disposed,
            // loading scene 1 opens no window.
            Assert.NotNull(world.GetModule<UI.UiModule>());
            world.Dispose();
            Host.LoadScene(1);
            Host.Run(0.5f);
            Assert.Empty(OpenWindows());
        }
    }
}
