/*
 * Keeps one Pressed flag for UI pointer events: pointer down and pointer enter set it, and pointer
 * up and pointer exit clear it, so the last of these events to arrive decides its value.
 */
using UnityEngine;
using UnityEngine.EventSystems;

namespace PelsaNia
{
    public class PointerListener : MonoBehaviour, IPointerDownHandler, IPointerUpHandler, IPointerEnterHandler, IPointerExitHandler
    {
        public bool Pressed;

        public void OnPointerDown(PointerEventData eventData)
        {
            Pressed = true;
        }

        public void OnPointerEnter(PointerEventData eventData)
        {
            Pressed = true;
        }

        public void OnPointerExit(PointerEventData eventData)
        {
            Pressed = false;
        }

        public void OnPointerUp(PointerEventData eventData)
        {
            Pressed = false;
        }
    }
}
