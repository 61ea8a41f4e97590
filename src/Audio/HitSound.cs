/*
 * Plays the configured effect on each non-fatal hit the player model reports, while enabled.
 */
using UnityEngine;
using Features.Player;

namespace Features.Audio
{
    public class HitSound : BaseSound
    {
        [SerializeField] PlayerModel model;

        private void OnEnable()
        {
            model.OnHit += Play;
        }

        private void OnDisable()
        {
            model.OnHit -= Play;
        }
    }
}
