/*
 * Keeps the shared GameData.isHighSpeedOn flag true only while a pointer is held down on this
 * element.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class HighSpeedEvent : MonoBehaviour,IPointerDownHandler,IPointerUpHandler
{
    public void OnPointerDown(PointerEventData eventData)
    {
        GameData.isHighSpeedOn = true;
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        GameData.isHighSpeedOn = false;
    }
}
