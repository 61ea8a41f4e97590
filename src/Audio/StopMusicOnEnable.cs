/*
 * Silences background music while this object is active and resumes the current track when it is
 * disabled.
 */
using UnityEngine;

namespace Features.Audio
{
    public class StopMusicOnEnable : MonoBehaviour
    {
        private void OnEnable()
        {
            AudioManager.Instance.StopMusic();
        }
        private void OnDisable()
        {
            AudioManager.Instance.PlayMusic();
        }
    }
}
