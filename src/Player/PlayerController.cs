/*
 * Steers the player toward the mouse: each frame it turns the player to face the pointer and
 * slides it horizontally toward the pointer's x, kept inside the screen edges. Awake resets the
 * shared model and computes those edges once from the main camera.
 */
using Features.Extensions;
using UnityEngine;

namespace Features.Player
{
    public sealed class PlayerController : MonoBehaviour
    {
        [SerializeField] private PlayerModel model;

        private Camera _camera;

        private Vector3 worldPosition;
        private Vector3 mousePosition;
        private Vector3 targetPosition;

        private float angle;

        private float minX;
        private float maxX;

        private void Awake()
        {
            model.Initialize();

            _camera = Camera.main;

            var spriteSize = GetComponentInChildren<SpriteRenderer>().bounds.size.x / 2f;

            var screenMin = _camera.ViewportToWorldPoint(new Vector3(0, 0, 0));
            var screenMax = _camera.ViewportToWorldPoint(new Vector3(1, 0, 0));

            // The edges are inset by half the sprite width, so the whole sprite stays visible.
            minX = screenMin.x + spriteSize;
            maxX = screenMax.x - spriteSize;
        }

        private void Update()
        {
            mousePosition = UnityEngine.Input.mousePosition;

            worldPosition = _camera.ScreenToWorldPoint(new Vector3(mousePosition.x, mousePosition.y, _camera.transform.position.y));

            Rotate();
            Move();
        }

        private void Rotate()
        {
            targetPosition = worldPosition - transform.position;

            if(targetPosition.y < 0)
            {
                // Clearing a downward component keeps the player from turning to face below
                // itself.
                targetPosition.y = 0;
            }

            // Subtracting 90 makes an angle of 0 point up: a pointer straight above gives atan2 =
            // 90 and so 0, while one level to the right gives -90.
            angle = Mathf.Atan2(targetPosition.y, targetPosition.x) * Mathf.Rad2Deg - 90f;

            transform.rotation = Quaternion.Slerp(transform.rotation, Quaternion.AngleAxis(angle, Vector3.forward), model.RotationSpeed * Time.deltaTime);
        }

        private void Move()
        {
            // Only x follows the pointer; y and z keep their current values.
            targetPosition = new Vector3(Mathf.Clamp(worldPosition.x, minX, maxX), transform.position.y, transform.position.z);

            transform.position = Vector3.MoveTowards(transform.position, targetPosition, model.MoveSpeed * Time.deltaTime);
        }
    }
}
