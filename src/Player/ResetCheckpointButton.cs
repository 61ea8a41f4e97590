/*
 * On click, saves checkpoint index 0, which PlayerModel.Initialize reads on the next run.
 */
using UnityEngine;

namespace Features.Player
{
    public class ResetCheckpointButton : AbstractButton
    {
        protected override void OnClick()
        {
            PlayerPrefs.SetInt("Index", 0);
            PlayerPrefs.Save();
        }
    }
}
