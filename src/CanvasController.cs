using UnityEngine;

/// <summary>
/// On start, gives myCanvas the enabled camera named HudCamera as its world camera. With several
/// matches, the last one wins.
/// </summary>
public class CanvasController : MonoBehaviour
{
	public Canvas myCanvas;
	
	void Start()
	{
		if (myCanvas)
		{
			var cameras = Camera.allCameras;
		
			foreach (Camera n in cameras)
			{
				if (n.gameObject.name == "HudCamera")
				{
					myCanvas.worldCamera = n;
				}
			}
		}
	}
	
	void Update()
	{
	}
}
