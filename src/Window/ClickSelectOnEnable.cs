/*
 * Selects and clicks the child button at the UI module's SelectIndex each time the view updates
 * after the module loads.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Features.Modules;
using Features.UI;
using UnityEngine;
using UnityEngine.UI;

namespace Features.Window
{
    public class ClickSelectOnEnable : ModuleProvider<UiModule>
    {
        private List<Button> buttons = new List<Button>();

        private void Awake()
        {
            buttons = GetComponentsInChildren<Button>().ToList();
        }

        protected override void UpdateView()
        {
            StartCoroutine(Delay());
        }

        private IEnumerator Delay()
        {
            // Waits one frame before selecting; an index outside the list, including 0 with no
            // buttons, does nothing.
            yield return null;

            if (module.SelectIndex < buttons.Count && module.SelectIndex >= 0)
            {
                buttons[module.SelectIndex].Select();
                buttons[module.SelectIndex].onClick.Invoke();
            }
        }
    }
}
