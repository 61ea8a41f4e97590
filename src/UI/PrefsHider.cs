/*
 * On each enable, shows the target only if the stored integer under the key is non-zero; a missing
 * key reads as 0.
 */
using UnityEngine;

namespace Features.UI
{
    public class PrefsHider : MonoBehaviour
    {
        [SerializeField]
        private string key = "Index";
        [SerializeField]
        private GameObject target;

        private void OnEnable()
        {
            target.SetActive(PlayerPrefs.GetInt(key) != 0);
        }

    }
}
