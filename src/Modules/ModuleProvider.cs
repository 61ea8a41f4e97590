/*
 * Base for scene components that use a module from the global World: Start looks it up, waits
 * frames until Loaded, then calls OnModuleInited and UpdateView; later enables call UpdateView
 * directly.
 */
using System.Collections;
using UnityEngine;

namespace Features.Modules
{
    public abstract class ModuleProvider<T> : MonoBehaviour where T : AbstractModule
    {
        protected T module;

        protected virtual void OnEnable()
        {
            // On the first enable Start has not run, so module is null and the first update comes
            // from Start.
            if (module != null)
            {
                UpdateView();
            }
        }

        protected virtual void UpdateView()
        {
            
        }

        protected IEnumerator Start()
        {
            module = GameManager.Instance.World.GetModule<T>();

            yield return new WaitUntil(() => module.Loaded);

            OnModuleInited();

            UpdateView();
        }

        protected virtual void OnModuleInited()
        {

        }

        protected virtual void OnModuleDispose()
        {
            
        }

        protected virtual void OnDestroy()
        {
            OnModuleDispose();
        }
    }
}
