/*
 * Plays the configured effect when the player model raises OnDeath, and listens only while this
 * component is enabled.
 */
using Features.Player;
using UnityEngine;

namespace Features.Audio
{
    public class DeathSound : BaseSound
    {
        [SerializeField] PlayerModel model;

        private void OnEnable()
        {
            model.OnDeath += Play;
        }

        private void OnDisable()
        {
            model.OnDeath -= Play;
        }
    }
}
