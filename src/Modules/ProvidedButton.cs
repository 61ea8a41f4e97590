/*
 * Button base that attaches OnClick to its click whenever the provider refreshes the view, after
 * the module loads and on each re-enable, and detaches it on disable.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Features.Modules
{
    [RequireComponent(typeof(Button))]
    public abstract class ProvidedButton<T> : ModuleProvider<T> where T : AbstractModule
    {
        protected Button button;

        protected abstract void OnClick();

        protected virtual void Awake()
        {
            button = GetComponent<Button>();
        }

        protected override void UpdateView()
        {
            button.onClick.AddListener(OnClick);
        }

        protected virtual void OnDisable()
        {
            button.onClick.RemoveListener(OnClick);
        }

        protected override void OnModuleDispose()
        {

        }
    }
}
