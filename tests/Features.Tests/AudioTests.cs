/*
 * Checks the audio manager against the mixer, the scene loader and gameplay events, starting from
 * the menu that Game boots. The volume test wires three sliders into VolumeSettings and reads the
 * mixer's exposed parameters. It then replaces the manager to see the saved values come back from
 * PlayerPrefs. The music test drives scene loads and a StopMusicOnEnable object, and the sound
 * test reads, in order, the clips sent to the effects source as one-shots.
 */
using System.Linq;
using Features.Audio;
using Features.Loading;
using Features.Player;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.UI;
using Xunit;

namespace Features.Tests
{
    public class AudioTests : Game
    {
        /// <summary>
        /// Returns NaN when the mixer has no such parameter, so an unset parameter fails an Equal
        /// check instead of passing as 0 dB.
        /// </summary>
        private static float Decibels(AudioMixer mixer, string name) => mixer.GetFloat(name, out var value) ? value : float.NaN;

        [Fact]
        public void VolumeSlidersReachTheMixerInDecibelsAndAreSavedForTheNextManager()
        {
            var settings = Part<VolumeSettings>(Find("Menu(Clone)"), "Volume");
            var sliders = new[] { "masterSlider", "musicSlider", "sfxSlider" };
            foreach (var slider in sliders)
            {
                // Each slider field of the settings is filled by name with a child Slider of the
                // same name.
                Host.Set(settings, slider, Part<Slider>(settings.gameObject, slider));
            }
            Host.Run(0.1f);
            var mixer = Field<AudioMixer>(AudioManager.Instance, "mixer");
            // Before any slider moves, Master reads 0 dB, which is full volume.
            Assert.Equal(0, Decibels(mixer, "Master"));

            Find("masterSlider").GetComponent<Slider>().value = 0.5f;
            Find("musicSlider").GetComponent<Slider>().value = 0;
            // A linear 0.5 becomes 20·log10(0.5) ≈ -6.02 dB, and 0 becomes -80 dB rather than
            // negative infinity.
            Assert.Equal(-6.02f, Decibels(mixer, "Master"), 2);
            Assert.Equal(-80, Decibels(mixer, "Bgm"));

            // The master value must be in PlayerPrefs once the manager is destroyed; one frame
            // lets the destruction take place.
            Object.Destroy(AudioManager.Instance.gameObject);
            Host.Frame();
            Assert.Equal(0.5f, PlayerPrefs.GetFloat("Master"));
            // The new manager starts inactive so its mixer can be set before it wakes. On
            // activation it restores the saved levels, and Sfx, never changed, stays at 0 dB.
            var next = Make("NextAudio", active: false).AddComponent<AudioManager>();
            var nextMixer = new AudioMixer();
            Host.Set(next, "mixer", nextMixer);
            next.gameObject.SetActive(true);
            Host.Frame();
            Assert.Equal(-6.02f, Decibels(nextMixer, "Master"), 2);
            Assert.Equal(-80, Decibels(nextMixer, "Bgm"));
            Assert.Equal(0, Decibels(nextMixer, "Sfx"));
        }

        [Fact]
        public void MusicFollowsTheSceneAndStopsWhileStopMusicOnEnableIsActive()
        {
            var music = Field<AudioSource>(AudioManager.Instance, "bgmSource");
            var stopper = Make("Stopper").AddComponent<StopMusicOnEnable>();
            // While the stopper is active the background music is stopped, and deactivating it
            // lets the music play again.
            Assert.False(music.isPlaying);
            stopper.gameObject.SetActive(false);
            Assert.True(music.isPlaying);

            LoadingController.Instance.LoadScene(SceneInfo.Main);
            Host.Run(6);
            // Each scene sets its own music: Main plays the "Main" clip, the start cutscene stops
            // the music, and going back to Main starts it again. Six seconds covers a whole load.
            Assert.Equal("Main", music.clip.name);
            Assert.True(music.isPlaying);
            LoadingController.Instance.LoadScene(SceneInfo.StartCutscene);
            Host.Run(6);
            Assert.False(music.isPlaying);
            LoadingController.Instance.LoadScene(SceneInfo.Main);
            Host.Run(6);
            Assert.True(music.isPlaying);
        }

        [Fact]
        public void SoundsPlayOnClickHitAndDeathWithClipsLoadedOnce()
        {
            var effects = Field<AudioSource>(AudioManager.Instance, "sfxSource");
            var model = ScriptableObject.CreateInstance<PlayerModel>();
            Host.Set(model, "health", 2);
            model.Initialize();
            var sounds = Make("Sounds", active: false);
            var hit = sounds.AddComponent<HitSound>();
            var death = sounds.AddComponent<DeathSound>();
            Host.Set(hit, "model", model);
            Host.Set(hit, "sound", Sounds.Hit);
            Host.Set(death, "model", model);
            Host.Set(death, "sound", Sounds.Death);
            sounds.SetActive(true);
            var click = Part<ClickSound>(Find("Menu(Clone)"), "Click");
            // Two more ClickSound parts ask for the Hit clip, so their first requests for it
            // overlap.
            var hitClicks = new[] { Part<ClickSound>(sounds, "HitA", ("sound", Sounds.Hit)), Part<ClickSound>(sounds, "HitB", ("sound", Sounds.Hit)) };

            Host.Click(click.gameObject);
            Host.Run(0.1f);
            var firstClick = effects.playedOneShots[0];
            Host.AddAsset("Click", new AudioClip { name = "Other" });
            Host.Click(click.gameObject);
            Host.Run(0.1f);
            // The second click plays the very same clip object although the catalog entry was
            // replaced, so the clip is loaded once and kept.
            Assert.Same(firstClick, effects.playedOneShots[1]);

            // Two first requests for one clip overlap.
            Host.Click(hitClicks[0].gameObject);
            Host.Click(hitClicks[1].gameObject);
            Host.Run(0.1f);
            Assert.Same(effects.playedOneShots[2], effects.playedOneShots[3]);

            // With health 2, the first hit plays Hit and the killing second hit plays only Death,
            // which gives the last two names below.
            model.Hit();
            Host.Run(0.1f);
            model.Hit();
            Host.Run(0.1f);
            Assert.Equal(new[] { "Click", "Click", "Hit", "Hit", "Hit", "Death" }, effects.playedOneShots.Select(c => c.name));
        }
    }
}
