using System;
using UnityEngine;

/// <summary>
/// Test character that walks in a straight line to the clicked point; a single click plays "walk2"
/// and a double click plays "walk_spear".
/// </summary>
public class HumanAnimTestController : MonoBehaviour
{
	//vector for walking direction
	private Vector3 moveDirection;
	//timing and movement info
	private Vector3 startMarker;
	private Vector3 endMarker;
	private float startTime;
	private float journeyLength;
	private Transform target;
	private float moveSpeed;
	
	public float walkSpeed = 2.0f;
	public float runSpeed = 5.0f;
	public float turnSpeed = 50f;

	private SkeletonAnimation myAnimator;
	
	//mouse click functions
	private int mouseClicks;
	private float mouseTimer;
	private float mouseTimerLimit = 0.4f;

	void Start()
	{
		this.moveDirection = Vector3.right;
		this.startTime = Time.time;
		this.startMarker = this.transform.position;
		this.endMarker = this.transform.position;
		// Keeps the path in the character's own depth plane so the distance is measured only in x
		// and y.
		this.endMarker.z = this.startMarker.z;
		this.journeyLength = Vector3.Distance(this.startMarker, this.endMarker);
		this.myAnimator = gameObject.GetComponent<SkeletonAnimation>();
		this.moveSpeed = 0.0f;
		
		this.SetAnimState("Idle");
	}
	void Update()
	{
		this.ProcessInput();
		
		//keep track of position and move towards endMarker
		if (this.moveSpeed > 0)
		{
			// Progress is measured from startTime, not summed each frame, so a new click restarts
			// the timing from zero.
			float distanceCovered = (Time.time - this.startTime) * this.moveSpeed;
			// A zero-length journey would divide by zero below, so a click on the character's own
			// spot moves nothing and stops on Idle at once.
			if (this.journeyLength > 0)
			{
				float fractionOfJourney = distanceCovered / this.journeyLength;
				// Example: a length of 4 at walkSpeed 2 gives fraction 0.5 after 1 second and
				// reaches 1 after 2 seconds, when the walk stops on Idle.
				if (fractionOfJourney < 1.0f)
				{
					this.transform.position = Vector3.Lerp(this.startMarker, this.endMarker, fractionOfJourney);
				}
				else 
				{
					this.moveSpeed = 0.0f;
					this.SetAnimState("Idle");
				}
			}
			else
			{
				this.moveSpeed = 0.0f;
				this.SetAnimState("Idle");
			}
			
			//Rotate while walking
			float rotateValue;
			// moveDirection is start minus end, so x is negative when the target lies to the
			// right.
			if (moveDirection.x < 0.0f) {
				//Rotate to 180
				rotateValue = 180.0f;
			}
			else {
				//Rotate to 0
				rotateValue = 0.0f;
			}
			// turnSpeed 50 times a frame of about 0.02 s gives a factor near 1, so the turn is
			// almost instant; Slerp clamps factors above 1.
			this.transform.rotation = Quaternion.Slerp(this.transform.rotation, Quaternion.Euler(0, rotateValue, 0), turnSpeed * Time.deltaTime);
		}
	}

	//animation function
	void SetAnimState(string newState)
	{
		// The clip replaces the current one on track 0 at once, with looping on.
		this.myAnimator.state.SetAnimation(0, newState, true);
	}

	void OnTriggerEnter2D(Collider2D other)
	{
		if (other.gameObject)
		{
			print("I triggered");
			AnimCollider colScript = other.gameObject.GetComponent<AnimCollider>();
			if (colScript)
			{
				// Any trigger that carries an AnimCollider stops the walk and plays that
				// collider's animation.
				this.moveSpeed = 0.0f;
				this.SetAnimState(colScript.AnimName);
			}
		}
	}
	
	/****************************************************************
	MOUSE CLICK FUNCTIONS
	***************************************************************/
	void SingleClick()
	{
		this.startTime = Time.time;
		this.startMarker = this.transform.position;
		// The z from ScreenToWorldPoint is replaced right after, so only the screen x and y
		// matter.
		this.endMarker = Camera.main.ScreenToWorldPoint(Input.mousePosition);
		this.endMarker.z = this.startMarker.z;
		
		this.moveSpeed = this.walkSpeed;
		
		this.journeyLength = Vector3.Distance(this.startMarker, this.endMarker);
		
		this.moveDirection = this.startMarker - this.endMarker;
		moveDirection.z = 0.0f;
		moveDirection.Normalize();
		
		this.SetAnimState("walk2");
	}
	void DoubleClick()
	{
		this.startTime = Time.time;
		this.startMarker = this.transform.position;
		this.endMarker = Camera.main.ScreenToWorldPoint(Input.mousePosition);
		this.endMarker.z = this.startMarker.z;
		
		this.moveSpeed = this.walkSpeed;
		
		this.journeyLength = Vector3.Distance(this.startMarker, this.endMarker);
		
		this.moveDirection = this.startMarker - this.endMarker;
		moveDirection.z = 0.0f;
		moveDirection.Normalize();
		
		this.SetAnimState("walk_spear");
	}
	private void ProcessInput()
	{
		//handling single and double clicks
		if (Input.GetMouseButtonUp(0))
		{
			// Clicks are counted on release, so holding the button registers nothing.
			this.mouseClicks++;
		}
		
		if (this.mouseClicks >= 1)
		{
			// The frame time is added, so the 0.4 window is in seconds at any frame rate.
			this.mouseTimer += Time.deltaTime;
			
			// A second click after the window still gives only one single click, because both
			// counts are cleared.
			if (this.mouseClicks >= 2)
			{
				//double-click
				if ((this.mouseTimer - this.mouseTimerLimit) < 0.0f)
				{
					Debug.Log("Mouse Double Click");
					this.mouseTimer = 0;
					this.mouseClicks = 0;
					this.DoubleClick();
				}
				else
				{
					//user was SLOW, just do single click
					Debug.Log("Timer expired");
					this.mouseClicks = 0;
					this.mouseTimer = 0;
					this.SingleClick();
				}
			}
			
			// When only one click has come, it is acted on only after the window ends, so a single
			// click always lags by about 0.4 seconds.
			if (this.mouseTimer > this.mouseTimerLimit)
			{
				Debug.Log("Single Click");
				this.mouseClicks = 0;
				this.mouseTimer = 0;
				this.SingleClick();
			}
		}
	}
}
