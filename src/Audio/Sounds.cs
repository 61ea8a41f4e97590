/*
 * Enumerates four sound effect identifiers, valued 0 to 3 in declaration order.
 */
namespace Features.Audio
{
    public enum Sounds
    {
        Click, Hit, Death, Mew
    }
}
