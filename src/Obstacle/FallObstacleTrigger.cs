/*
 * Drives an obstacle's animator from the player's presence in a trigger zone: entering fires the
 * warning trigger and leaving fires the move trigger.
 */
using Features.Player;
using UnityEngine;

namespace Features.Obstacle
{
    public class FallObstacleTrigger : MonoBehaviour
    {
        [SerializeField]
        private Animator animator;

        private readonly string warnAnim = "warn";
        private readonly string moveAnim = "move";

        private void OnTriggerEnter2D(Collider2D collision)
        {
            // Colliders without a PlayerController give null, which Unity's object-to-bool
            // conversion treats as false.
            if (collision.GetComponent<PlayerController>())
            {
                animator.SetTrigger(warnAnim);
            }
        }

        private void OnTriggerExit2D(Collider2D collision)
        {
            if (collision.GetComponent<PlayerController>())
            {
                animator.SetTrigger(moveAnim);
            }
        }
    }
}
