/*
 * Loads Addressables assets of one type by key and keeps each load handle, so an asset can later
 * be released by passing the loaded object back, or all assets can be released at once.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using UnityEngine;
using UnityEngine.AddressableAssets;
using UnityEngine.ResourceManagement.AsyncOperations;
using Object = UnityEngine.Object;

namespace Features.Loading
{
    public class AssetLoader<T> where T : UnityEngine.Object
    {
        protected List<AsyncOperationHandle<T>> handles = new List<AsyncOperationHandle<T>>();
        public virtual async Task<T> LoadAsset(string assetKey)
        {
            // Each call adds a new handle, even for a key already loaded; awaiting the newest
            // handle's Task yields the loaded asset.
            handles.Add(Addressables.LoadAssetAsync<T>(assetKey));

            return await handles[^1].Task;
        }

        public virtual void Release(T other)
        {
            var handle = GetHandle(other);
            if (handle.HasValue)
            {
                if (handle.Value.IsValid())
                {
                    Addressables.Release(handle.Value);
                    handles.Remove(handle.Value);
                }
            }
        }

        /// <summary>
        /// Linear search comparing each handle's Result with the given object; with two loads of
        /// the same asset the earlier handle is found first, and null means none matches.
        /// </summary>
        protected AsyncOperationHandle<T>? GetHandle(T other)
        {
            foreach (var handle in handles)
            {
                if (handle.Result == other)
                {
                    return handle;
                }
            }

            return null;
        }
        /// <summary>
        /// Releases handles and empties the list, so a later Release on the same asset finds no
        /// handle and does nothing.
        /// </summary>
        public virtual void ReleaseAll()
        {
            foreach (var handle in handles)
            {
                if (handle.IsValid())
                {
                    Addressables.Release(handle);
                }
            }        
            handles.Clear();
        }
    }
}
