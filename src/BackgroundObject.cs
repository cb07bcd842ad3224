using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// Forwards background touches to GameManager. A tap calls OnBackgroundTap, and a double touch
/// centers the camera on the touch's x and cancels hunter cam.
/// </summary>
public class BackgroundObject : FPObject
{
	void Start()
	{
	}
	
	// Update is called once per frame
	void Update()
	{
	}

	public override void OnDoubleTouch(PointerEventData eventData)
	{
		GameManager.instance.CenterCameraOnXPos(eventData.worldPosition.x);

		GameManager.instance.CancelHunterCam();
	}
	public override void OnTouch(PointerEventData eventData)
	{
		GameManager.instance.OnBackgroundTap();
	}
}
