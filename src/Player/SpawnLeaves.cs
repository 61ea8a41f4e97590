/*
 * Spawns pooled copies of a prefab at this object's position after random waits between minTime
 * and maxTime, until the player dies or this object is destroyed.
 */
using Features.Spawner;
using System.Collections;
using UnityEngine;

namespace Features.Player
{
    public class SpawnLeaves : MonoBehaviour
    {
        [SerializeField, Min(0.1f)] float minTime = 1f;
        [SerializeField, Min(0.1f)] float maxTime = 5f;
        [SerializeField] GameObject pref;
        [SerializeField] PlayerModel model;

        private Pool pool;

        private Coroutine coroutine;

        private void Start()
        {
            pool = new Pool(pref);

            coroutine = StartCoroutine(Spawn());

            model.OnDeath += OnDeath;
        }

        private void OnDeath()
        {
            if(coroutine is not null)
            {
                StopCoroutine(coroutine);
                coroutine = null;
            }
        }

        private IEnumerator Spawn()
        {
            while (true)
            {
                // A new wait is created on each pass because its length changes every time.
                yield return new WaitForSeconds(Random.Range(minTime, maxTime));

                pool.Spawn().transform.position = transform.position;
            }
        }

        private void OnDestroy()
        {
            // Stops spawning through the same path as a death, then unsubscribes.
            OnDeath();

            model.OnDeath -= OnDeath;
        }
    }
}
