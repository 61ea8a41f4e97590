/*
 * Moves the camera along its local up axis each frame, at a speed that grows from minSpeed toward
 * maxSpeed along speedCurve over timeToReachMaxSpeed seconds, scaled by the player model's
 * UpMultiplier.
 */
using UnityEngine;

namespace Features.Player
{
    public class CameraController : MonoBehaviour
    {
        [SerializeField] PlayerModel model;
        [SerializeField]
        [Range(0.1f, 20)]
        [Tooltip("Максимальная скорость движения камеры")] 
        public float maxSpeed = 20f;
        [Range(0.1f, 600)]
        [SerializeField]
        [Tooltip("Время в секундах, за которое камера достигнет максимальной скорости")] 
        public float timeToReachMaxSpeed = 60f;
        [SerializeField]
        [Tooltip("Кривая, контролирующая изменение скорости. X-ось: время (0-1), Y-ось: множитель скорости (0-1)")]
        private AnimationCurve speedCurve;
        [SerializeField] private float minSpeed = 5.5f;

        private float elapsedTime;
        private float currentSpeed;

        private void Update()
        {
            elapsedTime += Time.deltaTime;

            // Example: after 30 s with 60 s to max speed, the curve is read at 0.5, and a curve
            // value of 0.5 gives 5.5 + 0.5 × 14.5 = 12.75.
            currentSpeed = Mathf.Lerp(minSpeed, maxSpeed, speedCurve.Evaluate(elapsedTime / timeToReachMaxSpeed));

            transform.Translate(Vector3.up * currentSpeed * model.UpMultiplier * Time.deltaTime);
        }
    }
}
