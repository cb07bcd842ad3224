/*
 * Records a screen-sized rectangle centred on this camera stop, measured from the main camera when
 * the node wakes, for CameraController to read and hit-test; StartCameraInit needs a scene button
 * registered first.
 */
using UnityEngine;

public class CameraNode : MonoBehaviour 
{
	private SpriteRenderer mySprite;
	public bool startingNode = false;
	public SceneButton mySceneButton;
	
	private Vector2 topLeft;
	private Vector2 bottomRight;

	void Awake()
	{
		Camera cam = Camera.main;
		
		Vector3 screenXY0 = cam.ViewportToWorldPoint(new Vector3(0.0f, 0.0f, 0));
		Vector3 screenXY1 = cam.ViewportToWorldPoint(new Vector3(1.0f, 1.0f, 0));
		
		// Half the view size, measured with the camera's size at Awake: a 20 by 15 view on a node
		// at (10, 0) gives corners (0, -7.5) and (20, 7.5), and topLeft holds the smaller x and y.
		float width = (screenXY1.x-screenXY0.x)*0.5f;
		float height = (screenXY1.y-screenXY0.y)*0.5f;
		
		topLeft.x = transform.position.x - width;
		topLeft.y = transform.position.y - height;
		
		bottomRight.x = transform.position.x + width;
		bottomRight.y = transform.position.y + height;
	}
	
	void Start ()
	{
		mySprite = gameObject.GetComponent<SpriteRenderer>();
		if (Application.isPlaying)
		{
			if (mySprite)
			{
				mySprite.renderer.enabled = false;
			}
		}
	}
	
	void Update ()
	{

	}
	
	public void RegisterSceneButton(SceneButton thisButton)
	{
		mySceneButton = thisButton;
	}
	
	public void StartCameraInit()
	{
		mySceneButton.SelectButton();
	}
	
	public bool IsPositionInBounds(Vector2 thisPosition)
	{
		Rect screenRect = new Rect(topLeft.x,topLeft.y,bottomRight.x-topLeft.x,bottomRight.y-topLeft.y);
		
		return screenRect.Contains(thisPosition);
	}
	
	public Vector2 GetTopLeft()
	{
		return topLeft;
	}
	
	public Vector2 GetBottomRight()
	{
		return bottomRight;
	}
}
