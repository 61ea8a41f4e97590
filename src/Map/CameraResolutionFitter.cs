/*
 * Sets the main camera's orthographic size once at start so the background sprite's width, trimmed
 * by a small offset, spans the screen width.
 */
using UnityEngine;

namespace Features.Map
{
    public class CameraResolutionFitter : MonoBehaviour
    {
        [SerializeField]
        private Sprite backgroundSprite;
        [SerializeField]
        private float spriteWidth;

        private Camera mainCamera;

        private float xOffset = -0.15f;

        void Start()
        {
            mainCamera = Camera.main;

            spriteWidth = backgroundSprite.bounds.size.x + xOffset;

            AdjustCameraSize();
        }

        private void AdjustCameraSize()
        {
            float screenRatio = (float)Screen.width / (float)Screen.height;

            // Half the visible height is width over aspect halved: width 10 on a 16:9 screen gives
            // 10 / 1.778 / 2 ≈ 2.81.
            float targetOrthographicSize = (spriteWidth / screenRatio) / 2f;

            mainCamera.orthographicSize = targetOrthographicSize;
        }
    }
}
