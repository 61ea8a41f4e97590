/*
 * Adds one to the integer saved under key each time the player enters the trigger, counting a
 * missing key as zero.
 */
using UnityEngine;

namespace Features.Player  
{ 
    public class PrefsOnTrigger : MonoBehaviour
    {
        [SerializeField] private string key = "win";

        private void OnTriggerEnter2D(Collider2D other)
        {
            if (other.GetComponent<PlayerController>())
            {
                PlayerPrefs.SetInt(key, PlayerPrefs.GetInt(key) + 1);
            }
        }
    }
}
