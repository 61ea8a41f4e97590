/*
 * Contract for anything that plays an animation through one parameterless call.
 */
namespace Features.Animation
{

    public interface IAnimation
    {
        void Play();
    }
}
