using UnityEngine;

namespace Features.Obstacle
{
    /// <summary>
    /// Marks an obstacle that hits the player.
    /// </summary>
    public class BaseObstacle : MonoBehaviour
    {
    }
}
