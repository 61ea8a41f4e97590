/*
 * After Awake the group starts fully transparent, and Play fades it in to full opacity.
 */
namespace Features.Animation
{
    public class FadeInCanvasAnimation : FadeCanvasAnimation, StartAnimation
    {
        protected override void Awake()
        {
            base.Awake();

            canvasGroup.alpha = 0;
        }

        public void Play()
        {
            base.Play(0, 1);
        }
    }
}
