// Stand-in for Realistic Car Controller (RCC_UIController): a UI button that is pressing between pointer down and up.
using UnityEngine;
using UnityEngine.EventSystems;

public class RCC_UIController : MonoBehaviour, IPointerDownHandler, IPointerUpHandler
{
    public bool pressing;

    public void OnPointerDown(PointerEventData eventData) { pressing = true; }
    public void OnPointerUp(PointerEventData eventData) { pressing = false; }
}
