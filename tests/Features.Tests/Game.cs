using System.Collections.Generic;
using System.Linq;
using Example;
using Features.Modules;
using Features.UI;
using UnityEngine;

namespace Features.Tests
{
    using Window = Features.Window.Window;

    /// <summary>
    /// Boots the game as the example does: the first scene loaded and its first window open.
    /// </summary>
    public abstract class Game
    {
        protected Game()
        {
            Program.Setup();
            Host.LoadScene(0);
            Host.Run(0.5f);
        }

        protected static UiModule Ui => GameManager.Instance.World.GetModule<UiModule>();

        protected static List<T> All<T>() => Host.Objects.Select(o => o.GetComponent<T>()).Where(c => c != null).ToList();

        protected static List<WindowInfo> OpenWindows() => All<Window>().Where(w => w.Opened).Select(w => w.WindowInfo).ToList();

        protected static Window Focused => All<Window>().SingleOrDefault(w => w.IsFocused);

        protected static GameObject Make(string name, GameObject parent = null, bool active = true)
        {
            var go = new GameObject(name);
            go.SetActive(active);
            if (parent != null)
            {
                go.transform.SetParent(parent.transform);
            }
            return go;
        }
    }
}
