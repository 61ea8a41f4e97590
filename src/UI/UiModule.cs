/*
 * Manages the window stack of the current scene. Windows are loaded by their WindowInfo name,
 * instantiated once and cached, and each open window sits in a history list whose last entry is
 * the top. CurrentWindow defocuses the old window before focusing the new one. A scene load resets
 * everything and opens a start window chosen by build index.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Features.Loading;
using Features.Modules;
using Features.Window;
using UnityEngine;
using UnityEngine.InputSystem;
using UnityEngine.SceneManagement;

namespace Features.UI
{
    using Window = Features.Window.Window;

    public sealed class UiModule : AbstractModule
    {
        public event Action<InputDevice> OnInputDeviceChange = x => { };

        private Dictionary<WindowInfo, Window> sortedWindows = new Dictionary<WindowInfo, Window>();

        private AssetLoader<GameObject> assetLoader = new AssetLoader<GameObject>();

        /// <summary>
        /// Opening order; Window.Open appends and the close animation's callback removes.
        /// </summary>
        private List<Window> windowHistory = new List<Window>();

        private Window current;

        private InputDevice inputDevice;

        private Window CurrentWindow
        {
            get
            {
                return current;
            }
            set
            {
                if (current != value)
                {
                    // A listener of the defocus may focus another window, which then gives up the
                    // focus in turn.
                    while (current != null && current.IsFocused)
                    {
                        current.Focus(false);
                    }

                    current = value;

                    current?.Focus(true);
                }
            }
        }
        /// <summary>
        /// Read by ClickSelectOnEnable to pick a child button; nothing in this class changes it.
        /// </summary>
        public int SelectIndex { get; set; }

        public InputDevice InputDevice
        {
            get
            {
                return inputDevice;
            }
            set
            {
                if (inputDevice != value)
                {
                    // Devices named with "Mouse" are ignored, so mouse movement neither replaces
                    // the stored device nor raises the event.
                    if (!value.name.Contains("Mouse"))
                    {
                        inputDevice = value;

                        OnInputDeviceChange.Invoke(value);
                    }
                }
            }
        }

        protected override void CreateModule()
        {
            SceneManager.sceneLoaded += OnLoad;

            // Set at once, so providers waiting in ModuleProvider.Start continue on their next
            // check.
            Loaded = true;
        }

        private void OnLoad(Scene scene, LoadSceneMode mode)
        {
            // The old windows belonged to the unloaded scene, so state is dropped directly,
            // without closing or focus events.
            current = null;
            windowHistory.Clear();
            sortedWindows.Clear();

            // Build index 0 opens Menu, 1 GameOverlay, any other StartCutscene.
            Open(scene.buildIndex switch
            {
                0 => WindowInfo.Menu,
                1 => WindowInfo.GameOverlay,
                _ => WindowInfo.StartCutscene,
            });
        }

        public async Task Open(WindowInfo windowInfo, bool closePrevious = true)
        {
            if (CurrentWindow != null)
            {
                if (CurrentWindow.WindowInfo.Equals(windowInfo))
                {
                    return;
                }
            }

            if (closePrevious)
            {
                // A window already in history is reached by closing everything above it, top down,
                // and refocusing it without a new load: history [A, B, C] with Open(A) closes C
                // then B and focuses A.
                if (HasInHistory(windowInfo))
                {
                    int i = windowHistory.Count - 1;

                    for (; 
                        i >= 0 && windowHistory[i].WindowInfo != windowInfo; 
                        i--)
                    {
                        windowHistory[i].Close();
                    }

                    // HasInHistory guarantees a match, so i stops there; the bounds check would
                    // map -1 to null.
                    CurrentWindow = (i < windowHistory.Count && i >= 0) ? 
                        windowHistory[i] : 
                        null;
                    
                    return;
                }

                // Otherwise only the focused window closes; with closePrevious false it stays open
                // beneath the new one.
                CurrentWindow?.Close();
            }

            // With one argument this resolves to the private overload below, not back to this
            // method.
            await Open(windowInfo);
        }

        private bool HasInHistory(WindowInfo windowInfo)
        {
            foreach (var item in windowHistory)
            {
                if (item.WindowInfo == windowInfo)
                {
                    return true;
                }
            }

            return false;
        }

        private async Task Open(WindowInfo windowInfo)
        {
            if (!sortedWindows.ContainsKey(windowInfo))
            {
                CurrentWindow = null;

                var prefab = await assetLoader.LoadAsset(windowInfo.ToString());

                // A second Open of the same window during the load finds it already made.
                if (prefab != null && !sortedWindows.ContainsKey(windowInfo))
                {
                    var window = UnityEngine.Object.Instantiate(prefab).GetComponent<Window>();

                    window.Initialize(this);

                    sortedWindows.Add(windowInfo, window);
                }
            }

            CurrentWindow = sortedWindows[windowInfo];

            // Window.Open appends itself to the history again, but returns early for an open
            // window. Removing it first, and adding back an open one, keeps a single entry at the
            // top.
            if (windowHistory.Contains(CurrentWindow))
            {
                windowHistory.Remove(CurrentWindow);

                if (CurrentWindow.Opened)
                {
                    windowHistory.Add(CurrentWindow);
                }
            }

            CurrentWindow.Open();
        }

        public async Task CloseAll()
        {
            // Drops focus, starts a chain that closes the topmost open window and, from its close
            // callback, the next, then yields each frame until the history is empty.
            CurrentWindow = null;

            ClosePrevious();

            while (windowHistory.Count > 0)
            {
                await Task.Yield();
            }
        }

        private void ClosePrevious()
        {
            // Only one window closes per call; its close callback calls this again, so windows
            // close one after another from the top.
            for (int i = windowHistory.Count - 1; i >= 0; i--)
            {
                if (windowHistory[i].Opened)
                {
                    windowHistory[i].Close(ClosePrevious);

                    return;
                }
            }
        }

        public void Close(WindowInfo windowInfo)
        {
            // Closes from the top until the window with the given info is closed; index 0 is never
            // visited, so the bottom window stays. Entries leave history only when close
            // animations finish, so indices stay valid. History [A, B, C] with Close(B) closes C,
            // then B, leaves i at 0 and focuses A.
            int i = windowHistory.Count - 1;

            while (i > 0)
            {
                var window = windowHistory[i--];

                window.Close();

                if (window.WindowInfo == windowInfo)
                {
                    break;
                }
            }

            CurrentWindow = (i < windowHistory.Count && i >= 0) ?
                windowHistory[i] :
                null;
        }

        public override void Dispose()
        {
            base.Dispose();

            assetLoader.ReleaseAll();

            SceneManager.sceneLoaded -= OnLoad;
        }

        public void AddToHistory(Window window)
        {
            windowHistory.Add(window);
        }

        public void RemoveFromHistory(Window window)
        {
            windowHistory.Remove(window);
        }
    }
}
