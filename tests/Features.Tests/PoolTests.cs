/*
 * Checks Pool. It adds an ItemPool to the prefab, reuses deactivated items with the last freed
 * first, prewarms under a parent and adopts items handed to it. LifeTime deactivates an item once
 * its time has run in scaled time.
 */
using System.Collections.Generic;
using System.Linq;
using Features.Spawner;
using UnityEngine;
using Xunit;

namespace Features.Tests
{
    public class PoolTests : Game
    {
        [Fact]
        public void PoolReusesTheLastFreedItemAndLifeTimeFreesItInScaledTime()
        {
            var prefab = Host.Prefab("Item", item => Host.Set(item.AddComponent<LifeTime>(), "time", 1f));
            var pool = new Pool(prefab);
            Assert.NotNull(prefab.GetComponent<ItemPool>());
            ItemPool a = pool.Spawn(), b = pool.Spawn();
            Assert.NotSame(a, b);
            a.gameObject.SetActive(false);
            b.gameObject.SetActive(false);
            // a was freed before b, so b comes back first and a second.
            Assert.Same(b, pool.Spawn());
            Assert.Same(a, pool.Spawn());

            Time.timeScale = 0;
            // At time scale 0, two seconds leave the one-second lifetime unfinished; at scale 1,
            // 1.1 s frees the item for reuse.
            Host.Run(2);
            Assert.True(a.gameObject.activeSelf);
            Time.timeScale = 1;
            Host.Run(1.1f);
            Assert.False(a.gameObject.activeSelf);
            Assert.Same(a, pool.Spawn());
        }

        [Fact]
        public void PoolPrewarmsUnderItsParentAndAdoptsGivenItems()
        {
            var parent = Make("Parent").transform;
            var prewarmed = new Pool(Host.Prefab("Item"), parent, 3);
            Assert.Equal(3, parent.GetComponentsInChildren<ItemPool>().Length);
            Assert.Same(parent, prewarmed.Spawn().transform.parent);
            // Spawning takes one of the three prewarmed items and creates none.
            Assert.Equal(3, parent.GetComponentsInChildren<ItemPool>().Length);

            var given = Make("Given").AddComponent<ItemPool>();
            var adopted = new Pool(Host.Prefab("Other"), null, 0, new List<ItemPool> { given });
            Assert.Same(given, adopted.Spawn());
            given.gameObject.SetActive(false);
            Assert.Same(given, adopted.Spawn());

            var kept = new List<ItemPool> { Make("KeptA").AddComponent<ItemPool>(), Make("KeptB").AddComponent<ItemPool>() };
            // The pool holds two given items and two prewarmed ones, and false leaves the given
            // items inactive. The prewarmed items are handed out first, then the given ones in
            // reverse order.
            var hidden = new Pool(Host.Prefab("Hidden"), null, 2, kept, false);
            Assert.False(kept[0].gameObject.activeSelf);
            var handed = new[] { hidden.Spawn(), hidden.Spawn(), hidden.Spawn(), hidden.Spawn() };
            Assert.Equal(4, handed.Distinct().Count());
            Assert.Equal(new[] { kept[1], kept[0] }, handed.Skip(2));
        }
    }
}
