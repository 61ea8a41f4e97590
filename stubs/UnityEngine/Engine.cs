// A stand-in for the Unity engine: time, camera, screen, input, rendering, animation, audio, prefs,
// 2D colliders and the attributes.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    // Simulated time, advanced by the host's frames.
    public static class Time
    {
        internal static double clock;
        internal static double scaledClock;

        public static float timeScale { get; set; } = 1;
        public static float deltaTime { get; private set; }
        public static float unscaledDeltaTime { get; private set; }
        public static float unscaledTime => (float)clock;

        internal static void Advance(float frameTime)
        {
            unscaledDeltaTime = frameTime;
            deltaTime = frameTime * timeScale;
            clock += frameTime;
            scaledClock += deltaTime;
        }

        internal static void Reset()
        {
            clock = scaledClock = 0;
            deltaTime = unscaledDeltaTime = 0;
            timeScale = 1;
        }
    }

    public static class Screen
    {
        public static int width => 1920;
        public static int height => 1080;
    }

    public static class Input
    {
        public static Vector3 mousePosition { get; internal set; }
    }

    public static class Cursor
    {
        public static bool visible { get; set; } = true;
    }

    public static class Application
    {
        // The host's loop ends.
        public static void Quit() => Host.QuitRequested = true;
    }

    public static class Resources
    {
        public static void UnloadUnusedAssets()
        {
        }
    }

    public class Camera : Behaviour
    {
        public float orthographicSize = 5;

        public static Camera main => Host.Objects.SelectMany(o => o.components).OfType<Camera>().FirstOrDefault(c => c.enabledState);

        // Orthographic: the view is 2 * orthographicSize high and aspect times as wide, centred on the camera.
        public Vector3 ViewportToWorldPoint(Vector3 position)
        {
            var height = orthographicSize;
            var width = height * Screen.width / Screen.height;
            var center = transform.position;
            return new Vector3(center.x + (position.x * 2 - 1) * width, center.y + (position.y * 2 - 1) * height, center.z + position.z);
        }

        public Vector3 ScreenToWorldPoint(Vector3 position) =>
            ViewportToWorldPoint(new Vector3(position.x / Screen.width, position.y / Screen.height, position.z));
    }

    public class Sprite : Object
    {
        public Bounds bounds { get; }

        public Sprite(Vector2 size) => bounds = new Bounds(new Vector3(size.x, size.y, 0));
    }

    public class SpriteRenderer : Component
    {
        public Sprite sprite;

        public Bounds bounds => sprite.bounds;
    }

    public class LineRenderer : Component
    {
        private readonly List<Vector3> positions = new List<Vector3>();

        public int positionCount
        {
            get => positions.Count;
            set
            {
                positions.RemoveRange(Math.Min(value, positions.Count), Math.Max(0, positions.Count - value));
                positions.AddRange(new Vector3[Math.Max(0, value - positions.Count)]);
            }
        }

        public void SetPosition(int index, Vector3 position) => positions[index] = position;
        public Vector3 GetPosition(int index) => positions[index];

        public void SetPositions(Vector3[] newPositions)
        {
            for (int i = 0; i < newPositions.Length && i < positions.Count; i++)
            {
                positions[i] = newPositions[i];
            }
        }
    }

    public class CanvasGroup : Behaviour
    {
        public float alpha = 1;
    }

    public class Animator : Behaviour
    {
        private readonly HashSet<string> triggers = new HashSet<string>();

        public RuntimeAnimatorController runtimeAnimatorController = new RuntimeAnimatorController();

        public void SetTrigger(string name) => triggers.Add(name);

        // A trigger reads true once set.
        public bool GetBool(string name) => triggers.Contains(name);
    }

    public class RuntimeAnimatorController : Object
    {
        public AnimationClip[] animationClips = new AnimationClip[0];
    }

    public class AnimationClip : Object
    {
        public float length;
    }

    public class AudioClip : Object
    {
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;

        /// <summary>The clips played as one-shots, in order.</summary>
        public readonly List<AudioClip> playedOneShots = new List<AudioClip>();

        public bool isPlaying { get; private set; }

        public void Play() => isPlaying = clip != null;
        public void Stop() => isPlaying = false;
        public void PlayOneShot(AudioClip clip) => playedOneShots.Add(clip);
    }

    public static class PlayerPrefs
    {
        internal static readonly Dictionary<string, object> values = new Dictionary<string, object>();

        public static int GetInt(string key, int defaultValue = 0) => values.TryGetValue(key, out var v) && v is int i ? i : defaultValue;
        public static float GetFloat(string key, float defaultValue = 0) => values.TryGetValue(key, out var v) && v is float f ? f : defaultValue;
        public static void SetInt(string key, int value) => values[key] = value;
        public static void SetFloat(string key, float value) => values[key] = value;

        // The prefs live in memory for the host's run, so there is nothing to write.
        public static void Save()
        {
        }
    }

    public abstract class Collider2D : Behaviour
    {
    }

    // A box centred on its object.
    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = new Vector2(1, 1);

        internal bool Overlaps(BoxCollider2D other)
        {
            Vector2 a = transform.position, b = other.transform.position;
            return Math.Abs(a.x - b.x) < (size.x + other.size.x) / 2 && Math.Abs(a.y - b.y) < (size.y + other.size.y) / 2;
        }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class HideInInspector : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class RangeAttribute : Attribute
    {
        public RangeAttribute(float min, float max)
        {
        }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class MinAttribute : Attribute
    {
        public MinAttribute(float min)
        {
        }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class TooltipAttribute : Attribute
    {
        public TooltipAttribute(string tooltip)
        {
        }
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class RequireComponent : Attribute
    {
        public readonly Type type;

        public RequireComponent(Type type) => this.type = type;
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class CreateAssetMenuAttribute : Attribute
    {
        public string fileName { get; set; }
        public string menuName { get; set; }
    }
}
