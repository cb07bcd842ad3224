using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// Base of every touchable scene object. A tap arrives as a pointer click and goes to OnTouch; the
/// second click of a double tap goes to OnDoubleTouch instead. Subclasses override what they need.
/// </summary>
public class FPObject : MonoBehaviour, IPointerClickHandler {

	public void OnPointerClick(PointerEventData eventData)
	{
		if (eventData.clickCount == 2) {
			OnDoubleTouch(eventData);
		}
		else {
			OnTouch(eventData);
		}
	}

	public virtual void OnTouch(PointerEventData eventData)
	{
	}

	public virtual void OnDoubleTouch(PointerEventData eventData)
	{
	}
}
