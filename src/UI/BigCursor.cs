/*
 * Hides the system cursor and moves a UI image to the mouse position each frame, its pivot
 * defaulting to top centre so the image hangs from the pointer.
 */
using UnityEngine;

namespace Features.UI
{
    public class BigCursor : MonoBehaviour
    {
        [SerializeField]
        private RectTransform cursorTransform;
        [SerializeField]
        private Sprite cursorSprite;
        [SerializeField]
        private Vector2 pivot = new Vector2(0.5f, 1f);

        private void Start()
        {
            Cursor.visible = false;

            cursorTransform.pivot = pivot;
        }

        private void Update()
        {
            cursorTransform.position = UnityEngine.Input.mousePosition;
        }
    }
}
