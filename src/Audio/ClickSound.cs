/*
 * Plays the configured effect each time this UI element is clicked.
 */
using UnityEngine.EventSystems;

namespace Features.Audio
{
    public class ClickSound : BaseSound, IPointerClickHandler
    {
        public void OnPointerClick(PointerEventData eventData) => Play();
    }
}
