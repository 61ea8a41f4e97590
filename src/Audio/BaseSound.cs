/*
 * Plays the effect whose clip name is the chosen Sounds value's name.
 */
using UnityEngine;

namespace Features.Audio
{
    public class BaseSound : MonoBehaviour
    {
        [SerializeField] Sounds sound;

        public void Play() => AudioManager.Instance.PlaySound(sound.ToString());
    }
}
