using System.Collections;

namespace Features.Animation
{
    public sealed class ClipAnimation : FadeCanvasAnimation, StartAnimation
    {
        private IEnumerator Clip()
        {
            // Pulses in and out until the component is disabled; each half lasts the fade's
            // duration.
            while (isActiveAndEnabled)
            {
                yield return Fade(0, 1);
                yield return Fade(1, 0);
            }
        }

        public void Play()
        {
            StartCoroutine(Clip());
        }
    }
}
