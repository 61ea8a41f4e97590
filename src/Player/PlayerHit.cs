/*
 * Damages and slows the player while it touches an obstacle, then restores its speed. A hit starts
 * a 1.5 s cooldown during which further contacts are ignored. When the cooldown ends, ReturnSpeed
 * eases MoveMultiplier back to its value from before the hit, over timeReturnSpeed seconds along
 * curveReturnSpeed.
 */
using System.Collections;
using Features.Obstacle;
using UnityEngine;

namespace Features.Player
{
    public sealed class PlayerHit : MonoBehaviour
    {
        [SerializeField] float slowSpeedParameter = 0.3f;

        [SerializeField] PlayerModel model;

        private float hitCooldown = 1.5f;
        private float timeReturnSpeed = 1f;

        [SerializeField] AnimationCurve curveReturnSpeed;

        private WaitForSeconds waitForSeconds;

        private Coroutine coroutine;
        private Coroutine speedCoroutine;
        private float lastSpeed;

        private void Awake()
        {
            waitForSeconds = new WaitForSeconds(hitCooldown);
        }

        private void OnTriggerStay2D(Collider2D other)
        {
            // This runs on every physics step of contact, so the cooldown alone limits how often
            // damage lands.
            if (other.GetComponent<BaseObstacle>())
            {
                Hit();
            }
        }

        private void Hit()
        {
            if(coroutine is null)
            {
                // A hit during recovery first restores the saved speed, so the new slowdown
                // applies to the full speed instead of compounding on the partly recovered value.
                if(speedCoroutine is not null)
                {
                    model.MoveMultiplier = lastSpeed;
                    StopCoroutine(speedCoroutine);
                    speedCoroutine = null;
                }

                model.Hit();

                lastSpeed = model.MoveMultiplier;
                // Example: a multiplier of 1 with factor 0.3 drops to 0.3, then eases back to 1
                // once the cooldown ends.
                model.MoveMultiplier *= slowSpeedParameter;

                coroutine = StartCoroutine(Cooldown());
            }
        }

        private IEnumerator Cooldown()
        {
            yield return waitForSeconds;

            speedCoroutine = StartCoroutine(ReturnSpeed());

            coroutine = null;
        }

        private IEnumerator ReturnSpeed()
        {
            var elapsedTime = 0f;
            var startSpeed = model.MoveMultiplier;

            while(elapsedTime < timeReturnSpeed)
            {
                // Yielding before advancing means the first step already includes one frame of
                // elapsed time.
                yield return null;

                elapsedTime += Time.deltaTime;

                model.MoveMultiplier = Mathf.Lerp(startSpeed, lastSpeed, curveReturnSpeed.Evaluate(elapsedTime / timeReturnSpeed));
            }

            speedCoroutine = null;
        }
    }
}
