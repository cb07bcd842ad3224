/*
 * Moves an orthographic camera between camera nodes sorted left to right, using smooth exponential
 * glides, instant x snaps and pinch zoom clamped between two sizes. Awake sorts the nodes. Start
 * relies on that order to place the camera on the starting node and to take the world rectangle
 * and x limits from the first and last nodes. Move requests are ignored while a glide runs.
 * Horizontal drags at full zoom-out step to the neighbouring node through its scene button, and
 * pinches zoom after cancelling the hunter cam.
 */
using UnityEngine;

public class CameraController : MonoBehaviour 
{
	public GUIText DateUI;
	public float scrollSpeed = 10;
	[System.NonSerialized]
	public float MaxOrthoSize = 7.5f;
	[System.NonSerialized]
	public float MinOrthoSize = 5.0f;
	/// <summary>
	/// Overwritten in Start with the first node's rectangle width when more than one node exists.
	/// </summary>
	public float viewWidth = 10.0f; 

	private bool isMoving;
	private Vector3 startPosition;
	private Vector3 targetPosition;
	/// <summary>
	/// Length of the current glide, used to scale the stopping threshold in Update.
	/// </summary>
	private float journeyLength;

	private Camera myCamera;
	private CameraNode[] myCameraNodes;
	private CameraNode myCurrentNode;
	private Rect worldRect;

	/// <summary>
	/// Clamp range for gotoHuman and gotoXPos; both stay 0 with one or no nodes, so those moves
	/// then target x 0.
	/// </summary>
	private float minX;
	private float maxX;

	private InputManager myInputManager;
	private SceneButtonManager mySceneButtonManager;

	void Awake()
	{
		myInputManager = FindObjectOfType(typeof(InputManager)) as InputManager;
		mySceneButtonManager = FindObjectOfType(typeof(SceneButtonManager)) as SceneButtonManager;
		// Sorting here, before any Start runs, lets Start and the navigation methods index nodes
		// in left-to-right order.
		SortCameraNodes();
	}

	void Start() 
	{
		Application.targetFrameRate = 60;
		
		myCamera = gameObject.camera;
		// Only the first starting node found is used; with none, the camera stays where it is and
		// myCurrentNode stays null.
		for (int i=0; i< myCameraNodes.Length; i++) 
		{
			if (myCameraNodes[i].startingNode == true) 
			{
				myCamera.transform.position = myCameraNodes[i].transform.position;
				myCurrentNode = myCameraNodes[i];
					myCameraNodes[i].StartCameraInit();
				break;
			}
		}
		
		if (myCameraNodes.Length > 1)
		{
			Vector2 topleft = myCameraNodes[0].GetTopLeft();
			Vector2 botright = myCameraNodes[myCameraNodes.Length-1].GetBottomRight();
			// Spans from the leftmost node's smaller corner to the rightmost node's larger corner;
			// with one or no nodes, worldRect keeps its default value.
			worldRect = new Rect(topleft.x,topleft.y,botright.x-topleft.x,botright.y-topleft.y);
		
			minX = myCameraNodes[0].transform.position.x;
			maxX = myCameraNodes[myCameraNodes.Length-1].transform.position.x;
		
			botright = myCameraNodes[0].GetBottomRight();
			viewWidth = botright.x - topleft.x;
		}
	}
	
	void Update() 
	{
		if (isMoving) 
		{
			// Covers a fixed fraction of the remaining distance each frame. With scrollSpeed 10 at
			// 60 frames per second that is 1 - e^(-1/6), about 15 percent, and the decay per
			// second does not depend on frame rate. The glide ends once a step is under 0.1
			// percent of the journey, so a zero-length journey ends on its first frame.
			Vector3 new_position = Vector3.Lerp(transform.position, targetPosition, 1 - Mathf.Exp(-scrollSpeed * Time.deltaTime));
			if (Vector3.Distance(transform.position,new_position) > (journeyLength * 0.001f))
			{
				transform.position = new_position;
			}
			else
			{
				isMoving = false;
			}
		}
	}
	
	public bool IsPositionInViewableWorld(Vector3 thisPos)
	{
		bool found = false;
		if (worldRect.Contains(thisPos))
		{
			found = true;
		}
		
		return found;
	}
	
	/// <summary>
	/// A repeated selection sort on x; nodes sharing an exact x position follow one another.
	/// </summary>
	private void SortCameraNodes()
	{
		// FIND AND SORT IN ORDER LEFT TO RIGHT
		CameraNode[] prevcamnodes = (CameraNode[])FindObjectsOfType(typeof(CameraNode));
		
		int totalNodes = prevcamnodes.Length;
		myCameraNodes = new CameraNode[totalNodes];
		
		// The first pass takes the strictly smallest x, so among ties the first node returned
		// takes slot 0.
		float xPos = float.MaxValue;
		foreach (CameraNode thiscameranode in prevcamnodes) 
		{
			if (thiscameranode.transform.position.x < xPos)
			{
				xPos = thiscameranode.transform.position.x;
				myCameraNodes[0] = thiscameranode;
			}
		}
		
		// now go through and find the rest in order
		for (int j=1; j<myCameraNodes.Length; j++)
		{
			// Each pass picks the smallest x not less than the previous pick, among the nodes not
			// yet picked.
			float valuePos = float.MaxValue;
			foreach (CameraNode thiscameranode in prevcamnodes)
			{
				if (thiscameranode.transform.position.x < valuePos)
				{
					// The IndexOf check over the filled slots skips nodes already placed, so nodes
					// with equal x all get placed: nodes at 5, -3 and 5 sort to -3, then both 5s
					// in the order they were found.
					if (thiscameranode.transform.position.x >= xPos && System.Array.IndexOf(myCameraNodes, thiscameranode, 0, j) < 0)
					{
						valuePos = thiscameranode.transform.position.x;
						myCameraNodes[j] = thiscameranode;
					}
				}
			}
			
			xPos = myCameraNodes[j].transform.position.x;
		}
	}
	
	public bool ShouldScaleObjects()
	{
		// True only when fully zoomed out.
		if (myCamera.orthographicSize < MaxOrthoSize) 
		{
			return false;
		}
		return true;
	}

	/// <summary>
	/// Ignored while a glide runs or when the camera is already at this node; myCurrentNode changes
	/// at once, before the glide ends.
	/// </summary>
	public void gotoCameraNode(CameraNode thisNode) 
	{
		if (!isMoving) 
		{
			if (thisNode != myCurrentNode) 
			{
				startPosition = transform.position;
				targetPosition = thisNode.transform.position;
				journeyLength = Vector3.Distance(startPosition, targetPosition);
				isMoving = true;
				myCurrentNode = thisNode;
			}
		}
	}

	/// <summary>
	/// Glides only along x to the human, clamped to the node range, and clears myCurrentNode; the
	/// drag handler later restores it from the selected scene button.
	/// </summary>
	public void gotoHuman(GameObject thisHuman) 
	{
		if (!isMoving) 
		{
			startPosition = transform.position;
			targetPosition = transform.position;
			targetPosition.x = thisHuman.transform.position.x;
			
			if (targetPosition.x < minX) 
			{
				targetPosition.x = minX;
			}
			else if (targetPosition.x > maxX) 
			{
				targetPosition.x = maxX;
			}
			
			journeyLength = Vector3.Distance(startPosition, targetPosition);
			isMoving = true;
			myCurrentNode = null;
		}
	}
	
	/// <summary>
	/// The same clamped x glide as gotoHuman; returns false when a glide is already running and
	/// nothing was started.
	/// </summary>
	public bool gotoXPos(float xPos) 
	{
		bool moved = false;
		
		if (!isMoving) 
		{
			startPosition = transform.position;
			targetPosition = transform.position;
			targetPosition.x = xPos;
			
			if (targetPosition.x < minX) 
			{
				targetPosition.x = minX;
			}
			else if (targetPosition.x > maxX) 
			{
				targetPosition.x = maxX;
			}
			
			journeyLength = Vector3.Distance(startPosition, targetPosition);
			isMoving = true;
			myCurrentNode = null;
			moved = true;
		}
		
		return moved;
	}
	
	/// <summary>
	/// Sets x at once without clamping; a running glide keeps heading to its earlier target on
	/// later frames.
	/// </summary>
	public void snapToXPos(float xPos) 
	{
		Vector3 snapToPt = transform.position;
		snapToPt.x = xPos;
	
		transform.position = snapToPt;
	}
	
	public void freeMove(Vector2 screenPos, Vector2 moveDirection, float moveMagnitude) 
	{
	}

	public void ZoomIn(float magnitude) 
	{
		// Each unit of magnitude changes the size by 0.01: a pinch delta of 50 shrinks it by 0.5,
		// never below MinOrthoSize.
		myCamera.orthographicSize -= 0.01f *  magnitude;

		if (myCamera.orthographicSize < MinOrthoSize) 
		{
			myCamera.orthographicSize = MinOrthoSize;
		}
	}

	public void ZoomOut(float magnitude) 
	{
		myCamera.orthographicSize  += 0.01f * magnitude;

		if (myCamera.orthographicSize > MaxOrthoSize) 
		{
			myCamera.orthographicSize = MaxOrthoSize;
		}
	}

	/// <summary>
	/// Activates the next node's scene button rather than moving the camera here. Does nothing at
	/// the last node, during a glide, or when myCurrentNode is null or not in the list.
	/// </summary>
	public void gotoNextCameraNode() 
	{
		if (!isMoving) 
		{
			for (int i=0; i< myCameraNodes.Length; i++) 
			{
				if (myCurrentNode == myCameraNodes[i]) 
				{
					if (i < (myCameraNodes.Length - 1)) 
					{
						myCameraNodes[i+1].mySceneButton.ActivateButton();
					}
					break;
				}
			}
		}
	}

	/// <summary>
	/// Counterpart for the node to the left; does nothing at the first node.
	/// </summary>
	public void gotoPreviousCameraNode() 
	{
		if (!isMoving) 
		{
			for (int i=0; i< myCameraNodes.Length; i++) 
			{
				if (myCurrentNode == myCameraNodes[i]) 
				{
					if (i > 0) 
					{
						myCameraNodes[i-1].mySceneButton.ActivateButton();
					}
					break;
				}
			}
		}
	}
	
	/// <summary>
	/// Returns the first starting node's position with z set to zero, or the origin when no node is
	/// marked as starting.
	/// </summary>
	public Vector3 GetStartingCameraPosition()
	{
		Vector3 pos = Vector3.zero;
		for (int i=0; i< myCameraNodes.Length; i++) 
		{
			if (myCameraNodes[i].startingNode == true) 
			{
				pos = myCameraNodes[i].transform.position;
				pos.z = 0; 			
				break;
			}
		}
		
		return pos;
	}
	
	/// <summary>
	/// Subscribes to pinch and drag-end gestures; OnDisable and OnDestroy both remove them, and
	/// removing a handler that is not subscribed has no effect.
	/// </summary>
	void OnEnable() 
	{
		EasyTouch.On_PinchIn += HandleOn_PinchIn;
		EasyTouch.On_PinchOut += HandleOn_PinchOut;
		EasyTouch.On_DragEnd += HandleOn_DragEnd;
	}
	
	private void HandleOn_Swipe(Gesture gesture)
	{
		if (myCamera.orthographicSize < MaxOrthoSize) 
		{
			Vector3 newpos = transform.position;
			Vector3 moveDirection = new Vector3(gesture.deltaPosition.x,gesture.deltaPosition.y,0);
			Vector3 target = newpos + moveDirection.normalized;

			transform.position = Vector3.MoveTowards(newpos, target, 10 * Time.deltaTime);	
		}
	}
	
	/// <summary>
	/// Pinching out zooms in, that is, it lowers the orthographic size, after cancelling the hunter
	/// cam.
	/// </summary>
	private void HandleOn_PinchOut(Gesture gesture) 
	{
		GameManager.instance.CancelHunterCam();
		ZoomIn(gesture.deltaPinch);
	}

	private void HandleOn_PinchIn(Gesture gesture) 
	{
		GameManager.instance.CancelHunterCam();
		ZoomOut(gesture.deltaPinch);
	}
	
	void OnDisable() 
	{
		UnsubscribeEvent();
	}

	void OnDestroy() 
	{
		UnsubscribeEvent();
	}

	void UnsubscribeEvent() 
	{
		EasyTouch.On_PinchIn -= HandleOn_PinchIn;
		EasyTouch.On_PinchOut -= HandleOn_PinchOut;
		EasyTouch.On_DragEnd -= HandleOn_DragEnd;
	}
	
	/// <summary>
	/// Adopts thisNode only if it is among the sorted nodes; otherwise myCurrentNode keeps its
	/// value.
	/// </summary>
	public void UpdateCurrentNode(CameraNode thisNode)
	{
		foreach (CameraNode thisCamNode in myCameraNodes)
		{
			if (thisCamNode == thisNode)
			{
				myCurrentNode = thisCamNode;
				break;
			}
		}
	}

	private void HandleOn_DragEnd(Gesture gesture)
	{
		if (myInputManager.CanSwipe())
		{
			// A drag counts only when CanSwipe allows it, it travelled more than 100 screen units
			// and the camera sits exactly at MaxOrthoSize.
			if (Vector3.Distance(gesture.startPosition,gesture.position) > 100)
			{
				if (myCamera.orthographicSize == MaxOrthoSize)
				{
					if (myCurrentNode == null)
					{
						UpdateCurrentNode(mySceneButtonManager.GetSelectedButtonCameraNode());
					}
					
					float swipeAngle = gesture.GetSwipeOrDragAngle();
				
					GameManager.instance.CancelHunterCam();
					// Angles within 15 degrees of 0 go to the previous node and those within 15
					// degrees of 180 go to the next; other drags only cancel the hunter cam.
					if (Mathf.Abs(swipeAngle) < 15)
					{
						gotoPreviousCameraNode();
					}
					else if (Mathf.Abs(swipeAngle) > 165)
					{
						gotoNextCameraNode();
					}
				}
			}
		}
	}
	
	/// <summary>
	/// Gives the rightmost or leftmost node's position with z set to zero; returns false with fewer
	/// than two nodes.
	/// </summary>
	public bool CanFindHuntingSearch(bool searchRight, out Vector3 searchPos)
	{
		bool found = false;
		searchPos = Vector3.zero;
		
		if (myCameraNodes.Length > 1)
		{
			found = true;
			
			if (searchRight)
			{
				searchPos = myCameraNodes[myCameraNodes.Length-1].transform.position;
				searchPos.z = 0;
			}
			else
			{
				searchPos = myCameraNodes[0].transform.position;
				searchPos.z = 0;
			}
		}
		
		return found;
	}

	/// <summary>
	/// Returns the first node in left-to-right order whose screen-sized rectangle holds the
	/// position, so the leftmost wins where rectangles overlap; returns null when none does.
	/// </summary>
	public CameraNode GetMyCameraNode(Vector3 position)
	{
		CameraNode found = null;
		
		for (int i=0; i<myCameraNodes.Length; i++)
		{
			if (myCameraNodes[i].IsPositionInBounds(position))
			{
				found = myCameraNodes[i];
				break;
			}
		}
		
		return found;
	}

}
