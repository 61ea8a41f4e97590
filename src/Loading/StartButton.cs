/*
 * Starts the game on first click: it loads the start cutscene when the saved "Index" value is 0,
 * which is also GetInt's result when the key is unset, and the main scene otherwise.
 */
using Features.Input;
using UnityEngine;

namespace Features.Loading
{
    public class StartButton : AbstractButton
    {
        protected bool isAlreadyClicked;

        protected override void OnClick()
        {
            if (isAlreadyClicked)
            {
                return;
            }
            LoadingController.Instance.LoadScene(PlayerPrefs.GetInt("Index") == 0 ? SceneInfo.StartCutscene : SceneInfo.Main);
            isAlreadyClicked = true;
        }
    }
}
