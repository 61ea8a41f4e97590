/*
 * Contract for animations played when a window closes, via PlayEnd.
 */
namespace Features.Animation
{
    public interface EndAnimation
    {
        void PlayEnd();
    }
}
