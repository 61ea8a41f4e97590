/*
 * When any collider leaves this trigger, asks the UI module to open the configured window.
 */
using Features.Modules;
using Features.UI;
using UnityEngine;

namespace Features.Player
{
    public class WindowTrigger : ModuleProvider<UiModule>
    {
        [SerializeField] WindowInfo info;

        private void OnTriggerExit2D(Collider2D collision)
        {
            module.Open(info, true);
        }
    }
}
