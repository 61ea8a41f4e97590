/*
 * Pools ItemPool instances: free items sit on a list, Spawn reuses the last returned one or
 * instantiates a new one, and items push themselves back through ReturnToPool when disabled.
 * lastSpawnedObject carries the new instance from SpawnAtPoint to its callers. The longer
 * constructor can adopt existing items and prewarm extra copies.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Features.Spawner
{
    public class Pool : IPool
    {
        protected Transform parent;
        protected ItemPool prefab;
        protected ItemPool lastSpawnedObject;

        protected List<ItemPool> items = new List<ItemPool>();

        public Pool(GameObject prefab, Transform parent)
        {
            this.parent = parent;

            // A prefab without ItemPool gets one added on the prefab object itself, so every
            // instance carries it.
            if (!prefab.TryGetComponent<ItemPool>(out var current))
            {
                current = prefab.AddComponent<ItemPool>();
            }

            this.prefab = current;
        }

        public Pool(GameObject prefab, Transform parent = null,
            int countPrewarm = 0, List<ItemPool> items = null, bool isActive = true
            ) : this(prefab, parent)
        {
            if (items != null)
            {
                // The state is set before Init, so a hidden item is not handed back a second time.
                items.ForEach(item => item.gameObject.SetActive(isActive));
                this.items.AddRange(items);
                this.items.ForEach(item => item.Init(this));
            }

            // Prewarmed copies skip Spawn: each is instantiated, set to isActive and listed as
            // free, with Init last for the reason given above.
            for (int i = 0; i < countPrewarm; i++)
            {
                SpawnAtPoint();

                lastSpawnedObject.gameObject.SetActive(isActive);

                lastSpawnedObject.transform.SetParent(parent);
                this.items.Add(lastSpawnedObject);

                lastSpawnedObject.Init(this);
            }
        }

        public virtual ItemPool SpawnAtPoint()
        {
            lastSpawnedObject = GameObject.Instantiate(
                prefab, parent);

            return lastSpawnedObject;
        }

        public virtual ItemPool Spawn(Vector3 point)
        {
            Spawn().transform.localPosition = point;

            return lastSpawnedObject;
        }

        public virtual ItemPool Spawn()
        {
            // An empty free list makes a new linked instance; otherwise the last entry is taken,
            // so reuse is last-in first-out.
            if (items.Count <= 0)
            {
                SpawnAtPoint();
                
                lastSpawnedObject.Init(this);
            }
            else
            {
                lastSpawnedObject = items[items.Count - 1];
                items.RemoveAt(items.Count - 1);
            }
            
            lastSpawnedObject.gameObject.SetActive(true);

            return lastSpawnedObject;
        }

        public void ReturnToPool(ItemPool item)
        {
            // Called from ItemPool.OnDisable, so an item is available again as soon as it is
            // deactivated.
            items.Add(item);
        }
    }
}
