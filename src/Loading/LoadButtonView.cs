/*
 * Button that asks the shared LoadingController to load its configured scene, starting the load
 * only on this instance's first click.
 */
using Features.Input;
using UnityEngine;

namespace Features.Loading
{
    public class LoadButtonView : AbstractButton
    {
        [SerializeField]
        protected SceneInfo nextScene;

        protected bool isAlreadyClicked;

        protected override void OnClick()
        {
            if (isAlreadyClicked)
            {
                return;
            }
            LoadingController.Instance.LoadScene(nextScene);
            isAlreadyClicked = true;
        }
    }
}
