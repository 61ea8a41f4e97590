// A stand-in for the Unity engine's audio mixer and scene manager, and for its UI, Input System and
// Addressables packages.
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using UnityEngine.EventSystems;
using UnityEngine.Events;

namespace UnityEngine.Audio
{
    public class AudioMixer : Object
    {
        private readonly Dictionary<string, float> parameters = new Dictionary<string, float>();

        /// <summary>
        /// Any name is stored and true is returned, whereas Unity returns false for a name that is
        /// not an exposed parameter of the mixer.
        /// </summary>
        public bool SetFloat(string name, float value)
        {
            parameters[name] = value;
            return true;
        }

        /// <summary>
        /// Only names set through SetFloat are found, whereas Unity reads any exposed parameter,
        /// whether it was set or not.
        /// </summary>
        public bool GetFloat(string name, out float value) => parameters.TryGetValue(name, out value);
    }
}

namespace UnityEngine
{
    public class AsyncOperation : YieldInstruction
    {
        internal int buildIndex;

        public float progress { get; internal set; }
        public bool isDone { get; internal set; }
        public bool allowSceneActivation { get; set; } = true;
    }
}

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode
    {
        Single
    }

    public struct Scene
    {
        public string name { get; }
        public int buildIndex { get; }

        internal Scene(string name, int buildIndex)
        {
            this.name = name;
            this.buildIndex = buildIndex;
        }
    }

    public static class SceneManager
    {
        public static event UnityAction<Scene, LoadSceneMode> sceneLoaded;

        // Progress reaches 0.9 and waits there until activation is allowed.
        public static AsyncOperation LoadSceneAsync(string sceneName) => Host.LoadAsync(sceneName);

        internal static void Loaded(Scene scene) => sceneLoaded?.Invoke(scene, LoadSceneMode.Single);
        internal static void Clear() => sceneLoaded = null;
    }
}

namespace UnityEngine.ResourceManagement.AsyncOperations
{
    public struct AsyncOperationHandle<TObject>
    {
        private readonly Task<TObject> task;
        private readonly bool[] valid;

        internal AsyncOperationHandle(Task<TObject> task)
        {
            this.task = task;
            valid = new[] { true };
        }

        public Task<TObject> Task => task;
        // A released handle has no result.
        public TObject Result => !IsValid() ? throw new InvalidOperationException("The handle is not valid.") : task.IsCompleted ? task.Result : default;

        public bool IsValid() => valid != null && valid[0];

        internal void Release() => valid[0] = false;
    }
}

namespace UnityEngine.AddressableAssets
{
    using UnityEngine.ResourceManagement.AsyncOperations;

    public static class Addressables
    {
        // The asset comes from the host's catalog on a later frame; a key it lacks gives null.
        public static AsyncOperationHandle<TObject> LoadAssetAsync<TObject>(object key)
        {
            var source = new TaskCompletionSource<TObject>();
            var asset = Host.FindAsset<TObject>(key.ToString());
            Host.Post(() => source.SetResult(asset));
            return new AsyncOperationHandle<TObject>(source.Task);
        }

        public static void Release<TObject>(AsyncOperationHandle<TObject> handle) => handle.Release();
    }
}

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);
    public delegate void UnityAction<T0, T1>(T0 arg0, T1 arg1);

    public class UnityEvent
    {
        private readonly List<UnityAction> calls = new List<UnityAction>();

        public void AddListener(UnityAction call) => calls.Add(call);
        public void RemoveListener(UnityAction call) => calls.RemoveAll(c => c.Equals(call));
        public void Invoke() => Array.ForEach(calls.ToArray(), c => c());
    }

    public class UnityEvent<T0>
    {
        private readonly List<UnityAction<T0>> calls = new List<UnityAction<T0>>();

        public void AddListener(UnityAction<T0> call) => calls.Add(call);
        public void RemoveListener(UnityAction<T0> call) => calls.RemoveAll(c => c.Equals(call));
        public void Invoke(T0 arg0) => Array.ForEach(calls.ToArray(), c => c(arg0));
    }
}

namespace UnityEngine.EventSystems
{
    public interface ISelectHandler
    {
        void OnSelect(BaseEventData eventData);
    }

    public interface IDeselectHandler
    {
        void OnDeselect(BaseEventData eventData);
    }

    public interface IPointerClickHandler
    {
        void OnPointerClick(PointerEventData eventData);
    }

    public interface IPointerEnterHandler
    {
        void OnPointerEnter(PointerEventData eventData);
    }

    public interface IPointerExitHandler
    {
        void OnPointerExit(PointerEventData eventData);
    }

    public interface IPointerDownHandler
    {
        void OnPointerDown(PointerEventData eventData);
    }

    public class BaseEventData
    {
        /// <summary>
        /// The event system argument is dropped, so none of the data Unity derives from it is kept.
        /// </summary>
        public BaseEventData(EventSystem eventSystem)
        {
        }
    }

    public class PointerEventData : BaseEventData
    {
        public PointerEventData(EventSystem eventSystem) : base(eventSystem)
        {
        }
    }

    public class EventSystem : MonoBehaviour
    {
        private static readonly List<EventSystem> systems = new List<EventSystem>();

        public static EventSystem current => systems.Count > 0 ? systems[0] : null;

        public GameObject currentSelectedGameObject { get; private set; }

        // The old selection gets OnDeselect, the new one OnSelect.
        public void SetSelectedGameObject(GameObject selected)
        {
            if (selected == currentSelectedGameObject)
            {
                return;
            }
            var old = currentSelectedGameObject;
            currentSelectedGameObject = selected;
            Host.Handlers<IDeselectHandler>(old).ForEach(h => h.OnDeselect(new BaseEventData(this)));
            Host.Handlers<ISelectHandler>(selected).ForEach(h => h.OnSelect(new BaseEventData(this)));
        }

        private void OnEnable() => systems.Add(this);
        private void OnDisable() => systems.Remove(this);
    }
}

namespace UnityEngine.UI
{
    public class Image : MonoBehaviour
    {
        public Color color = Color.white;
        /// <summary>
        /// A plain field with no clamping, whereas Unity's Image clamps fillAmount to 0..1.
        /// </summary>
        public float fillAmount = 1;
    }

    // A click invokes onClick only while the Button is active and enabled.
    public class Button : MonoBehaviour, IPointerClickHandler
    {
        public UnityEvent onClick { get; } = new UnityEvent();

        public Image image => GetComponent<Image>();

        /// <summary>
        /// With no enabled EventSystem this throws, whereas Unity's Select returns without
        /// selecting.
        /// </summary>
        public void Select() => EventSystem.current.SetSelectedGameObject(gameObject);

        public void OnPointerClick(PointerEventData eventData)
        {
            if (isActiveAndEnabled)
            {
                onClick.Invoke();
            }
        }
    }

    public class Slider : MonoBehaviour
    {
        [SerializeField]
        private float current;

        public UnityEvent<float> onValueChanged { get; } = new UnityEvent<float>();

        // A new value raises onValueChanged with it.
        public float value
        {
            get => current;
            // No minimum, maximum or whole-number rounding is applied, unlike Unity's Slider,
            // which clamps the value and can round it.
            set
            {
                if (current != value)
                {
                    current = value;
                    onValueChanged.Invoke(value);
                }
            }
        }
    }
}

namespace UnityEngine.InputSystem
{
    public class InputAction
    {
        private static readonly List<InputAction> enabledActions = new List<InputAction>();
        private readonly string binding;

        public event Action<CallbackContext> performed;

        public InputAction(string name = null, string binding = null) => this.binding = binding;

        public void Enable()
        {
            if (!enabledActions.Contains(this))
            {
                enabledActions.Add(this);
            }
        }

        public void Disable() => enabledActions.Remove(this);

        internal static void Press(string path)
        {
            foreach (var action in enabledActions.ToArray())
            {
                if (action.binding == path)
                {
                    action.performed?.Invoke(new CallbackContext());
                }
            }
        }

        internal static void Clear() => enabledActions.Clear();

        public struct CallbackContext
        {
        }
    }

    public class InputDevice
    {
        public string name { get; }

        public InputDevice(string name) => this.name = name;
    }
}
