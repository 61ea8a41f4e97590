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

        /// <summary>Puts a window prefab of the test's own in the catalog in place of the plain one.</summary>
        protected static void AddWindow(WindowInfo info, System.Action<GameObject> build) =>
            Host.AddAsset(info.ToString(), Host.Prefab(info.ToString(), go =>
            {
                Host.Set(go.AddComponent<Window>(), "windowInfo", info);
                build(go);
            }));

        /// <summary>A child holding T, its serialized fields set as the inspector would.</summary>
        protected static T Part<T>(GameObject parent, string name, params (string field, object value)[] fields) where T : Component
        {
            var part = Make(name, parent, false).AddComponent<T>();
            foreach (var (field, value) in fields)
            {
                Host.Set(part, field, value);
            }
            part.gameObject.SetActive(true);
            return part;
        }

        /// <summary>Reads a private field, as the inspector shows it.</summary>
        protected static T Field<T>(object target, string name) =>
            (T)target.GetType().GetField(name, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).GetValue(target);

        protected static GameObject Find(string name) => Host.Objects.Single(o => o.name == name);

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
