/*
 * Navigation button tied to a camera node found by name. Touching it moves the camera controller
 * there, cancels the hunter cam and marks itself selected through the shared SceneButtonManager.
 * Awake registers with the manager and the node and precomputes a world rectangle one screen in
 * size centred on the node. About once a second, Update scans that rectangle for humans and
 * selects the button when the main camera is inside it. FlashButton toggles the sprite for two
 * seconds.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.EventSystems;

public class SceneButton : FPObject {
	
	[HideInInspector]
	public GameObject myCameraNodeObject;
	public string CameraNodeName;
	public SceneButtonManager myManager;
	public Sprite ButtonSelected;
	public Sprite ButtonDeselected;
	
	private SpriteRenderer mySpriteRenderer;
	private CameraController myCameraController;
	public CameraNode myCameraNode;
	private Vector2 topLeft;
	private Vector2 bottomRight;
	private float UpdateSeconds;
	private float UpdateInterval = 1.0f;
	private bool deselected = true;
	private bool flashing;
	private float flashingCounter;
	private float flashingTime = 2f;
	private float flashingInterval = 0.25f;
	
	void Awake(){
		mySpriteRenderer = gameObject.GetComponent<SpriteRenderer>();
		if( mySpriteRenderer && ButtonSelected ){
			mySpriteRenderer.sprite = ButtonDeselected;
			deselected = true;
		}
		myCameraController = ( CameraController ) FindObjectOfType( typeof( CameraController ));
		myManager = ( SceneButtonManager ) FindObjectOfType( typeof( SceneButtonManager ));
		if( myManager ){
			myManager.AddSceneButton( this );
		}
		
		// The name lookup runs in Awake, so the node object must already exist in the scene;
		// otherwise the button is deactivated.
		myCameraNodeObject = GameObject.Find( CameraNodeName );
		if( myCameraNodeObject ){
			myCameraNode = myCameraNodeObject.GetComponentInChildren<CameraNode>();
			myCameraNode.RegisterSceneButton( this );
			
			Camera thisCam = Camera.main;
	        Vector3 topLeftWorld = thisCam.ViewportToWorldPoint( new Vector3(0, 0, 0) );
	        Vector3 bottomRightWorld = thisCam.ViewportToWorldPoint( new Vector3(1, 1, 0) );
	
	        // These are half the camera's visible width and height in world units; a 20 by 10 view
	        // gives 10 and 5, so the rectangle spans the node's x±10 and y±5.
	        float deltaX = (bottomRightWorld.x - topLeftWorld.x) * 0.5f;
	        float deltaY = (bottomRightWorld.y - topLeftWorld.y) * 0.5f;
	        
	        topLeft.x = myCameraNodeObject.transform.position.x - deltaX;
	        topLeft.y = myCameraNodeObject.transform.position.y - deltaY;
	        bottomRight.x = myCameraNodeObject.transform.position.x + deltaX;
			bottomRight.y = myCameraNodeObject.transform.position.y + deltaY;
		} else {
			//hide the button if we cannot find its matching camera node object.
			gameObject.SetActive( false );
		}
	}
	
	void Start(){
	}
	
	void Update(){
		UpdateSeconds += Time.deltaTime;
		// Scanning is throttled to once per UpdateInterval rather than every frame.
		if( UpdateSeconds > UpdateInterval ){
			//Do a overlap check for humans.
			CheckForHumans();
			UpdateSeconds = 0;
		}
		
		if( flashing ){
			flashingCounter += Time.deltaTime;
			// The sprite alternates every flashingInterval, so two seconds gives about eight
			// toggles.
			if( flashingCounter > flashingInterval ){
				if( mySpriteRenderer.sprite == ButtonSelected ){
					mySpriteRenderer.sprite = ButtonDeselected;
				} else {
					mySpriteRenderer.sprite = ButtonSelected;
				}
				flashingCounter = 0f;
			}
		}
	}
	
	public void FlashButton(){
		flashing = true;
		StartCoroutine( FlashingCountdown() );
	}
	
	/// <summary>
	/// Counts down flashingTime of frame time, then ends flashing and shows the sprite for the
	/// current selection. This step is needed because SelectButton and DeselectButton leave the
	/// sprite alone while flashing.
	/// </summary>
	private IEnumerator FlashingCountdown(){
		float timer = flashingTime;
		while( timer >= 0 ){
			yield return 0;
			timer -= Time.deltaTime;
		}
		flashing = false;
		if( deselected ){
			mySpriteRenderer.sprite = ButtonDeselected;
		} else {
			mySpriteRenderer.sprite = ButtonSelected;
		}
	}
	
	public override void OnTouch( PointerEventData eventData ){
		ActivateButton();
	}
	
	public void ActivateButton(){
		if( myCameraNode && myCameraController ){
			myCameraController.gotoCameraNode( myCameraNode );
			GameManager.instance.CancelHunterCam();
			if( myManager ){
				myManager.ButtonSelected( this );
			}
		}
	}
	
	public void DeselectButton(){
		if( mySpriteRenderer && ButtonDeselected ){
			// While flashing, only the state is recorded, and FlashingCountdown applies the sprite
			// when flashing ends.
			if( !flashing ){
				mySpriteRenderer.sprite = ButtonDeselected;
			}
			deselected = true;
		}
	}

	public void SelectButton(){
		if( mySpriteRenderer && ButtonSelected ){
			if( !flashing ){
				mySpriteRenderer.sprite = ButtonSelected;
			}
			deselected = false;
		}
	}
	
	public bool IsButtonSelected(){
		return !deselected;
	}

	private void CheckForHumans(){
		if( myCameraNodeObject != null ){
			// Humans still waiting for discovery are skipped. Every other human found gets its
			// location dot enabled, parented to this button and placed at local z 5.
			Collider2D[] hiddenHumanColliders = Physics2D.OverlapAreaAll( topLeft, bottomRight );
			if( hiddenHumanColliders.Length > 0 ){
				for( int pos = 0; pos < hiddenHumanColliders.Length; pos++ ){
					HumanController thisHumanController = hiddenHumanColliders[pos].gameObject.GetComponentInChildren<HumanController>();
					if( thisHumanController && thisHumanController.myState != HumanState.waitForDiscovery ){
						thisHumanController.LocationDot.SetActive( true );
						thisHumanController.LocationDot.transform.parent = transform;
			        	Vector3 localPos = Vector3.zero;
			        	localPos.z = 5f;
			        	thisHumanController.LocationDot.transform.localPosition = localPos;	
					}					
				}
			}
		}
		
		if( Camera.main ){
			Rect overlapArea = new Rect( topLeft.x, topLeft.y, (bottomRight.x - topLeft.x), (bottomRight.y - topLeft.y) );
			// This keeps the highlight on whichever area contains the camera, even when the camera
			// moved by other means than a touch.
			if( myManager && overlapArea.Contains( Camera.main.transform.position ) ){
				myManager.ButtonSelected( this );
			}
		}
	}
}
