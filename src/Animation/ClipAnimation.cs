using System.Collections;
using UnityEngine;

namespace Features.Animation
{
    public sealed class ClipAnimation : FadeCanvasAnimation, StartAnimation
    {
        private Coroutine clip;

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
            // A pulse still running from an earlier open is stopped, so one loop drives the alpha.
            if (clip is not null)
            {
                StopCoroutine(clip);
            }

            clip = StartCoroutine(Clip());
        }
    }
}
