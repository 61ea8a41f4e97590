/*
 * Keeps a single coroutine per owner: assigning a new one stops the previous one on the owner, and
 * Stop ends the current one.
 */
using UnityEngine;

namespace Features.Extensions
{
    public class CoroutineExtension
    {
        private MonoBehaviour owner;
        private Coroutine coroutine;

        public Coroutine Coroutine
        {
            get => coroutine;
            set
            {
                // With no owner, the previous coroutine is not stopped.
                if (coroutine is not null) owner?.StopCoroutine(coroutine);

                coroutine = value;
            }
        }

        public CoroutineExtension(MonoBehaviour owner)
        {
            this.owner = owner;
        }

        public void Stop() => Coroutine = null;
    }
}
