/*
 * Links three UI sliders to the AudioManager's master, music and effects volumes in both
 * directions: Start shows the manager's current levels, and later slider moves set them.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Features.Audio
{
    public sealed class VolumeSettings : MonoBehaviour
    {
        [SerializeField] private Slider masterSlider;
        [SerializeField] private Slider musicSlider;
        [SerializeField] private Slider sfxSlider;

        private void Start()
        {
            masterSlider.value = AudioManager.Instance.MasterVolume;
            musicSlider.value = AudioManager.Instance.BgmVolume;
            sfxSlider.value = AudioManager.Instance.SfxVolume;

            // Listeners are added only after the sliders are filled, so setting the starting
            // values does not write back into the manager.
            masterSlider.onValueChanged.AddListener(SetMasterVolume);
            musicSlider.onValueChanged.AddListener(SetMusicVolume);
            sfxSlider.onValueChanged.AddListener(SetSFXVolume);
        }

        public void SetMasterVolume(float volume) => AudioManager.Instance.MasterVolume = volume;
        public void SetMusicVolume(float volume) => AudioManager.Instance.BgmVolume = volume;
        public void SetSFXVolume(float volume) => AudioManager.Instance.SfxVolume = volume;

        private void OnDestroy()
        {
            // Removing the same method references undoes the subscriptions made in Start.
            masterSlider.onValueChanged.RemoveListener(SetMasterVolume);
            musicSlider.onValueChanged.RemoveListener(SetMusicVolume);
            sfxSlider.onValueChanged.RemoveListener(SetSFXVolume);
        }
    }
}
