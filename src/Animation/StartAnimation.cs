/*
 * Contract for animations played when a window opens, via Play.
 */
namespace Features.Animation
{
    public interface StartAnimation
    {
        void Play();
    }
}
