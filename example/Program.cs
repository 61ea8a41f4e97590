// The start: does Unity's part for the game (the build's scenes, the Addressables catalog, the frames).
using System;
using System.Linq;
using Features.Animation;
using Features.Audio;
using Features.Loading;
using Features.Modules;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Window = Features.Window.Window;

namespace Example
{
    public static class Program
    {
        /// <summary>
        /// Sets up what Unity would load: the build's scenes in SceneInfo order and the catalog.
        /// </summary>
        public static void Setup()
        {
            Host.Reset();
            Host.AddScene(nameof(SceneInfo.Menu), MakeKeptObjects);
            Host.AddScene(nameof(SceneInfo.Main), () => { });
            Host.AddScene(nameof(SceneInfo.StartCutscene), () => { });

            foreach (WindowInfo info in Enum.GetValues(typeof(WindowInfo)))
            {
                Host.AddAsset(info.ToString(), Host.Prefab(info.ToString(), prefab => Host.Set(prefab.AddComponent<Window>(), "windowInfo", info)));
            }
            foreach (var key in new[] { "Menu", "Main" }.Concat(Enum.GetNames(typeof(Sounds))))
            {
                Host.AddAsset(key, new AudioClip { name = key });
            }
        }

        // The first scene's kept objects: GameManager with the AudioManager and the EventSystem, and
        // LoadingController with its LoadingView.
        private static void MakeKeptObjects()
        {
            var manager = new GameObject("GameManager");
            manager.AddComponent<GameManager>();

            var audio = Child("AudioManager", manager);
            var audioManager = audio.AddComponent<AudioManager>();
            Host.Set(audioManager, "bgmSource", audio.GetComponent<AudioSource>());
            Host.Set(audioManager, "sfxSource", audio.AddComponent<AudioSource>());
            Host.Set(audioManager, "mixer", new AudioMixer());

            Child("EventSystem", manager).AddComponent<EventSystem>();

            var loading = new GameObject("LoadingController");
            var controller = loading.AddComponent<LoadingController>();
            var view = Child("LoadingView", loading).AddComponent<LoadingView>();
            var screen = Child("Screen", view.gameObject);
            screen.SetActive(false);
            Host.Set(view, "loadingController", controller);
            Host.Set(view, "animationController", screen.AddComponent<WindowAnimationController>());
            Host.Set(view, "imageView", screen.AddComponent<Image>());
        }

        private static GameObject Child(string name, GameObject parent)
        {
            var child = new GameObject(name);
            child.transform.SetParent(parent.transform);
            return child;
        }

        public static void Main()
        {
            Setup();
            Host.LoadScene(0);
            Host.Run(5);

            Console.WriteLine($"Scene: {Host.ActiveScene.name}");
            foreach (var window in Host.Objects.Select(o => o.GetComponent<Window>()).Where(w => w && w.Opened))
            {
                Console.WriteLine($"Window open: {window.WindowInfo}");
            }
        }
    }
}
