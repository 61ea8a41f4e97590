/*
 * Shifts this object vertically by a fraction of the camera's vertical motion each frame for
 * parallax. It also leapfrogs background pieces upward once the camera is a full piece height
 * above one, giving an endless strip. At wake it measures the piece height and has each piece's
 * BgChanger load its first segment.
 */
using UnityEngine;

namespace Features.Map
{
    public sealed class VerticalScroller : MonoBehaviour
    {
        [Tooltip("Массив из двух объектов фона, которые будут сменяться.")]
        [SerializeField]
        private Transform[] backgrounds;
        [Tooltip("Фактор параллакса. 0 - фон не двигается, 1 - движется вместе с камерой.")]
        [SerializeField, Range(-50f, 10f)]
        private float parallaxFactor = 0.5f;
        /// <summary>
        /// The serialized value is replaced in Awake by the measured height.
        /// </summary>
        [SerializeField, Min(1f)]
        private float spriteHeight = 1000;

        private Vector3 lastCameraPosition;
        private Transform cameraTransform;
        private float yOffset = 0.05f;

        private void Awake()
        {
            cameraTransform = Camera.main.transform;
            lastCameraPosition = cameraTransform.position;

            // The first piece's height applies to all; subtracting the offset makes stacked pieces
            // overlap by that amount.
            spriteHeight = backgrounds[0].GetComponentInChildren<SpriteRenderer>().bounds.size.y - yOffset;

            // Инициализация фонов
            foreach (var background in backgrounds)
            {
                background.GetComponent<BgChanger>().Init();
            }
        }

        private void LateUpdate()
        {
            // Рассчитываем смещение фона в зависимости от параллакса и позиции камеры по Y
            transform.position += new Vector3(0f, (cameraTransform.position.y - lastCameraPosition.y) * parallaxFactor, 0f);
            lastCameraPosition = cameraTransform.position;

            // Переставляем фоны для бесшовной прокрутки
            foreach (var background in backgrounds)
            {
                // Two pieces sit one height apart, so lifting the trailing one by two heights puts
                // it above the other: height 10, piece at 0, camera at 10 moves it to 20.
                if (cameraTransform.position.y - background.position.y >= spriteHeight)
                {
                    // Перемещаем этот фон к другому объекту фона
                    background.position = new Vector3(background.position.x, background.position.y + spriteHeight * 2f, background.position.z);
                }
            }
        }
    }
}
