/*
 * Streams background segments one at a time into this object. Either Init or the player's collider
 * leaving this trigger releases and destroys the shown segment, then loads the next prefab. That
 * prefab is keyed by the prefix plus the shared PlayerModel index, cached, and instantiated as a
 * child. The index is post-incremented, so segments advance in order up to the cap.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Features.Loading;
using Features.Player;
using UnityEngine;

namespace Features.Map
{
    public sealed class BgChanger : MonoBehaviour
    {
        private readonly string bgKey = "part";

        [SerializeField]
        private GameObject last;
        [SerializeField]
        private PlayerModel model;

        private AssetLoader<GameObject> assetLoader = new AssetLoader<GameObject>();
        private Dictionary<string, GameObject> prefabs = new Dictionary<string, GameObject>();

        private int maxIndex = 8;

        public void Init()
        {
            NextPart();
        }

        private void OnTriggerExit2D(Collider2D other)
        {
            if (other.GetComponent<PlayerController>())
            {
                NextPart();
            }
        }

        private async void NextPart()
        {
            // Once the cap is reached, last still points at the destroyed segment, which Unity's
            // equality treats as null, so later calls stop here.
            if (last == null)
            {
                return;
            }

            assetLoader.Release(last);

            Destroy(last);

            // The key takes the index before the increment: Index 3 gives "part3" and leaves 4, so
            // with a cap of 8 the last key is "part7".
            if (model.Index < maxIndex)
            {
                var part = await GetPart(bgKey + model.Index++);

                last = Instantiate(part, transform);
            }
        }

        private async Task<GameObject> GetPart(string key)
        {
            if (!prefabs.ContainsKey(key))
            {
                prefabs.Add(key, await assetLoader.LoadAsset(key));
            }

            return prefabs[key];
        }

        private void OnDestroy()
        {
            assetLoader.ReleaseAll();
        }
    }
}
