/*
 * Plays the player's hit and death Animator triggers in response to the model's events. After a
 * death it waits the length of the death clip, then opens the pause window and hides the player.
 * Subscriptions are made in UpdateView and removed in OnDisable.
 */
using Features.Modules;
using Features.UI;
using System.Collections;
using UnityEngine;

namespace Features.Player
{
    [RequireComponent(typeof(Animator))]
    public class PlayerAnimation : ModuleProvider<UiModule>
    {
        [SerializeField] PlayerModel model;

        private Animator animator;
        private WaitForSeconds waitForSeconds;

        private readonly string hitKey = "hit";
        private readonly string deathKey = "death";

        private void Awake()
        {
            animator = GetComponent<Animator>();
            // The wait is measured once from the clip named "death"; if no clip has that name, the
            // wait is zero.
            waitForSeconds = new WaitForSeconds(GetClipLengthByName(deathKey));
        }

        protected override void UpdateView()
        {
            model.OnHit += OnHitChange;
            model.OnDeath += OnDeath;
        }

        private void OnHitChange() => animator.SetTrigger(hitKey);

        private void OnDeath()
        {
            animator.SetTrigger(deathKey);

            StartCoroutine(Delay());
        }

        private IEnumerator Delay()
        {
            // Uses scaled time, so this wait does not finish while time scale is zero.
            yield return waitForSeconds;

            module.Open(WindowInfo.Pause, false);

            gameObject.SetActive(false);
        }

        public float GetClipLengthByName(string clipName)
        {
            foreach (AnimationClip clip in animator.runtimeAnimatorController.animationClips)
            {
                // Returns the first clip whose name matches exactly.
                if (clip.name == clipName)
                {
                    return clip.length;
                }
            }
            return 0f;
        }

        private void OnDisable()
        {
            model.OnHit -= OnHitChange;
            model.OnDeath -= OnDeath;
        }
    }
}
