/*
 * Marks a pooled object and hands it back to the pool that initialized it every time it is
 * disabled.
 */
using UnityEngine;

namespace Features.Spawner
{
    public class ItemPool : MonoBehaviour
    {
        protected IPool spawner;

        public virtual void Init(IPool _spawner)
        {
            spawner = _spawner;
        }

        protected virtual void OnDisable()
        {
            spawner?.ReturnToPool(this);
        }
    }
}
