using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;

/// <summary>
/// Invokes OnPress when its object is clicked.
/// </summary>
public class PressHandler : MonoBehaviour, IPointerClickHandler
{
    public UnityEvent OnPress = new UnityEvent();

    public void OnPointerClick(PointerEventData eventData)
    {
        OnPress.Invoke();
    }
}
