/*
 * Saves this checkpoint's index through the player model when a collider carrying a
 * PlayerController enters the trigger.
 */
using UnityEngine;

namespace Features.Player
{
    public class CheckpointTrigger : MonoBehaviour
    {
        [SerializeField, Min(1)] int index;
        [SerializeField] PlayerModel model;

        private void OnTriggerEnter2D(Collider2D collision)
        {
            if (collision.GetComponent<PlayerController>())
            {
                model.Checkpoint(index);
            }
        }
    }
}
