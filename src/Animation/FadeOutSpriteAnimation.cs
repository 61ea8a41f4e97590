/*
 * Play fades the attached canvas group out to full transparency.
 */
namespace Features.Animation
{
    public class FadeOutSpriteAnimation : FadeCanvasAnimation, IAnimation
    {
        public void Play()
        {
            Play(1, 0);
        }
    }
}
