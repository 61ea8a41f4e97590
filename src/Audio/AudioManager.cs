/*
 * Plays background music and sound effects, and exposes three volume levels that it pushes into an
 * AudioMixer as decibels and persists in PlayerPrefs. The first instance becomes the static
 * Instance: it follows scene loads to switch music, loads the saved volumes in Start and saves
 * them in OnDestroy. Clips are fetched by name through an asset loader and cached, so later
 * requests for a name already loaded skip the loader.
 */
using Features.Loading;
using System.Collections.Generic;
using System.Threading.Tasks;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.SceneManagement;

namespace Features.Audio
{
    [RequireComponent(typeof(AudioSource))]
    public sealed class AudioManager : MonoBehaviour
    {
        [SerializeField] AudioSource bgmSource;
        [SerializeField] AudioSource sfxSource;
        [SerializeField] AudioMixer mixer;

        private AssetLoader<AudioClip> loader = new();
        private Dictionary<string, AudioClip> sounds = new();

        private const string MASTER_VOLUME_KEY = "Master";
        private const string MUSIC_VOLUME_KEY = "Bgm";
        private const string SFX_VOLUME_KEY = "Sfx";

        private float masterVolume;
        private float bgmVolume;
        private float sfxVolume;

        private string currentMusic;

        public static AudioManager Instance { get; private set; }

        public float MasterVolume
        {
            get => masterVolume;
            set
            {
                masterVolume = value;
                mixer.SetFloat(MASTER_VOLUME_KEY, ConvertToDecibels(value));
            }
        }
        public float BgmVolume
        {
            get => bgmVolume;
            set
            {
                bgmVolume = value;
                mixer.SetFloat(MUSIC_VOLUME_KEY, ConvertToDecibels(value));
            }
        }
        public float SfxVolume
        {
            get => sfxVolume;
            set
            {
                sfxVolume = value;
                mixer.SetFloat(SFX_VOLUME_KEY, ConvertToDecibels(value));
            }
        }

        private void Awake()
        {
            // Only the first instance registers for scene loads; a later instance is not made
            // Instance.
            if (Instance == null)
            {
                Instance = this;

                SceneManager.sceneLoaded += OnLoad;
            }
        }

        private void Start()
        {
            LoadSettings();
        }

        private void LoadSettings()
        {
            // Each level defaults to 1, full volume, when nothing has been saved.
            MasterVolume = PlayerPrefs.GetFloat(MASTER_VOLUME_KEY, 1f);
            BgmVolume = PlayerPrefs.GetFloat(MUSIC_VOLUME_KEY, 1f);
            SfxVolume = PlayerPrefs.GetFloat(SFX_VOLUME_KEY, 1f);
        }

        /// <summary>
        /// Converts a 0..1 slider value to mixer decibels: 1 gives 0 dB, 0.5 about -6 dB and 0.1
        /// gives -20 dB, while zero or below maps to -80 dB because the logarithm of zero is
        /// undefined.
        /// </summary>
        private float ConvertToDecibels(float linearValue) 
            => linearValue > 0 ? Mathf.Log10(linearValue) * 20 : -80;

        private void OnLoad(Scene scene, LoadSceneMode mode)
        {
            // Scenes with build index 0 or 1 play the clip named after the scene, and every other
            // scene stops the music.
            switch (scene.buildIndex)
            {
                case 0:
                case 1:
                    PlayMusic(scene.name);
                    break;
                default:
                    StopMusic();
                    break;
            }
        }

        public void StopMusic() => bgmSource.Stop();
        /// <summary>
        /// Resumes whatever clip is already set on the music source.
        /// </summary>
        public void PlayMusic() => bgmSource.Play();

        public async void PlayMusic(string filename)
        {
            // Requesting the track that is already playing leaves it running instead of restarting
            // it.
            if (currentMusic == filename && bgmSource.isPlaying) return;

            bgmSource.clip = await GetAudio(filename);
            bgmSource.Play();

            // Recorded only after the clip has loaded and started playing.
            currentMusic = filename;
        }

        public async void PlaySound(string filename)
        {
            sfxSource.PlayOneShot(await GetAudio(filename));
        }

        private async Task<AudioClip> GetAudio(string filename)
        {
            // Clips are cached by name; two overlapping first requests for one name both await the
            // loader, and the first clip to arrive is kept.
            if (!sounds.ContainsKey(filename))
            {
                sounds.TryAdd(filename, await loader.LoadAsset(filename));
            }

            return sounds[filename];
        }

        private void SaveSettings()
        {
            PlayerPrefs.SetFloat(MASTER_VOLUME_KEY, masterVolume);
            PlayerPrefs.SetFloat(MUSIC_VOLUME_KEY, bgmVolume);
            PlayerPrefs.SetFloat(SFX_VOLUME_KEY, sfxVolume);
        }

        private void OnDestroy()
        {
            // Only the registered instance unsubscribes and writes the volumes, so destroying a
            // second manager leaves the saved settings alone.
            if(Instance == this)
            {
                SceneManager.sceneLoaded -= OnLoad;

                SaveSettings();
            }
        }
    }
}
