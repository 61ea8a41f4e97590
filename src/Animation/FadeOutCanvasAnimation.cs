/*
 * PlayEnd fades the canvas group out to full transparency.
 */
namespace Features.Animation
{
    public class FadeOutCanvasAnimation : FadeCanvasAnimation, EndAnimation
    {
        public void PlayEnd() => Play(1, 0);
    }
}
