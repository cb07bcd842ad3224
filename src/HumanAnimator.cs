/*
 * Animates a sprite by cycling its frames on a fixed clock, and while the Fire1 button is held
 * moves and turns the object toward the mouse in the XY plane.
 */
using UnityEngine;

public class HumanAnimator : MonoBehaviour 
{	
	public Sprite[] sprites;
	public float framesPerSecond;

	private SpriteRenderer spriteRenderer;

	public float moveSpeed;

	private Vector3 moveDirection;
	public float turnSpeed;

	// Use this for initialization
	void Start () 
	{
		spriteRenderer = renderer as SpriteRenderer;
		moveDirection = Vector3.right;
	}
	
	// Update is called once per frame
	void Update()
	{
		// Frame index comes from elapsed level time, e.g. 2.5 s at 8 fps gives 20, and with 6
		// sprites 20 % 6 selects frame 2.
		int index = (int)(Time.timeSinceLevelLoad * framesPerSecond);
		index = index % sprites.Length;
		spriteRenderer.sprite = sprites[ index];
		
		// get current position
		Vector3 currentPos = transform.position;
		
		if (Input.GetButton("Fire1"))
		{
			Vector3 mousePos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
			moveDirection = mousePos - currentPos;
						
			moveDirection.z = 0;
			moveDirection.Normalize();        
			
			// offset the character to the moveDirection.
			Vector3 target = moveDirection * moveSpeed + currentPos;
			// Lerping by deltaTime toward a point moveSpeed units away moves about moveSpeed units
			// per second.
			transform.position = Vector3.Lerp(currentPos, target, Time.deltaTime);

			float turnAngle = Mathf.Atan2(moveDirection.y, moveDirection.x) * Mathf.Rad2Deg;
			transform.rotation = Quaternion.Slerp(transform.rotation, Quaternion.Euler(0, 0, turnAngle), turnSpeed * Time.deltaTime);
		}
	}
}
