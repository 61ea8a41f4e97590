/*
 * Keeps one persistent manager: the first instance builds the World, registers the UI module and
 * survives scene loads, while later copies destroy themselves.
 */
using Features.UI;
using UnityEngine;

namespace Features.Modules
{
    public sealed class GameManager : MonoBehaviour
    {
        public static GameManager Instance { get; private set; }

        public World World { get; private set; }

        private void Awake()
        {
            if (Instance == null)
            {
                Instance = this;
                World = new World(this);

                World.Add<UiModule>();

                DontDestroyOnLoad(gameObject);
            }
            else
            {
                Destroy(gameObject);
            }
        }

        private void OnDestroy()
        {
            // Only the owning instance disposes the World, so a destroyed duplicate leaves the
            // live modules intact.
            if (Instance == this)
            {
                World.Dispose();
            }
        }
    }
}
