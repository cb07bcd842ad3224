/*
 * Runs one tribe member in a 2D scene as a timed state machine. Each unpaused frame, Update scans
 * for animals, runs the current state's checks each time stateTime elapses, and moves along path.
 * It also recentres the hunter camera, rescales the sprite and advances whichever timed task flag
 * is set. Commands arrive through DoSkill and the public hunting calls. Each calls SetHumanState,
 * which first rolls back any unfinished task through OldStateCleanup, then plans a path and sets
 * myPathState to waitingForPath. The matching Check routine starts walking, and on arrival starts
 * a timed task. Finishing the task credits GameManager and walks back to ReturnLocation; Spine
 * events launch projectiles, and health reaching zero ends in SetDeath.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Xml.Serialization;
using Spine;
using UnityEngine;
using UnityEngine.EventSystems;
using Random = UnityEngine.Random;

/// <summary>
/// Progress of the current walk. A destination method sets waitingForPath, a Check routine turns a
/// non-empty path into followingPath, and UpdateMovement sets reachedDestination when it consumes
/// the last waypoint, or pathingError when told to follow with no waypoints.
/// </summary>
public enum PathingState { none, waitingForPath, followingPath, reachedDestination, destinationWaiting, pathingError, blockedPathWait };
/// <summary>
/// Behaviour states. SetHumanState runs the Start routine for the new value and CheckTransitions
/// runs the matching Check routine each time stateTime elapses; huntingTargetWait has neither, so
/// it holds until an outside call such as DoHuntingAttack or DoContinueSearch changes it.
/// </summary>
public enum HumanState { spawn, idle, exploring, hunting, movement, gathering, building, crafting, tending, flee, death, huntingSearch, huntingTargetWait, huntingAttack, huntingAttackWait, huntingAmbush, huntingAmbushWait, huntingButchering, huntingFishing, tendingHealing, receivingHealing, waitForDiscovery }

/// <summary>
/// Per-human component; FPObject declares the OnTouch and OnDoubleTouch handlers overridden here,
/// and GameManager, InputManager and CameraController are the scene services it reports to and
/// queries.
/// </summary>
public class HumanController : FPObject
{
	//Speed of nav movement
	public float walkSpeed = 2.0f; 
	/// <summary>
	/// Speed used while creeping to an ambush point; runSpeed below is used for fleeing and for
	/// closing on a hunting target.
	/// </summary>
	public float crouchWalkSpeed = 1f; 
	public float runSpeed = 3f; 

	//Turn speed
	public float turnSpeed = 50f;

	//when not in view see
	public float sightRadius = 25f;
	/// <summary>
	/// Default only: SetAttackDistance replaces it with the equipped weapon's attackRange. It is
	/// the distance at which an attack starts, and it clamps and scales the upward lob added to
	/// thrown projectiles.
	/// </summary>
	private float attackDistance = 20f; 

	//baseScale for when scaling is done; 
	public float baseScale = 1f;

	/// <summary>
	/// How far short of an animal a hunter stops; replaced per weapon by SetAttackDistance. Search
	/// stops within this range, and attack approaches aim to end about half a unit inside it.
	/// </summary>
	public float approachDistance = 12f;

	/// <summary>
	/// Public because a healer reads its patient's value: the healer only starts working once the
	/// patient has reached the bed and set this to none.
	/// </summary>
	public PathingState myPathState;
	/// <summary>
	/// Kept at 1 when no frame animation runs so it is never a zero divisor in the frame thresholds
	/// in Update; the task completion methods reset it to 1.
	/// </summary>
	private int CraftingObjectTotalFrames = 1;

	/// <summary>
	/// Material credited through AddToMaterials when a gather or task finishes; returned to none
	/// after collection ends.
	/// </summary>
	private ResourceMaterial GatherResourceMaterial = ResourceMaterial.none;

	/// <summary>
	/// Waypoints from NavMesh2D; UpdateMovement walks toward path[0] and removes points as they are
	/// reached. The code treats a null result from GetSmoothedPath as no route and an empty list as
	/// nothing to follow.
	/// </summary>
	public List<Vector2> path;

	// Sounds
	public AudioClip takeDamageSound;
	public AudioClip ambushGoSound;
	public AudioClip deathSound;
	public AudioClip doItSound;
	public AudioClip weDontHaveSound;
	public AudioClip findFoodSound;

	//Animation calls
	public string idleAnim = "Idle";
	/// <summary>
	/// This and crouchWalkAnim are the only two names that SetAnimState marks as crouched.
	/// </summary>
	public string idleCrouchAnim = "idle_crouch";
	public string idleSitting = "sitting_idle";
	public string walkAnim = "walk";
	public string walkSpearAnim = "walk_spear";
	public string walkBowAnim = "walk_bow";
	public string crouchWalkAnim = "crouch";
	public string runAnim = "run";
	/// <summary>
	/// The four attack animations are queued on Spine track 1 over the track-0 base animation, so
	/// the walk or idle pose underneath is kept.
	/// </summary>
	public string attackSpearAnim = "attack_spear";
	public string attackSpearThrowerAnim = "attack_spearthrower";
	public string attackBowAnim = "attack_bow";
	public string attackSlingAnim = "attack_sling";
	public string deathAnim = "death";
	/// <summary>
	/// Also played on track 1; DoDamage subscribes a completion handler that decides death or
	/// flight once it ends.
	/// </summary>
	public string damageAnim = "damage01";
	public string sittingWorkAnim = "sitting_work";
	public string standingWorkAnim = "stand_work";
	public string fishingAnim = "throw_seine";
	public string layDownAnim = "lay_down";

	// Weapons
	public Weapon spearWeapon;
	/// <summary>
	/// Weapon assets here are read only for approachRange and attackRange in SetAttackDistance.
	/// </summary>
	public Weapon slingWeapon;
	public Weapon spearThrowerWeapon;
	public Weapon bowWeapon;

	/// <summary>
	/// Counted up by WeaponMissed; the third miss moves the hunter closer and resets the count to
	/// 0.
	/// </summary>
	private int weaponMissCount = 0;

	//Direction we are moving
	private Vector3 moveDirection;

	//Location we are moving to;
	private Vector3 startMarker;
	/// <summary>
	/// Destination handed to NavMesh2D; nearly every planning method overwrites it, copying z from
	/// startMarker so the walk stays on the ground plane.
	/// </summary>
	private Vector3 endMarker;
	private Transform target;

	//move speed
	private float moveSpeed = 0f; 

	//Animator
	private SkeletonAnimation myAnimator; 
	/// <summary>
	/// Last name passed to SetAnimState; a repeat of the same name is ignored so a looping
	/// animation is not restarted every check.
	/// </summary>
	private string myAnimState;
	/// <summary>
	/// Work animation chosen when a destination is planned and played by the Check routine on
	/// arrival.
	/// </summary>
	private string NextAnimState;
	/// <summary>
	/// Seconds between camera recentring requests while hunterCamUpdates is on.
	/// </summary>
	private float hunterCamUpdateTime = 1.5f;
	/// <summary>
	/// Animals CheckForAnimals skips; cleared when a scouting search starts and when an attack wait
	/// begins.
	/// </summary>
	public System.Collections.ArrayList ignoreTargets = new ArrayList();

	// one shot stuff
	private bool doingOneShot = false;
	/// <summary>
	/// Remembers that the Spine animator was paused so Pause is called once per change of the
	/// game's pause state rather than every frame.
	/// </summary>
	private bool animsPaused = false;

	//Crafting object
	public GameObject WorkSite;
	/// <summary>
	/// Transform marking where the hands work; its offset from the body is subtracted from a target
	/// position so this point, not the feet, lands on the resource.
	/// </summary>
	public GameObject CraftLocation;
	/// <summary>
	/// Launch point used only for arrows.
	/// </summary>
	public GameObject ArrowSpawn;
	/// <summary>
	/// Object being produced, instantiated hidden by SetCurrentResource or
	/// SetTendingCurrentResource and shown on arrival; null for childcare and fire tending.
	/// </summary>
	private GameObject CraftingObject;
	/// <summary>
	/// Scale captured at instantiation, the base SetCraftingObjectScale shrinks from.
	/// </summary>
	private Vector3 CraftingObjectBaseScale;
	/// <summary>
	/// When true, Update steps the PropAnimator frame as the task timer passes evenly spaced
	/// thresholds.
	/// </summary>
	private bool CraftingObjectFrameUpdate = false;
	/// <summary>
	/// Step count for prop tasks, kept apart from CraftingObjectCurrentFrame because that one may
	/// start at a non-zero frame number.
	/// </summary>
	private int CraftingObjectFrameCounter = 0;
	private int CraftingObjectCurrentFrame = 0;
	/// <summary>
	/// May sit on the produced object itself or on an existing prop that shows the work, such as a
	/// fire.
	/// </summary>
	private PropAnimator CraftingObjectAnimator = null;
	/// <summary>
	/// Chosen in SetCurrentResource; on arrival for crafting it selects the prop-task timer instead
	/// of the plain task timer.
	/// </summary>
	private bool CraftingUsesPropObject = false;
	//original Sort Layer ID before touched
	private int TempLayerID;

	//Current resource and object to do a task on
	private float TaskCompletionTime;
	/// <summary>
	/// Shared seconds counter for all three timed task kinds; each arrival resets it to 0 and each
	/// completion path resets it or hands off.
	/// </summary>
	private float TaskCompletionCounter;
	/// <summary>
	/// Gathering or butchering in progress; completion goes through CompleteCollectingResource.
	/// </summary>
	private bool CollectingResource = false;
	/// <summary>
	/// Resource being gathered, built, produced or tended; the completion and cleanup methods free
	/// or destroy it and set it to null.
	/// </summary>
	private ResourceInfo CurrentResource;
	/// <summary>
	/// Existing prop (bed, fire, station) marked in use for a task; every finishing path calls
	/// SetInUse(false) on it and clears it.
	/// </summary>
	private ResourceInfo PropResourceInfo;
	/// <summary>
	/// Player skill data whose experience grows on success and whose production materials are
	/// refunded on failure.
	/// </summary>
	private SkillData CurrentSkill;
	
	/// <summary>
	/// Start position recorded when a task destination is planned; GoReturnLocation walks back
	/// here.
	/// </summary>
	private Vector3 ReturnLocation;
	/// <summary>
	/// Extra object destroyed when a collection finishes, such as the animal object behind a
	/// carcass.
	/// </summary>
	private GameObject CollectionObject;
	/// <summary>
	/// Timed build or craft in progress; completion goes through CompleteDoingTask.
	/// </summary>
	private bool DoingTask = false;
	/// <summary>
	/// True from planning a task destination until work starts. OldStateCleanup uses it to refund
	/// and free things if walking is cut short, and SetAnimState keeps the work site hidden while
	/// it is set.
	/// </summary>
	private bool MoveToResource = false;
	/// <summary>
	/// Timed task whose progress is drawn on a prop; completion goes through
	/// CompleteDoingPropObjectTask.
	/// </summary>
	private bool DoingPropObjectTask = false;
	/// <summary>
	/// Set on arrival at a carcass so CompleteCollectingResource can send the tutorial's butchering
	/// notice.
	/// </summary>
	private bool isButchering = false;

	//Hunting searching
	private bool huntingSearchRight;

	//Hunter Ambush
	private Vector3 myAmbushLocation;

	/// <summary>
	/// Turned on when a hunter sights prey; UpdateHunterCam then recentres on this hunter during
	/// attack or ambush.
	/// </summary>
	private bool hunterCamUpdates;
	private float currentHunterCamUpdateTime;
	
	//Components got
	private GameManager myGameManager;
	/// <summary>
	/// Used for panel checks, work site selection and no-resource messages.
	/// </summary>
	private InputManager myInputManager;
	private BoxCollider2D myCollider;

	//Selecting a crafting worksite
	private bool SelectingWorkSite;

	public AnimalController myAnimalTarget;
	/// <summary>
	/// True when a target was assigned from outside; the attack approach then skips switching to a
	/// closer animal.
	/// </summary>
	private bool directedTarget = false;

	// Human Name tag and Popup
	public GameObject LocationDot;

	//natural navigation
	private NavBounds myNavBounds;
	/// <summary>
	/// Supplies view width, camera nodes, viewable-world tests and hunting search points.
	/// </summary>
	private CameraController myCameraController;

	// state stuff
	private float currentStateTime = 0;
	/// <summary>
	/// Seconds between CheckTransitions calls; SetHumanState resets it to baseStateTime and then
	/// sets the state's own value.
	/// </summary>
	private float stateTime = 1.0f;
	/// <summary>
	/// Idle re-rolls its next state every 5 seconds.
	/// </summary>
	private float idleStateTime = 5;
	private float baseStateTime = 1f;
	/// <summary>
	/// Also used as the check period while walking to a task, since arrival is handled directly by
	/// UpdateMovement rather than by this timer.
	/// </summary>
	private float exploringStateTime = 7f;
	private float huntingSearchStateTime = 0.5f;
	/// <summary>
	/// Attack and ambush re-check quickly, every 0.2 seconds.
	/// </summary>
	private float huntingAttackStateTime = 0.2f;
	private float huntingAttackWaitStateTime = 2f;
	private float huntingAmbushWaitStateTime = 0.5f;
	/// <summary>
	/// Public so other code can read it; change it through SetHumanState so cleanup and Start
	/// routines run.
	/// </summary>
	public HumanState myState;

	//sensing stuff
	float sensesCurrentUpdateTime = 0f;
	/// <summary>
	/// Period of the animal scan; the counter restarts at a random 0.1 to 0.5, so scans come every
	/// 0.5 to 0.9 seconds and differ between humans.
	/// </summary>
	private float sensesUpdateTime = 1f;
	/// <summary>
	/// Result of the latest scan; CheckForAnimals and CanStillSeeAnimalTarget only consider animals
	/// in it.
	/// </summary>
	System.Collections.ArrayList animalsSeen = new ArrayList();

	//Spawning stuff
	private float renderingUpdateIntervalCounter = 0f;
	/// <summary>
	/// Minimum seconds between scale and sorting updates while visible.
	/// </summary>
	private float renderingUpdateInterval = 0.06f;

	//Info
	private GameObject myInfoCanvas;
	/// <summary>
	/// Taken from the info canvas root, while myHumanInfoPopup below is searched for among the
	/// canvas children.
	/// </summary>
	private HumanInfoPopup myInfoPopup;
	/// <summary>
	/// Anchor the info canvas is placed at; Start instantiates the canvas there, so it must be
	/// assigned.
	/// </summary>
	public GameObject myInfoLocation;

	private HumanInfoPopup myHumanInfoPopup;
	/// <summary>
	/// Object this human is carried by while isBaby is set; Update pins the baby one unit above it.
	/// </summary>
	public GameObject myMom = null;
	public bool isBaby = false;

	//Tending
	private HumanController myHealingTarget = null;
	/// <summary>
	/// Healer treating this human; sent back to idle if the patient cannot reach the bed.
	/// </summary>
	private HumanController myHealer = null;

	/// <summary>
	/// Start only applies the child skin, carried-child torso, popup binding and weapon ranges when
	/// this is set, so SetHumanInfo must run before Start for them.
	/// </summary>
	public HumanInfo myHumanInfo = null;
	/// <summary>
	/// Set once in SetDeath; CheckHealth reads it so death runs only once.
	/// </summary>
	public bool IsDead = false;

	// Use this for initialization
	void Awake ()
	{
		// The singleton is read in Awake, so GameManager must have set its instance before this
		// component wakes.
		myGameManager = GameManager.instance;
		myInputManager = FindObjectOfType(typeof(InputManager)) as InputManager;

		myNavBounds= FindObjectOfType(typeof(NavBounds)) as NavBounds;
		myCameraController = FindObjectOfType(typeof(CameraController)) as CameraController;
		

		//Prepare animation
		myAnimator = gameObject.GetComponent<SkeletonAnimation>();

		//collider
		myCollider = gameObject.GetComponent<BoxCollider2D>();

		//do not ignore any targets
		ignoreTargets.Clear();
	}
	
	// Use this for initialization
	void Start () {
	// The work site prop is hidden until a sitting task starts.
	if(WorkSite)
		{
			WorkSite.SetActive(false);
		}

	//Populate name Tag
	LocationDot = Instantiate(Resources.Load("UI/humanCounter"),transform.position ,transform.rotation )as GameObject;
		// The counter marker is created hidden at the human's position.
		LocationDot.SetActive(false);

	// Resources.Load returns null for a missing asset; the null checks that follow keep the popup
	// optional.
	myInfoCanvas = Instantiate(Resources.Load("UI/HumanInfoCanvas"),myInfoLocation.transform.position ,transform.rotation )as GameObject;
	if(myInfoCanvas)
	{
		myInfoPopup = myInfoCanvas.GetComponent<HumanInfoPopup>();
	}

		//setup Moving
		moveDirection = Vector3.right;
		startMarker = transform.position;
		endMarker = transform.position;
		endMarker.z = startMarker.z;
		moveSpeed = 0f;

		if(myAnimator)
		{
		//Strobe
		myAnimator.state.Event += EventHandler;

		}

	//Set up Human Data
	if(myHumanInfo)
	{
		// Humans under 12 use the "child" skin.
		if(myHumanInfo.age < 12)
		{
			SetSkin("child");
		}

		if(myInfoCanvas)
		{
			myHumanInfoPopup = myInfoCanvas.GetComponentInChildren<HumanInfoPopup>();
			if(myHumanInfoPopup)
			{
				// Binds the popup to this human and its anchor, then shows it.
				myHumanInfoPopup.SetPopupHumanInfo(this,myInfoLocation);
				myHumanInfoPopup.ShowCanvas(true);
			}
		}
		if(myHumanInfo.carryingChild)
		{
			// Carrying a child swaps in the torso-with-child attachment; SetAnimState reapplies it
			// after each pose reset.
			myAnimator.skeleton.SetAttachment("human_torso2","torso_child");
		}
		// Replaces the default approach and attack ranges with the equipped weapon's.
		SetAttackDistance();
	}


		// get our update loops started and control buttons
		renderingUpdateIntervalCounter = 0f + Random.Range(0.01f,0.05f);
		// Random first delays stagger the scan and state checks of humans created in the same
		// frame.
		sensesCurrentUpdateTime  = 0f + Random.Range(0.1f, 0.5f);
		currentStateTime = 0f + Random.Range(0.1f, 0.25f);
		// Rendering runs once now so scale and sorting are right before the first interval passes.
		DoRenderingUpdate();

		// A human already put in waitForDiscovery keeps that state; all others start in spawn,
		// which plays idle until the first check.
		if(myState != HumanState.waitForDiscovery){
			SetHumanState(HumanState.spawn);
		}

	}

	/// <summary>
	/// Must be called before Start for the setup that depends on myHumanInfo to run.
	/// </summary>
	public void SetHumanInfo(HumanInfo info)
	{
		myHumanInfo = info;
	}

	private bool isCrouched = false;
	public bool IsCrouched()
	{
		return isCrouched;
	}

	/// <summary>
	/// Counts the attack, ambush, search and wait states as hunting; plain hunting, butchering and
	/// fishing are not included.
	/// </summary>
	public bool IsHumanHunting()
	{
		return  (myState == HumanState.huntingAttack ||
		         myState == HumanState.huntingAmbush ||
		         myState == HumanState.huntingAmbushWait ||
		         myState == HumanState.huntingAttackWait ||
		         myState == HumanState.huntingSearch ||
		         myState == HumanState.huntingTargetWait);
	}

	public bool IsHumanHuntingSearchOrTargetWaiting()
	{
		return  (myState == HumanState.huntingSearch ||
		         myState == HumanState.huntingTargetWait );

	}

	public bool IsHumanHuntingSearch()
	{
		return (myState == HumanState.huntingSearch);
	}

	public bool IsHumanHuntingTargetWait()
	{
		return (myState == HumanState.huntingTargetWait);
	}


	public bool IsHumanIdle()
	{
		return (myState == HumanState.idle);
	}

	/// <summary>
	/// Idle, exploring or plain movement can be replaced by a new order without interrupting a
	/// task.
	/// </summary>
	public bool HumanCanDoNewTask()
	{
		return( myState == HumanState.idle ||
		        myState == HumanState.exploring ||
		        myState == HumanState.movement);
	}

	public bool IsHumanIdleOrExploring()
	{
		return( myState == HumanState.idle ||
		        myState == HumanState.exploring);
	}

	public bool IsHumanHuntingAmbushWait ()
	{
		return(myState == HumanState.huntingAmbushWait);
	}

	/// <summary>
	/// Dereferences myHumanInfo, so it must be set; a human carrying a child cannot scout.
	/// </summary>
	public bool CanHumanDoHuntingSearch()
	{
		return (!myHumanInfo.carryingChild && (myState == HumanState.idle ||
		                                      myState == HumanState.exploring ||
		                                      myState == HumanState.movement));
	}

	public bool IsHumanIdleOrHuntingOrHuntingSearch()
	{
		return( myState == HumanState.idle ||
		        myState == HumanState.hunting ||
		        myState == HumanState.huntingSearch);
	}

	//Animal Interactions
	void OnTriggerEnter2D(Collider2D other)
	{
		AnimalController myTarget = other.gameObject.GetComponentInChildren<AnimalController>();
		if(myTarget != null)
		{
			 if(myTarget.health > 0)
			 {
			 }
		}

		HumanController hTgarget = other.gameObject.GetComponentInChildren<HumanController>();
		if(hTgarget != null)
		{
			if(hTgarget.myHumanInfo.health > 0)
			{
			}
		}
	}

	// Update is called once per frame
	void Update ()
	{
		//Baby mode! carried by a parent 
		if(isBaby)
		{
			// A baby does nothing but follow its carrier, even while the game is paused.
			if(myMom)
			{
				Vector3 carryingLoc = myMom.gameObject.transform.position;
				carryingLoc.y +=1f;
				gameObject.transform.position = carryingLoc;
			}
		}
		else if(!myGameManager.IsPaused() )
		{
			// Resumes the Spine animator once after a pause ends.
			if(animsPaused)
			{
				animsPaused = false;
				myAnimator.Pause(false);
			}

			// Senses run before the state checks and movement, so a flee chosen here is in place
			// before this frame's state check and movement.
			UpdateSenses();
			UpdateState();
			UpdateMovement();
			UpdateHunterCam();
			UpdateRendering();

			//Test resource collection
			if (CollectingResource) {
				TaskCompletionCounter += Time.deltaTime;
				// Collection finishes on the first frame the counter passes the production time.
				if (TaskCompletionCounter > TaskCompletionTime) {
					CompleteCollectingResource (true);

				} 
			}

			if (DoingTask) {
				TaskCompletionCounter += Time.deltaTime;
				// On completion the task is paid out before GoReturnLocation; its flag is already
				// false then, so the cleanup inside that call does not roll it back.
				if (TaskCompletionCounter > TaskCompletionTime) {
					CompleteDoingTask(true);
					GoReturnLocation();
					//Test the frame change here
				} else if(CraftingObjectFrameUpdate && TaskCompletionCounter > TaskCompletionTime/CraftingObjectTotalFrames * (CraftingObjectCurrentFrame+1)){
					// Advances at most one frame per Update. Example: CraftingObjectCurrentFrame
					// starting at 0, 5 frames and a 10 second task advance at just past 2, 4, 6
					// and 8 seconds, reaching frame 4 before completion at 10.
					CraftingObjectCurrentFrame++;
					CraftingObjectAnimator.SetAnimFrame(CraftingObjectCurrentFrame);
				}
			}

			if(DoingPropObjectTask)
			{
				TaskCompletionCounter += Time.deltaTime;
				if (TaskCompletionCounter > TaskCompletionTime)
				{
					CompleteDoingPropObjectTask(true);
					GoReturnLocation();
				}
				else if(CraftingObjectFrameUpdate && TaskCompletionCounter > TaskCompletionTime/(CraftingObjectTotalFrames+1) * (CraftingObjectFrameCounter + 1))
				{
					// Divides by frames plus one and counts steps separately from the frame
					// number. Example: frames 3 to 5 give 3 total frames; with an 8 second task,
					// steps at 2, 4 and 6 seconds show frames 3, 4 and 5, and completion at 8
					// seconds sets buildingFrameEnd.
					CraftingObjectAnimator.SetAnimFrame(CraftingObjectCurrentFrame);
					CraftingObjectCurrentFrame++;
					CraftingObjectFrameCounter++;

				}
			}

		}
		else if(!animsPaused)
		{
			// Pauses the animator once when the game pauses; all other updates are skipped while
			// paused.
			animsPaused = true;
			myAnimator.Pause(true);

		}

	}

	/// <summary>
	/// On success, collections and deconstructables are credited with
	/// AddMaterialCollectionToMaterials and destroyed, with a prop also removed from the game's
	/// prop list. Other resources credit a product or GatherResourceMaterial and are marked
	/// completed. Failure refunds the skill's production materials and frees the resource in place,
	/// with no walk back.
	/// </summary>
	private void CompleteCollectingResource (bool successful)
	{
		if (successful) {
			// add skill experience based on the data we have
			if (CurrentSkill) {
				// Experience is granted only for a successful collection.
				myHumanInfo.IncrementSkillExperience (CurrentSkill);
			}
			
			// Collections and deconstructable objects are destroyed after being credited, while
			// other gathered resources stay and are only marked completed.
			if (CurrentResource.IsTypeOfResourceMaterial (ResourceMaterial.collection) || CurrentResource.IsTypeOfResourceMaterial (ResourceMaterial.deconstructable)) {
				myGameManager.AddMaterialCollectionToMaterials (CurrentResource);
				
				//Stop a fire if its a fire
				if (CurrentResource.propsClass != PropsType.none) {
					// Taking apart a cooking prop tells the fire it sat on that nothing is cooking
					// there any more.
					if (CurrentResource.propsClass == PropsType.prop_cook && CurrentResource.cookingFireObject) {
						ResourceInfo rI = CurrentResource.cookingFireObject.GetComponentInChildren<ResourceInfo> ();
						if (rI) {
							rI.fireHasCooking = false;
						}
					}
					myGameManager.RemoveProp(CurrentResource.gameObject);
				}
				
				// The companion object is destroyed before the resource itself.
				if (CollectionObject) {
					DestroyObject(CollectionObject);
				}
				CollectionObject = null;

				if(CurrentResource){
					DestroyObject(CurrentResource.gameObject);
				}
				CurrentResource = null;
				
			} else {

				// A resource with a product class credits a product; otherwise the material chosen
				// by the gather command is credited.
				if (CurrentResource.productClass != ProductsType.none) {
					myGameManager.AddToProducts (CurrentResource.productClass, CurrentResource.ResourceAmount);
				} else {
					myGameManager.AddToMaterials (GatherResourceMaterial, CurrentResource.ResourceAmount);
				// Fish add their amount, cast to an int, to the fish achievement.
				if(CurrentResource.IsTypeOfResourceMaterial(ResourceMaterial.fish))
					{
					myGameManager.IncrementAchievement(LocalStrings.AchievementID.ACH_catchFish,(int)CurrentResource.ResourceAmount);
					}
				}
				CurrentResource.ResourceCompleted ();
				CurrentResource = null;
				
				
			}
			
			// Resetting the flag before GoReturnLocation matters: that call runs OldStateCleanup,
			// which would otherwise treat the collection as interrupted and refund it.
			GatherResourceMaterial = ResourceMaterial.none;
			CollectingResource = false;
			TaskCompletionCounter = 0f;
			WorkSite.SetActive (false);
			// The return walk is planned before the butchering notice, and OldStateCleanup does
			// not touch isButchering, so the flag is still set here.
			GoReturnLocation ();
			
			if (isButchering) {
				isButchering = false;
				//send a notify 
				
				if (myGameManager.GameIsDoingTutorial () && GameManager.instance.TutorialWaitingForEvent (TutorialEventNotify.animal_butchered)) {
					myGameManager.SendTutorialEventNotify (TutorialEventNotify.animal_butchered);
				}
			}
		} else {
			// Failure path, reached from OldStateCleanup when a collection is interrupted.
			if (CurrentSkill && CurrentSkill.productionResource) {
				GameManager.instance.RefundMaterialsForSkill (CurrentSkill);
			}
			if (CurrentResource) {
				CurrentResource.SetInUse (false);
			}
			CurrentResource = null;
			
			
			GatherResourceMaterial = ResourceMaterial.none;
			CollectingResource = false;
			TaskCompletionCounter = 0f;
			WorkSite.SetActive (false);
			
			isButchering = false;
		}
	}

	/// <summary>
	/// Frame state and the DoingTask flag are reset first in every case. Success credits the
	/// result: props are constructed (a tent moves the camp, a fire restarts), collections are
	/// credited and destroyed, and other tasks credit a product or material. Failure refunds
	/// materials, frees the prop and destroys the unfinished object.
	/// </summary>
	private void CompleteDoingTask (bool successful)
	{
		if (CurrentSkill && successful) {
			myHumanInfo.IncrementSkillExperience (CurrentSkill);
		}
		CraftingObjectFrameUpdate = false;
		CraftingObjectCurrentFrame = 0;
		CraftingObjectTotalFrames = 1;
		CraftingObjectAnimator = null;
		
		DoingTask = false;
		WorkSite.SetActive (false);

		if (CurrentResource) {
			if (successful) {
				if (PropResourceInfo) {
					PropResourceInfo.SetInUse (false);
					// A finished cooking task leaves the fire marked as cooking; a failed one
					// clears that mark.
					if (PropResourceInfo.propsClass == PropsType.prop_fire) {
						PropResourceInfo.fireHasCooking = true;
					}

					PropResourceInfo = null;
				}

				if (CurrentResource.propsClass != PropsType.none) {
					//props are constructed
					CurrentResource.ResourceConstructed ();
					// Finishing a tent moves the camp to where the builder stands.
					if (CurrentResource.propsClass == PropsType.prop_tent) {
						myGameManager.SetCampLocation (transform.position);
					} else if (CurrentResource.propsClass == PropsType.prop_fire) {
						//tell the fire to restart
						Campfire myF = CurrentResource.GetComponentInChildren<Campfire> ();
						if (myF) {
							myF.RestartFire ();
						}
					}
				} else if (CurrentResource.IsTypeOfResourceMaterial (ResourceMaterial.collection)) {
					myGameManager.AddMaterialCollectionToMaterials (CurrentResource);

					if (CollectionObject) {
						DestroyObject (CollectionObject);
					}
					CollectionObject = null;
					DestroyObject (CurrentResource.gameObject);
				} else {
					//this is a task 
					//timed production is done
					if (CurrentResource.productClass != ProductsType.none) {
						myGameManager.AddToProducts (CurrentResource.productClass, CurrentResource.ResourceAmount);

						//test achievements
						if (CurrentResource.productClass == ProductsType.basket) {
							// Achievement counts use the produced amount cast to an int.
							myGameManager.IncrementAchievement (LocalStrings.AchievementID.ACH_basketsMade, (int)CurrentResource.ResourceAmount);
						} else if (CurrentResource.IsWeaponProduct ()) {
							myGameManager.IncrementAchievement (LocalStrings.AchievementID.ACH_weaponsMade, (int)CurrentResource.ResourceAmount);
						}


					} else if (GatherResourceMaterial != ResourceMaterial.none) {
						myGameManager.AddToMaterials (GatherResourceMaterial, CurrentResource.ResourceAmount);

					}

					//probably should test specific product classes, but using scene props
					if (CurrentResource.propObject) {
						// Objects linked to a scene prop are marked constructed; others are marked
						// completed.
						CurrentResource.ResourceConstructed ();
					} else {
						CurrentResource.ResourceCompleted();
					}
				}
			} else {
				// refund the materials
				if (CurrentSkill && CurrentSkill.productionResource) {
					GameManager.instance.RefundMaterialsForSkill (CurrentSkill);
				}
				
				//reset states
				if (PropResourceInfo) {
					PropResourceInfo.SetInUse (false);
					if (PropResourceInfo.propsClass == PropsType.prop_fire) {
						PropResourceInfo.fireHasCooking = false;
					}
					
					PropResourceInfo = null;
				}
	
				// Dropping the reference only, so a collection's companion object is not destroyed
				// along with the unfinished resource.
				if (CurrentResource.IsTypeOfResourceMaterial (ResourceMaterial.collection)) {
					CollectionObject = null;
				}
				// On failure the unfinished produced object is destroyed.
				DestroyObject (CurrentResource.gameObject);
			}
			
			CurrentResource = null;
		}
	}
	
	/// <summary>
	/// Timed tasks drawn on a prop, used for tending and prop-based crafting. Both outcomes end the
	/// frame animation at buildingFrameEnd and free the prop. Success credits collections, turns a
	/// baby resource into a carried child, restarts a tended fire, or credits a product or
	/// material; failure refunds materials and drops the resource without destroying it.
	/// </summary>
	private void CompleteDoingPropObjectTask (bool successful)
	{
		if (successful) {
			if (CurrentSkill) {
				myHumanInfo.IncrementSkillExperience (CurrentSkill);
			}
			
			//if this is done by PropObject
			if (CraftingObject) {
				CraftingObjectFrameUpdate = false;
				CraftingObjectCurrentFrame = 0;
				CraftingObjectFrameCounter = 0;
				CraftingObjectTotalFrames = 1;
				
				if (CraftingObjectAnimator) {
					CraftingObjectAnimator.SetAnimFrame (CraftingObjectAnimator.buildingFrameEnd);
					CraftingObjectAnimator = null;
				}
			}
			
			
			DoingPropObjectTask = false;
			WorkSite.SetActive (false);
			
			if (PropResourceInfo) {
				PropResourceInfo.SetInUse (false);
				PropResourceInfo = null;
			}
			
			if (CurrentResource) {

				if (CurrentResource.IsTypeOfResourceMaterial (ResourceMaterial.collection)) {
					myGameManager.AddMaterialCollectionToMaterials (CurrentResource);

					if (CollectionObject) {
						DestroyObject (CollectionObject);
					}
					CollectionObject = null;
					DestroyObject (CurrentResource.gameObject);
				} else if (CurrentResource.IsTypeOfResourceMaterial (ResourceMaterial.baby)) {
					// Taking up a baby resource spawns a real baby human and records its name as
					// the carried child.
					myHumanInfo.carryingChild = true;
					myHumanInfo.carriedChildName = SpawnHumanBaby();

					DestroyObject (CurrentResource.gameObject);
				} else if (CurrentResource.propsClass == PropsType.prop_fire) {
					Campfire myF = CurrentResource.GetComponentInChildren<Campfire> ();
					if (myF) {
						myF.RestartFire ();
					}
				} else {
					if (CurrentResource.productClass != ProductsType.none) {
						myGameManager.AddToProducts (CurrentResource.productClass, CurrentResource.ResourceAmount);
					} else {
						myGameManager.AddToMaterials (GatherResourceMaterial, CurrentResource.ResourceAmount);
						//Test achievement for basic food collection
						if(GatherResourceMaterial == ResourceMaterial.food_preserved)
						{
							// Preserved food adds to the food storage achievement.
							myGameManager.IncrementAchievement(LocalStrings.AchievementID.ACH_foodStorage,(int)(CurrentResource.ResourceAmount));
						}
					}
					CurrentResource.ResourceCompleted ();
				}

				CurrentResource = null;
			}
		} else {
			if (CurrentSkill && CurrentSkill.productionResource) {
				GameManager.instance.RefundMaterialsForSkill (CurrentSkill);
			}
			if (CraftingObject) {
				CraftingObjectFrameUpdate = false;
				CraftingObjectCurrentFrame = 0;
				CraftingObjectFrameCounter = 0;
				CraftingObjectTotalFrames = 1;
				
				if (CraftingObjectAnimator) {
					CraftingObjectAnimator.SetAnimFrame (CraftingObjectAnimator.buildingFrameEnd);
					CraftingObjectAnimator = null;
				}
			}
			
			
			DoingPropObjectTask = false;
			WorkSite.SetActive (false);
			
			if (PropResourceInfo) {
				PropResourceInfo.SetInUse (false);
				PropResourceInfo = null;
			}
			
			CurrentResource = null;
		}
	}

	//something else is happening take care of leaf over and reset bools before we change states.
	private void OldStateCleanup()
	{
		// Only the first set flag is handled, in this order. The MoveToResource branch covers
		// orders interrupted before work began: it refunds materials, frees the prop, ends any
		// frame animation and frees the resource.
		if(CollectingResource){
			CompleteCollectingResource(false);
		}
		else if(DoingTask){
			CompleteDoingTask(false);
		}
		else if(DoingPropObjectTask){
			CompleteDoingPropObjectTask(false);
		}
		else if(MoveToResource) {
			if (CurrentSkill && CurrentSkill.productionResource) {
				GameManager.instance.RefundMaterialsForSkill (CurrentSkill);
			}

			if(PropResourceInfo){
				PropResourceInfo.SetInUse(false);
				PropResourceInfo = null;
			}
			
			if(CraftingObject){
				CraftingObjectFrameUpdate = false;
				CraftingObjectCurrentFrame = 0;
				CraftingObjectFrameCounter = 0;
				CraftingObjectTotalFrames  =1;
				
				if (CraftingObjectAnimator){
					CraftingObjectAnimator.SetAnimFrame(CraftingObjectAnimator.buildingFrameEnd);
					CraftingObjectAnimator = null;
				}
				
			}
			
			if(CurrentResource){
				CurrentResource.SetInUse(false);

				
				if(CurrentResource.IsTypeOfResourceMaterial (ResourceMaterial.collection)){
					CollectionObject = null;
					
				}

				// Only a prop still to be built is destroyed when walking is cut short; built
				// props (a fire being tended) and gathered scene resources are just freed.
				if(CurrentResource.propsClass != PropsType.none && !myGameManager.gameProps.Contains(CurrentResource.gameObject))
				{
					DestroyObject(CurrentResource.gameObject);
				}
				CurrentResource = null;
			}
			
			WorkSite.SetActive(false);
			MoveToResource = false;
		}
	}

	/// <summary>
	/// Every state change goes through here, so the previous task is always rolled back before the
	/// new state's Start routine runs.
	/// </summary>
	private void SetHumanState(HumanState newState)
	{
		// Captured before the change because StartFlee needs to know whether a healing job is
		// being abandoned.
		HumanState oldState = myState;
		// Each new state starts a fresh check period from zero; the branches below replace the
		// base period where needed.
		stateTime = baseStateTime;
		currentStateTime = 0f;

		// Cleanup runs even when the human is dead and the state will not change.
		OldStateCleanup();

		// don't enter a new state if we're dead
		if (myState != HumanState.death) 
		{
			// Start routines may call SetHumanState again, for example when a destination cannot
			// be found, so the final state can differ from newState.
			myState = newState;

			if (newState == HumanState.idle)
			{
				stateTime = idleStateTime;
				StartIdle();
			}
			else if (newState == HumanState.exploring)
			{
				stateTime = exploringStateTime;
				StartExploring();
			}
			else if (newState == HumanState.spawn)
			{
				StartSpawn();
			}
			else if (newState == HumanState.hunting)
			{
				StartHunting();
			}
			else if (newState == HumanState.huntingSearch)
			{
				SetAnimState(idleAnim);
				stateTime = huntingSearchStateTime;
				StartHuntingSearch();
			}
			else if (newState == HumanState.gathering)
			{
				SetAnimState(idleAnim);
				StartGathering();
			}
			else if (newState == HumanState.building)
			{
				SetAnimState(idleAnim);
				StartBuilding();
			}
			else if (newState == HumanState.crafting)
			{
				SetAnimState(idleAnim);
				StartCrafting();
			}
			else if (newState == HumanState.tending)
			{
				SetAnimState(idleAnim);
				StartTending();
			}
			else if (newState == HumanState.flee)
			{
				StartFlee(oldState);
			}
			else if (newState == HumanState.huntingAttack)
			{
				stateTime = huntingAttackStateTime;
				StartHuntingAttack();
			}
			else if (newState == HumanState.huntingAttackWait)
			{
				stateTime = huntingAttackWaitStateTime;
				StartHuntingAttackWait();
			}
			else if (newState == HumanState.huntingAmbush)
			{
				stateTime = huntingAttackStateTime;
				StartHuntingAmbush();
			}
			else if (newState == HumanState.huntingAmbushWait)
			{
				// No Start routine: arriving at the ambush point leaves myPathState at
				// reachedDestination, which the wait state's first check turns into one
				// HunterInPosition report.
				stateTime = huntingAmbushWaitStateTime;
			}
			else if (newState == HumanState.huntingButchering)
			{
				SetAnimState(idleAnim);
				StartHuntingButchering();
			}
			else if (newState == HumanState.movement)
			{
				StartMovement();
			}
			else if(newState == HumanState.huntingFishing)
			{
				SetAnimState(idleAnim);
				StartHuntingFishing();
			}
			else if(newState == HumanState.tendingHealing)
			{
				SetAnimState(idleAnim);
				StartTendingHealing();
			}
			else if(newState == HumanState.receivingHealing)
			{
				SetAnimState(idleAnim);
				StartReceivingHealing();
			}
			else if(newState == HumanState.waitForDiscovery)
			{
				StartWaitForDiscovery();
			}
		}
	}

	/// <summary>
	/// When stateTime passes, the current state's Check routine runs and the counter restarts at
	/// zero.
	/// </summary>
	private void UpdateState()
	{
		currentStateTime += Time.deltaTime;
		if (currentStateTime > stateTime)
		{
			CheckTransitions();
			currentStateTime = 0;
		}
	}

	/// <summary>
	/// Scans for animals at most about once a second and may force a flee; the loop stops at the
	/// first animal that triggers one.
	/// </summary>
	private void UpdateSenses()
	{
		sensesCurrentUpdateTime += Time.deltaTime;
		if (sensesCurrentUpdateTime > sensesUpdateTime)
		{
			// Restarting at a random offset rather than zero makes the next scan come 0.5 to 0.9
			// seconds later.
			sensesCurrentUpdateTime = 0f + Random.Range(0.1f, 0.5f);
			animalsSeen = myGameManager.HumanGetAnimalsInView(this);
			if(animalsSeen.Count > 0)
			{
				foreach(AnimalController thisAnimal in animalsSeen)
				{
					// A dangerous animal causes flight unless the human is hunting with at least
					// its minimum party size. Hunters flee only within 2.5 units instead of 10;
					// for example a party of 2 against an animal needing 3 flees at 2 units but
					// not at 3.
					if(thisAnimal.dangerousAnimal)
					{
						// hunters shouldn't see as far if they're hunting?
						if ((!IsHumanHunting()) || 
						    myGameManager.GetHuntingPartySize() < thisAnimal.minimumHunters)
						{
							float distCheck = 10.0f;
							if (IsHumanHunting())
								distCheck *= 0.25f;

							if (Vector3.Distance(transform.position, thisAnimal.transform.position) < distCheck)
							{
								SetHumanState(HumanState.flee);
								break;
							}
						}
						
						// Requested for each dangerous animal seen in a scan that does not end in
						// flight.
						myGameManager.DoGameEventPopup(GameEventNotify.first_dangerous_animal);
					}
					else if(thisAnimal.myState == AnimalState.attack)
					{
						// A non-dangerous animal only causes flight while it is attacking and
						// within 6 units.
						float distCheck = 6f; // attack distance of bigger non-dangerous animals

						if (Vector3.Distance(transform.position, thisAnimal.transform.position) < distCheck)
						{
							SetHumanState(HumanState.flee);
							break;
						}
					}
				}
			}
		}
	}

	/// <summary>
	/// Spawn only plays idle; its first check then picks exploring or idle.
	/// </summary>
	private void StartSpawn()
	{
		SetAnimState(idleAnim);
	}


	/// <summary>
	/// Going idle turns off camera following and leaves any hunting party.
	/// </summary>
	private void StartIdle()
	{
		hunterCamUpdates = false;
		myGameManager.RemoveFromHuntingParty(this);
		SetAnimState(idleAnim);
	}

	private void StartExploring()
	{
		// Plans a short walk; the exploring check starts it once a path exists.
		GetExploringDestination();
		myGameManager.RemoveFromHuntingParty(this);
		myPathState = PathingState.waitingForPath;

	}

	private void StartHunting()
	{
		myPathState = PathingState.none; 
	}

	private void StartGathering()
	{
		myPathState = PathingState.none; 
		myGameManager.RemoveFromHuntingParty(this);
	}

	private void StartBuilding()
	{
		myPathState = PathingState.none; 
		myGameManager.RemoveFromHuntingParty(this);
	}

	private void StartCrafting()
	{
		myGameManager.RemoveFromHuntingParty(this);
	}

	private void StartTending()
	{
		myGameManager.RemoveFromHuntingParty(this);
	}

	//don't switch animations
	private void StartFlee(HumanState oldState)
	{
		// Flight checks every 0.2 seconds, so a failed flee path is retried quickly.
		stateTime = 0.2f;
		hunterCamUpdates = false;

		// A healer who flees releases the patient back to idle.
		if(oldState == HumanState.tendingHealing  && myHealingTarget != null)
		{
			myHealingTarget.SetHumanState(HumanState.idle);
		}

		// If neither flight direction is viewable this sets idle, and CheckIdleTransitions does
		// not read myPathState, so the waitingForPath set below is then ignored.
		GetFleeDestination();
		myPathState = PathingState.waitingForPath; 
		myGameManager.RemoveFromHuntingParty(this);
	}

	public void CancelHuntingSearch()
	{
		//go back to thing
		GoReturnLocation();
	}

	/// <summary>
	/// Forgets any old target, records the spot to return to and joins the party before asking the
	/// camera for a search point.
	/// </summary>
	private void StartHuntingSearch()
	{
		myAnimalTarget = null; 
		directedTarget = false;
		ReturnLocation = transform.position;
		myGameManager.AddToHuntingParty(this);
		GetHuntingSearchPosition();
	}

	private void StartHuntingTargetWait()
	{
		GetHuntingTargetPosition();
	}

	private void StartHuntingAttack()
	{
		GetHuntingTargetPosition();
	}

	private void StartHuntingAttackWait()
	{
		// A new attack round may reconsider animals that were being ignored.
		ignoreTargets.Clear();
	}

	private void StartHuntingAmbush()
	{
		GetHuntingAmbushPosition();
	}

	private void StartHuntingButchering()
	{
		myGameManager.RemoveFromHuntingParty(this);
	}

	private void StartHuntingFishing()
	{
		myPathState = PathingState.none; 
		myGameManager.RemoveFromHuntingParty(this);
	}

	private void StartTendingHealing()
	{
		myGameManager.RemoveFromHuntingParty(this);

	}
	private void StartReceivingHealing()
	{
		myGameManager.RemoveFromHuntingParty(this);
	}


	private void StartMovement()
	{
		myGameManager.RemoveFromHuntingParty(this);
	}

	private void StartWaitForDiscovery()
	{
		myPathState = PathingState.none;
	}

	/// <summary>
	/// Only humans free for a new order are sent. The target is within 3 units either side of camp
	/// and up to 1 unit below it, retried up to four more times to land on the navmesh; the last
	/// try is used even if it misses.
	/// </summary>
	public void TryGoingBackToCamp()
	{
		if(HumanCanDoNewTask())
		{
			int tryMovements = 0;
			startMarker = transform.position;
			endMarker = myGameManager.GetCampLocation();

			endMarker.x += Random.Range(-3f,3f);
			endMarker.y -= Random.Range(0f,1f);

			while(!NavMesh2D.IsPointInNavMesh(endMarker) && tryMovements < 4)
			{
				endMarker = myGameManager.GetCampLocation();
				endMarker.x += Random.Range(-3f,3f);
				endMarker.y -= Random.Range(0f,1f);
				tryMovements++;
			}

			if (NavMesh2D.SceneHasNavmesh())
			{
				if (path != null && path.Count > 0)
					path.Clear();

				path = NavMesh2D.GetSmoothedPath(startMarker, endMarker);
			}
				
			myPathState = PathingState.waitingForPath; 
			// SetHumanState neither clears the path nor changes myPathState, so the route planned
			// above survives entering movement.
			SetHumanState(HumanState.movement);
		}
	}

	/// <summary>
	/// Plain dispatch; huntingTargetWait, flee-free states and death have no branch and do nothing
	/// here.
	/// </summary>
	private void CheckTransitions()
	{
		// check transitions for each state
		if (myState == HumanState.idle)
		{
			CheckIdleTransitions();
		}
		else if (myState == HumanState.exploring)
		{
			CheckExploringTransitions();
		}
		else if (myState == HumanState.spawn)
		{
			CheckSpawnTransitions();
		}
		else if (myState == HumanState.gathering)
		{
			CheckGatheringTransitions();
		}
		else if (myState == HumanState.building)
		{
			CheckBuildingTransitions();
		}
		else if (myState == HumanState.crafting)
		{
			CheckCraftingTransitions();
		}
		else if (myState == HumanState.tending)
		{
			CheckTendingTransitions();
		}
		else if (myState == HumanState.flee)
		{
			CheckFleeTransitions();
		}
		else if (myState == HumanState.hunting)
		{
			CheckHuntingTransitions();
		}
		else if (myState == HumanState.huntingSearch)
		{
			CheckHuntingSearchTransitions();
		}
		else if (myState == HumanState.huntingAttack)
		{
			CheckHuntingAttackTransitions();
		}
		else if (myState == HumanState.huntingAttackWait)
		{
			CheckHuntingAttackWaitTransitions();
		}
		else if (myState == HumanState.huntingAmbush)
		{
			CheckHuntingAmbushTransitions();
		}
		else if (myState == HumanState.huntingAmbushWait)
		{
			CheckHuntingAmbushWaitTransitions();
		}
		else if (myState == HumanState.huntingButchering)
		{
			CheckHuntingButcheringTransitions();
		}
		else if (myState == HumanState.movement)
		{
			CheckMovementTransitions();
		}
		else if (myState == HumanState.huntingFishing)
		{
			CheckHuntingFishingTransitions();
		}
		else if (myState == HumanState.tendingHealing)
		{
			CheckTendingHealingTransitions();
		}
		else if (myState == HumanState.receivingHealing)
		{
			CheckReceivingHealingTransitions();
		}
		else if (myState == HumanState.waitForDiscovery)
		{
			CheckWaitForDiscoveryTransitions();
		}
	}

	/// <summary>
	/// Random.Range with ints excludes the maximum, so values 1 to 9 give 1 to 6 two times in
	/// three: two thirds explore, one third idle.
	/// </summary>
	private void CheckSpawnTransitions()
	{
		// random chance we explore after spawning...
		if (Random.Range(1, 10) < 7)
		{
			SetHumanState(HumanState.exploring);
		}
		else
		{
			SetHumanState(HumanState.idle);
		}

	}

	private void CheckIdleTransitions()
	{
		// Same two-thirds roll as spawn; choosing idle again restarts its 5 second wait.
		if (Random.Range(1, 10) < 7)
		{
			SetHumanState(HumanState.exploring);
		}
		else
		{
			SetHumanState(HumanState.idle);
		}
	}

	private void CheckExploringTransitions()
	{
		// A path found starts walking; none found re-enters exploring, which picks a fresh random
		// destination.
		if (myPathState == PathingState.waitingForPath)
		{
			if (path != null && path.Count > 0)
			{
				SetAnimState(walkAnim);
				moveSpeed = walkSpeed;
				myPathState = PathingState.followingPath;
				// While walking the check period is 7 seconds; arrival is reported directly by
				// UpdateMovement, not by this timer.
				stateTime = exploringStateTime;
			}
			else
			{
				SetHumanState(HumanState.exploring);
			}
		}
		else if (myPathState == PathingState.reachedDestination)
		{
			SetHumanState(HumanState.idle);
		}
	}

	/// <summary>
	/// Movement without a path gives up to idle, so a failed return walk ends a task in place.
	/// </summary>
	private void CheckMovementTransitions()
	{
		if (myPathState == PathingState.waitingForPath)
		{
			if (path != null && path.Count > 0)
			{
				SetAnimState(walkAnim);
				moveSpeed = walkSpeed;
				myPathState = PathingState.followingPath;
			}
			else
			{
				SetAnimState(idleAnim);
				SetHumanState(HumanState.idle);
			}
		}
		else if (myPathState == PathingState.reachedDestination)
		{
			SetHumanState(HumanState.idle);
		}
	}

	/// <summary>
	/// Shared pattern for task states: walk once a path exists, go idle if none, and start the work
	/// when reachedDestination arrives.
	/// </summary>
	private void CheckGatheringTransitions()
	{
		if (myPathState == PathingState.waitingForPath)
		{
			if (path != null && path.Count > 0)
			{
				SetAnimState(walkAnim);
				moveSpeed = walkSpeed;
				myPathState = PathingState.followingPath;
				stateTime = exploringStateTime;
			}
			else
			{
				SetAnimState(idleAnim);
				SetHumanState(HumanState.idle);
			}
		}
		else if (myPathState == PathingState.reachedDestination)
		{
			// On arrival the chosen work animation plays and DoResourceGather starts the timed
			// collection.
			SetAnimState(NextAnimState);
			
			//Test resource collection
			DoResourceGather();
			myPathState = PathingState.none;
		}
	}

	/// <summary>
	/// On arrival the build preview becomes the real object: full colour, the sorting layer saved
	/// by BuildCommand, perspective scale and the first build frame, then the timed task starts.
	/// </summary>
	private void CheckBuildingTransitions()
	{
		if (myPathState == PathingState.waitingForPath)
		{
			if (path != null && path.Count > 0)
			{
				SetAnimState(walkAnim);
				moveSpeed = walkSpeed;
				myPathState = PathingState.followingPath;
				stateTime = exploringStateTime;
			}
			else
			{
				SetAnimState(idleAnim);
				SetHumanState(HumanState.idle);
			}
		}
		else if (myPathState == PathingState.reachedDestination)
		{
			SetAnimState(NextAnimState);
			SetCraftingObjectScale();
			if(CraftingObjectAnimator)
			{
				CraftingObjectAnimator.SetAnimFrame(CraftingObjectAnimator.buildingFrameStart);
			}

			//move it to the camp ground layer
			Color thisC = new Color (1f, 1f, 1f, 1.0f);
			// CraftingObject is assumed present here; BuildCommand created it through
			// SetCurrentResource.
			SpriteRenderer mySR = CraftingObject.GetComponentInChildren<SpriteRenderer>();

			if(mySR){
				mySR.color = thisC;
				mySR.sortingLayerID = TempLayerID;
			}
			
			// The production time of the resource sets how long the task runs.
			TaskCompletionTime = CurrentResource.GetProductionTime();
			TaskCompletionCounter = 0f;
			
			MoveToResource = false;
			DoingTask = true;
			myPathState = PathingState.none;
			
		}
		
	}

	/// <summary>
	/// Tending arrival places the produced object at the hands when there is one; childcare and
	/// fire tending clear it, so only the prop task timer starts.
	/// </summary>
	private void CheckTendingTransitions()
	{
		if (myPathState == PathingState.waitingForPath)
		{
			if (path != null && path.Count > 0)
			{
				SetAnimState(walkAnim);
				moveSpeed = walkSpeed;
				myPathState = PathingState.followingPath;
				stateTime = exploringStateTime;
			}
			else
			{
				SetAnimState(idleAnim);
				SetHumanState(HumanState.idle);
			}
		}
		else if (myPathState == PathingState.reachedDestination)
		{
			SetAnimState(NextAnimState);

			if(CraftingObject)
			{
				CraftingObject.transform.position = CraftLocation.transform.position;
				CraftingObject.transform.rotation = CraftLocation.transform.rotation;
				SetCraftingObjectScale();			
				CraftingObject.SetActive(true);
			}
			
			//Test resource collection
			TaskCompletionTime = CurrentResource.GetProductionTime();
			// Shows the starting frame chosen by SetTendingCurrentResource before timed steps
			// begin.
			if(CraftingObjectAnimator)
			{
				CraftingObjectAnimator.SetAnimFrame(CraftingObjectCurrentFrame);
			}

			TaskCompletionCounter = 0f;
			MoveToResource = false;
			DoingPropObjectTask = true;
			myPathState = PathingState.none;
		}

	}

	private void CheckCraftingTransitions()
	{
		if (myPathState == PathingState.waitingForPath)
		{
			if (path != null && path.Count > 0)
			{
				SetAnimState(walkAnim);
				moveSpeed = walkSpeed;
				myPathState = PathingState.followingPath;
				stateTime = exploringStateTime;
			}
			else
			{
				SetAnimState(idleAnim);
				SetHumanState(HumanState.idle);
			}
		}
		else if (myPathState == PathingState.reachedDestination)
		{
			SetAnimState(NextAnimState);
			CraftingObject.transform.position=CraftLocation.transform.position;	
			CraftingObject.transform.rotation=CraftLocation.transform.rotation;
			SetCraftingObjectScale();			
			CraftingObject.SetActive(true);
			
			//Test resource collection
			TaskCompletionTime = CurrentResource.GetProductionTime();
			TaskCompletionCounter = 0f;
			
			// Crafting with frames drawn on a prop uses the prop task timer; other crafting uses
			// the plain task timer.
			if(!CraftingUsesPropObject){
				DoingTask = true;
			}else{
				DoingPropObjectTask = true;
			}
			MoveToResource = false;
			myPathState = PathingState.none;
			
		}
		
	}

	/// <summary>
	/// Flight runs at runSpeed with any attack or damage overlay cleared; with no path it plans a
	/// new flight without a state change.
	/// </summary>
	private void CheckFleeTransitions()
	{
		if (myPathState == PathingState.waitingForPath)
		{
			if (path != null && path.Count > 0)
			{
				ClearOneShots();
				SetAnimState(runAnim);
				moveSpeed = runSpeed;
				myPathState = PathingState.followingPath;
			}
			else
			{
				// Passing flee as the old state keeps StartFlee from releasing a patient a second
				// time.
				StartFlee(myState);
			}
		}
		else if (myPathState == PathingState.reachedDestination)
		{
			SetHumanState(HumanState.idle);
		}
	}

	private void CheckHuntingTransitions()
	{
		if (myPathState == PathingState.waitingForPath)
		{
			if (path != null && path.Count > 0)
			{
				SetAnimState(walkAnim);
				moveSpeed = walkSpeed;
				myPathState = PathingState.followingPath;
			}
			else
			{
				SetAnimState(idleAnim);
				SetHumanState(HumanState.idle);
			}
		}
		else if (myPathState == PathingState.reachedDestination)
		{
			myPathState = PathingState.none; 
			SetHumanState(HumanState.idle);
		}
	}

	/// <summary>
	/// While walking, keeps looking for prey. Within approachDistance of it the hunter stops, faces
	/// it, switches on camera following and tells the party where to gather; the next check waits
	/// on the target or gives up.
	/// </summary>
	private void CheckHuntingSearchTransitions()
	{
		if (myPathState == PathingState.waitingForPath)
		{
			if (path != null && path.Count > 0)
			{
				SetAnimState(walkAnim);
				moveSpeed = walkSpeed;
				myPathState = PathingState.followingPath;
			}
			else
			{
				SetAnimState(idleAnim);
				SetHumanState(HumanState.idle);
			}

		}
		else if (myPathState == PathingState.followingPath)
		{
			// check for animals in the way, but only if they've not been directed to the
			// target that the hunters are going for
			if (!myAnimalTarget || myAnimalTarget.health <= 0)
			{
				// No live target yet, so the latest scan is searched; an animal found this way is
				// not directed.
				directedTarget = false;
				myAnimalTarget = CheckForAnimals();
			}
			else if (Vector3.Distance(gameObject.transform.position, myAnimalTarget.transform.position) <= approachDistance)
			{
				// Camera offset is 35 percent of the view width; for a 20 unit view the point is 7
				// units along the human's negative right axis.
				float distOffCenter = myCameraController.viewWidth * 0.35f;

				moveSpeed = 0;
				path.Clear();
				// Same sign convention as UpdateMovement (position minus goal), so the sprite
				// turns toward the animal.
				moveDirection = transform.position - myAnimalTarget.gameObject.transform.position;
				moveDirection.Normalize();
				
				SetAnimState(idleAnim);

				Vector3 myRelativePos = transform.position + -transform.right * distOffCenter;
				hunterCamUpdates = true;
				myGameManager.NotifyHunters(this, myRelativePos.x, myAnimalTarget);
				
				// Stopping here is treated as arrival; the next check decides between waiting on
				// the target and going idle.
				myPathState = PathingState.reachedDestination;
			}
		}
		else if (myPathState == PathingState.reachedDestination)
		{
			myPathState = PathingState.none;
			// The target must still be in the latest animal scan and alive, otherwise the search
			// ends.
			if (myAnimalTarget && CanStillSeeAnimalTarget())
			{
				SetAnimState(idleCrouchAnim);
				SetHumanState(HumanState.huntingTargetWait);

			}
			else
			{
				SetHumanState(HumanState.idle);
			}
		}

	}

	/// <summary>
	/// Closes in on the target at runSpeed. With no path it tries a short step around the obstacle.
	/// On arrival it either attacks and waits, or plans again. While running, undirected hunters
	/// switch to a closer huntable animal.
	/// </summary>
	private void CheckHuntingAttackTransitions()
	{
		if (myPathState == PathingState.waitingForPath)
		{
			if (path != null && path.Count > 0)
			{
				// Clears any attack or damage overlay so the run plays cleanly.
				myAnimator.state.ClearTrack(1);
				SetAnimState(runAnim);
				moveSpeed = runSpeed;
				myPathState = PathingState.followingPath;
			}
			else
			{
				// No route: try a half-unit step toward the animal's chest height, then a point 2
				// units lower.
				HuntingTargetAvoidObstacle();
			}
		}
		else if (myPathState == PathingState.reachedDestination)
		{
			// check our target, because they might not be able to be reached
			if(HuntingAttackCheckTarget())
			{
				// Queues the weapon animation; the wait state then holds until it completes.
				DoHuntAttackCommand();
				
				//wait around for attack to get done
				myPathState = PathingState.none;
				SetHumanState(HumanState.huntingAttackWait);
			}
			else if(myPathState == PathingState.none)
			{
				// Reached only when HuntingAttackCheckTarget found no animal and set myPathState
				// to none. If it planned a new approach instead, myPathState is waitingForPath and
				// the attack continues with that path.
				myAnimalTarget = null;
				SetHumanState(HumanState.idle); 
			}
		}
		else if (myPathState == PathingState.followingPath)
		{
			// check for a better target if we weren't forced in on this one
			if(!directedTarget)
				CheckForCloserTarget();

		}
	}

	/// <summary>
	/// Checks every 2 seconds, and only after the attack animation has finished: attack again if
	/// the target lives, otherwise pick the nearest huntable animal, otherwise go idle.
	/// </summary>
	private void CheckHuntingAttackWaitTransitions()
	{
		// check signal that we're done attacking
		if (!doingOneShot)
		{
			if (myAnimalTarget && myAnimalTarget.health > 0)
			{
				//attack again
				SetHumanState(HumanState.huntingAttack);
			}
			else
			{
				// look again
				myAnimalTarget = CheckForAnimals();
				// A replacement target is never treated as directed, so closer-target switching
				// applies to it.
				directedTarget = false;

				if (myAnimalTarget && myAnimalTarget.health > 0)
				{
					//attack again
					SetHumanState(HumanState.huntingAttack);
				}
				else
				{
					// stop
					myAnimalTarget = null;
					directedTarget = false;
					SetHumanState(HumanState.idle);
				}
			}
		}
	}

	/// <summary>
	/// The ambush approach is walked crouched at crouchWalkSpeed, and the human crouches in place
	/// on arrival.
	/// </summary>
	private void CheckHuntingAmbushTransitions()
	{
		if (myPathState == PathingState.waitingForPath)
		{
			if (path != null && path.Count > 0)
			{
				SetAnimState(crouchWalkAnim);
				moveSpeed = crouchWalkSpeed;
				myPathState = PathingState.followingPath;
			}
			else
			{
				SetAnimState(idleAnim);
				SetHumanState(HumanState.idle);
			}
		}
		else if (myPathState == PathingState.reachedDestination)
		{
			SetAnimState(idleCrouchAnim);
			SetHumanState(HumanState.huntingAmbushWait);
		}
	}

	/// <summary>
	/// Runs once per ambush: reachedDestination carried over from the approach is turned into none
	/// after reporting.
	/// </summary>
	private void CheckHuntingAmbushWaitTransitions()
	{
		if (myPathState == PathingState.reachedDestination)
		{
			myPathState = PathingState.none;
			// Reports readiness to GameManager.
			myGameManager.HunterInPosition();
		}
	}

	/// <summary>
	/// Arrival at a carcass starts a timed collection; CompleteCollectingResource then pays out
	/// and, because isButchering is set, sends the tutorial notice.
	/// </summary>
	private void CheckHuntingButcheringTransitions()
	{
		if (myPathState == PathingState.waitingForPath)
		{
			if (path != null && path.Count > 0)
			{
				SetAnimState(walkAnim);
				moveSpeed = walkSpeed;
				myPathState = PathingState.followingPath;
				stateTime = exploringStateTime;
			}
			else
			{
				SetAnimState(idleAnim);
				SetHumanState(HumanState.idle);
			}
		}
		else if (myPathState == PathingState.reachedDestination)
		{
			SetAnimState(NextAnimState);

			isButchering = true;
			TaskCompletionTime = CurrentResource.GetProductionTime();
			TaskCompletionCounter = 0f;
			CollectingResource = true;
			MoveToResource = false;
			myPathState = PathingState.none;
		}
	}

	/// <summary>
	/// Fishing reuses the gather flow: on arrival DoResourceGather times the catch.
	/// </summary>
	private void CheckHuntingFishingTransitions()
	{
		if (myPathState == PathingState.waitingForPath)
		{
			if (path != null && path.Count > 0)
			{
				SetAnimState(walkAnim);
				moveSpeed = walkSpeed;
				myPathState = PathingState.followingPath;
				stateTime = exploringStateTime;
			}
			else
			{
				SetAnimState(idleAnim);
				SetHumanState(HumanState.idle);
			}
		}
		else if (myPathState == PathingState.reachedDestination)
		{
			SetAnimState(NextAnimState);
			DoResourceGather();
			myPathState = PathingState.none;
		}
	}

	/// <summary>
	/// The healer walks to the bed and waits until the patient has also arrived. It then heals 5
	/// points each check, every 7 seconds, capped at 100. Example: a patient at 80 reaches 100 on
	/// the fourth check and is released on the fifth, about 35 seconds in.
	/// </summary>
	private void CheckTendingHealingTransitions()
	{
		if (myPathState == PathingState.waitingForPath)
		{
			if (path != null && path.Count > 0)
			{
				SetAnimState(walkAnim);
				moveSpeed = walkSpeed;
				myPathState = PathingState.followingPath;
				stateTime = baseStateTime;
			}
			else
			{
				SetAnimState(idleAnim);
				SetHumanState(HumanState.idle);
				if(myHealingTarget)
				{
					myHealingTarget.SetHumanState(HumanState.idle);
				}
			}
		}
		else if (myPathState == PathingState.reachedDestination)
		{
			// MoveToResource stays true through the whole job, so leaving it early, such as by
			// fleeing, makes OldStateCleanup refund the remedy and free the bed.
			SetAnimState(NextAnimState,false);
			//check for the other human being done too (as well as this being done first)
			myPathState = PathingState.destinationWaiting; 



		}
		else if (myPathState == PathingState.destinationWaiting)
		{
			// A healer whose patient is gone stops and goes idle.
			if(myHealingTarget)
			{
				// The patient sets its own myPathState to none on arriving at the bed.
				if(myHealingTarget.myPathState == PathingState.none)
				{
					// Healing starts; the longer check period sets the pace of the 5 point steps.
					SetAnimState(sittingWorkAnim);
					//gether resource materials counts as healing here
					myPathState = PathingState.none;
					stateTime = exploringStateTime;
				}
			}
			else
			{
				SetAnimState(idleAnim);
				SetHumanState(HumanState.idle);
			}
		}
		else if (myPathState == PathingState.none)
		{
			//check to see if target is healed
			if(myHealingTarget.myHumanInfo.health <100)
			{
				// Each step also heals the child this healer carries, if any.
				myHealingTarget.myHumanInfo.health +=5;
				if(myHumanInfo.carryingChild)
				{
					myGameManager.HealBabyByName(myHumanInfo.carriedChildName,true);
				}
				// Capped so the last step cannot push health over 100.
				if(myHealingTarget.myHumanInfo.health >100)
				{
					myHealingTarget.myHumanInfo.health = 100;
				}
			}
			else
			{
				// healed: the remedy is used, so the cleanup does not refund it; the bed is free again
				MoveToResource = false;
				PropResourceInfo.SetInUse(false);
				PropResourceInfo = null;
				SetAnimState(idleAnim);
				SetHumanState(HumanState.idle);
			}
		}
	}

	/// <summary>
	/// The patient walks to the bed and lies down. Health is raised by the healer; once it reaches
	/// 100 this clears the patient's disease and any carried child's disease or injury, then goes
	/// idle.
	/// </summary>
	private void CheckReceivingHealingTransitions()
	{
		if (myPathState == PathingState.waitingForPath)
		{
			if (path != null && path.Count > 0)
			{
				SetAnimState(walkAnim);
				moveSpeed = walkSpeed;
				myPathState = PathingState.followingPath;
				stateTime = exploringStateTime;
			}
			else
			{
				SetAnimState(idleAnim);
				SetHumanState(HumanState.idle);
				if(myHealer){
					myHealer.SetHumanState(HumanState.idle);
				}
			}
		}
		else if (myPathState == PathingState.reachedDestination)
		{
			// Non-looping so the lie-down animation holds its last pose.
			SetAnimState(NextAnimState,false);
			//check for the other human being done too (as well as this being done first)
			myPathState = PathingState.none; 

		}else if (myPathState == PathingState.none)
		{

			// Disease is only cured once health is full.
			if(myHumanInfo.health >=100)
			{
				if (myHumanInfo.diseased || (myHumanInfo.carryingChild && myGameManager.IsBabyDiseasedOrHurt(myHumanInfo.carriedChildName)))
				{
					myHumanInfo.diseased =false;
					if(myHumanInfo.carryingChild)
					{
						myGameManager.CureBabyDiseaseByName(myHumanInfo.carriedChildName);
						myGameManager.HealBabyByName(myHumanInfo.carriedChildName,true);		
					}
				}
				SetAnimState(idleAnim);
				SetHumanState(HumanState.idle);
			}

		}

	}

	/// <summary>
	/// Checked each second until another human is within 10 units. The new member is then
	/// announced, added to the tribe list and achievement total, and made idle. Its spawner id is
	/// stored in PlayerPrefs with the value 1.
	/// </summary>
	private void CheckWaitForDiscoveryTransitions()
	{
		if (myGameManager.HumansInRadius(gameObject, 10f))
		{
			// The localized body text is followed by the human's name and an exclamation mark.
			string discoverString = LocalStrings.GetPopupMainBodyStringForCurrentLanguage(LocalStrings.PopupMainBodyStrings.discover_newTribeMember) + myHumanInfo.Name + "!";
			myGameManager.DoInfoPopupByMainBodyString(LocalStrings.PopupTitleStrings.discover,discoverString,LocalStrings.PopupFooterStrings.empty);
	
			myGameManager.humanControllers.Add(this);
			myGameManager.UpdateAchievementTotal(LocalStrings.AchievementID.ACH_tribeSize);
			SetHumanState(HumanState.idle);

			//remember that this has been disocvered
			PlayerPrefs.SetInt(myHumanInfo.HumanSpawnerID,1);
			// Saved immediately so the discovery is kept even if the game stops soon after.
			PlayerPrefs.Save();

		}
	}

	/// <summary>
	/// Picks a point 2 to 5 units left or right and up to half a unit up or down. Example: from x
	/// 10 a roll of +4 aims at 14; if 14 is outside the current camera node, the walk mirrors to 6.
	/// </summary>
	private void GetExploringDestination()
	{
		// Set up the points to move between
		startMarker = transform.position;

		// now random stuff
		float distOne;
		// Even chance of either direction; the inner ranges give magnitudes between 2 and 5.
		if(Random.Range(0f, 1f) < 0.5)
		{
			distOne = Random.Range (0f,3f) + 2f;
		}
		else
		{
			distOne = Random.Range(-3f, 0f) - 2f;
		}

		float distTwo = Random.Range(-0.5f, 0.5f);

		endMarker.x = startMarker.x + distOne;
		endMarker.y = startMarker.y + distTwo;
		
		CameraNode node = myCameraController.GetMyCameraNode(startMarker);
		if (node)
		{
		// The mirror is not checked again, so the mirrored point is used even if it is also out of
		// bounds.
		if(!node.IsPositionInBounds( endMarker))
		{
			//we don't want to explore outside the node we're in, so go the other way
			endMarker.x = startMarker.x - distOne;
			endMarker.y = startMarker.y - distTwo;
		}
		}

		endMarker.z = startMarker.z;

		// Without a navmesh, path is left as it was.
		if (NavMesh2D.SceneHasNavmesh())
		{
			if (path != null && path.Count > 0)
				path.Clear();

			path = NavMesh2D.GetSmoothedPath(startMarker, endMarker);
		}

	}

	/// <summary>
	/// Walks to an existing station prop and marks it in use; with no prop nothing is planned.
	/// </summary>
	private void GetCraftingDestination(SkillData thisSkill, ResourceInfo thisPropResource)
	{
		if (thisPropResource)
		{
			PropResourceInfo = thisPropResource;
			thisPropResource.SetInUse(true);
			
			// CurrentResource is the object just instantiated by SetCurrentResource, which
			// CraftCommand runs first.
			if (CurrentResource && CurrentResource.produceSitting)
			{
				SetNextAnimState(sittingWorkAnim);
			}
			else
			{
				SetNextAnimState(standingWorkAnim);
			}
			
			// Set up the points to move between
			startMarker = transform.position;
			endMarker = thisPropResource.gameObject.transform.position;
			endMarker.z = startMarker.z;
			ReturnLocation = startMarker;
			
			if (NavMesh2D.SceneHasNavmesh())
			{
				if (path != null && path.Count > 0)
					path.Clear();

				path = NavMesh2D.GetSmoothedPath(startMarker, endMarker);
				// MoveToResource is only set when a route was requested, so a scene without a
				// navmesh has nothing to roll back.
				MoveToResource = true;
				myPathState = PathingState.waitingForPath; 
			}
			
		}
	}

	/// <summary>
	/// Like the crafting destination, with the healer sitting 0.1 units above the bed's position.
	/// </summary>
	private void GetTendingHealingDestination(SkillData thisSkill, ResourceInfo thisPropResource)
	{
		if (thisPropResource)
		{
			PropResourceInfo = thisPropResource;
			thisPropResource.SetInUse(true);
			
				SetNextAnimState(idleSitting);
			
			// Set up the points to move between
			startMarker = transform.position;
			endMarker = thisPropResource.gameObject.transform.position;
			// The offset puts the healer at the bed, slightly apart from the patient's 0.25 unit
			// offset.
			endMarker.y += .1f;
			endMarker.z = startMarker.z;
			ReturnLocation = startMarker;
			
			if (NavMesh2D.SceneHasNavmesh())
			{
				if (path != null && path.Count > 0)
					path.Clear();
				
				path = NavMesh2D.GetSmoothedPath(startMarker, endMarker);
				MoveToResource = true;
				myPathState = PathingState.waitingForPath; 
			}
			
		}
	}

	//used by the child being healed
	public void GotoHealingDestination(HumanController healer, ResourceInfo thisPropResource)
	{
		// Called on the patient after it entered receivingHealing. MoveToResource is not set, so
		// the patient's own cleanup never refunds the remedy.
		if (thisPropResource)
		{

			SetNextAnimState(layDownAnim);
			myHealer = healer;

			// Set up the points to move between
			startMarker = transform.position;
			endMarker = thisPropResource.gameObject.transform.position;
			// The patient lies 0.25 units above the bed's position.
			endMarker.y += 0.25f;
			endMarker.z = startMarker.z;
			ReturnLocation = startMarker;
			
			if (NavMesh2D.SceneHasNavmesh())
			{
				if (path != null && path.Count > 0)
					path.Clear();
				
				path = NavMesh2D.GetSmoothedPath(startMarker, endMarker);
				myPathState = PathingState.waitingForPath; 
				
			}
			
		}

	}

	/// <summary>
	/// Finds the prop the skill needs, taking a fire through FindFireForCookingStation. It links
	/// cooking items with their fire, then plans a spot where the hands, not the feet, reach the
	/// prop.
	/// </summary>
	private void GetBuildingDestination(SkillData thisSkill)
	{
		GameObject thisObject = null;
		
		if(thisSkill.requiredProp == PropsType.prop_fire){
			thisObject = myGameManager.FindFireForCookingStation();
		}else{
			thisObject = myGameManager.FindPropType(thisSkill.requiredProp);
		}
		
		// No free prop: with no path the building state sends the human back to idle, and the
		// materials are refunded.
		if (!thisObject) {
			if (path != null) path.Clear();
			return;
		}

		// A fire is marked as cooking, the produced object is shown on it, and the cooking item
		// and fire keep references to each other.
		if (thisSkill.requiredProp == PropsType.prop_fire) {
			PropResourceInfo = thisObject.GetComponent<ResourceInfo> ();
			PropResourceInfo.fireHasCooking = true;

			// CraftingObject was created by SetCurrentResource, which BuildCommand runs first.
			CraftingObject.transform.position = thisObject.transform.position;
			CraftingObject.SetActive (true);

			if (CurrentResource) {
				CurrentResource.cookingFireObject = thisObject;
				PropResourceInfo.childObject = CurrentResource.gameObject;
			}

		}


		if (CurrentResource && CurrentResource.produceSitting)
		{
			SetNextAnimState(sittingWorkAnim);
		}
		else
		{
			SetNextAnimState(standingWorkAnim);
		}

		// Set up the points to move between
		startMarker = transform.position;
		endMarker = thisObject.transform.position;
		
		// The body-to-hands offset is added or subtracted depending on the current facing and on
		// which side of the prop the human starts, so the hands rather than the body line up on
		// the prop.
		Vector3 targetDir = startMarker - endMarker;
		if (moveDirection.x > 0f) {
			if (targetDir.x > 0f) {
				endMarker = thisObject.transform.position +
					(transform.position - CraftLocation.transform.position);
			}else{
				endMarker = thisObject.transform.position -
					(transform.position - CraftLocation.transform.position);
			}
		} else {
			if (targetDir.x > 0f) {
				endMarker = thisObject.transform.position -
					(transform.position - CraftLocation.transform.position);
			}else{
				endMarker = thisObject.transform.position +
					(transform.position - CraftLocation.transform.position);
			}
		}
		endMarker.z = startMarker.z;
		
		
		ReturnLocation = startMarker;
		
		if (NavMesh2D.SceneHasNavmesh())
		{
			if (path != null && path.Count > 0)
				path.Clear();

			path = NavMesh2D.GetSmoothedPath(startMarker, endMarker);
		}
	}

	/// <summary>
	/// Chooses the nearest free resource of the skill's material, with no season check. It turns to
	/// face that spot and plans a standing point with the hands at the water, searching up and down
	/// for navmesh.
	/// </summary>
	private void GetFishingTarget(SkillData thisSkill, ResourceInfo thisResource)
	{
		ResourceInfo[] thisRs = FindObjectsOfType(typeof(ResourceInfo)) as ResourceInfo[];
		if (thisRs.Length > 0)
		{
			int targetI = -1;
			float thisDist = float.MaxValue;
			
			// Each candidate is compared by straight-line distance from this human.
			for (int i = 0; i < thisRs.Length; i++)
			{
				//go get my type
				if(!thisRs[i].GetInUse() && thisRs[i].IsTypeOfResourceMaterial(thisSkill.skillResource))
				{
					float tempDist = Vector3.Distance(thisRs[i].gameObject.transform.position, gameObject.transform.position);
					if (tempDist < thisDist)
					{
						//Found a good target
						thisDist = tempDist;
						targetI = i;
					}
				}
			}
			
			if (targetI != -1)
			{
				// The state changes before CurrentResource is set, so the cleanup of the previous
				// task cannot touch the new resource.
				SetHumanState(HumanState.huntingFishing);
				GatherResourceMaterial = thisSkill.skillResource;
				//Move there
				startMarker = transform.position;
				endMarker = thisRs[targetI].gameObject.transform.position;
				
				CurrentResource = thisRs[targetI];
				CurrentResource.SetInUse(true);
				ReturnLocation = startMarker;
				
				// Position minus target, so a negative x means the target is to the right and the
				// sprite turns 180 degrees about the vertical axis.
				moveDirection = startMarker - endMarker;
				moveDirection.z = 0f;
				moveDirection.Normalize();
				
				//set up the face direction
				//Face the resource we're collecting
				float spriteFlipAngle = 0f;
				if (moveDirection.x < 0f)
				{
					spriteFlipAngle = 180f;
				}
				else
				{
					spriteFlipAngle = 0f;
				}
				transform.rotation = Quaternion.AngleAxis(spriteFlipAngle, Vector3.up);
				// Shifts the standing point by the hands' offset so the hands land on the
				// resource.
				endMarker = thisRs[targetI].gameObject.transform.position - (CraftLocation.transform.position - transform.position);
				endMarker.z = startMarker.z;
				SetNextAnimState(fishingAnim);	
				
				
				//yStandingOffset		
				float originalEndY = endMarker.y;
				// Standing points are tried from the first point down to 1.25 units below in 0.25
				// steps. After that, 0.25 to 1.0 units above are tried: up to ten spots.
				int elevationAttempt = 0;
				bool waterPointFound = NavMesh2D.IsPointInNavMesh(endMarker);
				while(!waterPointFound && elevationAttempt <5)
				{
					elevationAttempt++;
					endMarker.y -=0.25f;
					waterPointFound = NavMesh2D.IsPointInNavMesh(endMarker);
				}

				if(!waterPointFound)
				{
					endMarker.y = originalEndY + 0.25f;
					elevationAttempt = 0;
					waterPointFound = NavMesh2D.IsPointInNavMesh(endMarker);
					while(!waterPointFound && elevationAttempt <3)
					{
						elevationAttempt++;
						endMarker.y +=0.25f;
						waterPointFound = NavMesh2D.IsPointInNavMesh(endMarker);
					}
					
				}
				
				if(waterPointFound)
				{
					if (NavMesh2D.SceneHasNavmesh())
					{
						if (path != null && path.Count > 0)
							path.Clear();
						
						path = NavMesh2D.GetSmoothedPath(startMarker, endMarker);
					}
					
					MoveToResource = true;
					myPathState = PathingState.waitingForPath; 
				}
				else
				{
					// No standing point on the navmesh: the input manager is told no resource was
					// found.
					myInputManager.DoNoResourceFound(thisSkill);
				}
			}
			else
			{
				myInputManager.DoNoResourceFound(thisSkill);
			}
		}
	}

	/// <summary>
	/// Generic tend order: marks the target in use and walks straight to its position.
	/// </summary>
	private void GetTendDestination(SkillData thisSkill, ResourceInfo thisResource)
	{
		if(thisResource)
		{
			// Marked in use before walking so another human's search skips it.
			thisResource.SetInUse(true);
			PropResourceInfo = thisResource;
			if (CurrentResource && CurrentResource.produceSitting)
			{
				SetNextAnimState(sittingWorkAnim);
			}
			else
			{
				SetNextAnimState(standingWorkAnim);
			}
			
			// Set up the points to move between
			startMarker = transform.position;
			endMarker = thisResource.gameObject.transform.position;
			endMarker.z = startMarker.z;
			ReturnLocation = startMarker;
			
			if (NavMesh2D.SceneHasNavmesh())
			{
				if (path != null && path.Count > 0)
					path.Clear();
				
				path = NavMesh2D.GetSmoothedPath(startMarker, endMarker);
				MoveToResource = true;
				myPathState = PathingState.waitingForPath; 
			}
		}
		
	}

	/// <summary>
	/// Used for childcare and fire tending: walks to a spot beside the resource, mirroring the
	/// hands offset like GetBuildingDestination.
	/// </summary>
	private void GetResourceDestination (SkillData thisSkill, ResourceInfo thisResource)
	{
		if (thisResource)
		{
			thisResource.SetInUse(true);
			PropResourceInfo = thisResource;
			
			if (CurrentResource && CurrentResource.produceSitting)
			{
				SetNextAnimState(sittingWorkAnim);
			}
			else
			{
				SetNextAnimState(standingWorkAnim);
			}
			
			// Set up the points to move between
			startMarker = transform.position;
			endMarker = thisResource.gameObject.transform.position;
			endMarker.z = startMarker.z;
			Vector3 targetDir = startMarker - endMarker;
			if (moveDirection.x > 0f) {
				if (targetDir.x > 0f) {
					endMarker = thisResource.transform.position +
						(transform.position - CraftLocation.transform.position);
				}else{
					endMarker = thisResource.transform.position -
						(transform.position - CraftLocation.transform.position);
				}
			} else {
				if (targetDir.x > 0f) {
					endMarker = thisResource.transform.position -
						(transform.position - CraftLocation.transform.position);
				}else{
					endMarker = thisResource.transform.position +
						(transform.position - CraftLocation.transform.position);
				}
			}
			ReturnLocation = startMarker;
			

			if (NavMesh2D.SceneHasNavmesh())
			{
				if (path != null && path.Count > 0)
					path.Clear();

				path = NavMesh2D.GetSmoothedPath(startMarker, endMarker);
				MoveToResource = true;
				myPathState = PathingState.waitingForPath; 
			}
		}
	}

	

	/// <summary>
	/// Picks a point 10.5 to 21 units away horizontally and up to half a unit vertically. The
	/// direction comes from moveDirection, which points from the threat or goal back to the human,
	/// so after DoDamage the flight leads away from the attacker.
	/// </summary>
	private void GetFleeDestination()
	{
		float distOne;
		// Positive x sends the flight toward +x.
		if (moveDirection.x > 0f)
		{
			distOne = Random.Range(0f, 10.5f) + 10.5f;
		}
		else
		{
			distOne = Random.Range(-10.5f, 0f)- 10.5f;
		}

		float distTwo = Random.Range(-0.5f, 0.5f);

		startMarker = transform.position;

		endMarker.x = startMarker.x + distOne;
		endMarker.y = startMarker.y + distTwo;
		endMarker.z = startMarker.z;

		// A point outside the viewable world is replaced by the mirrored one; if that fails too
		// the human goes idle.
		if (myCameraController.IsPositionInViewableWorld( endMarker))
		{
			
			if (NavMesh2D.SceneHasNavmesh())
			{
				if (path != null && path.Count > 0)
					path.Clear();
				
				path = NavMesh2D.GetSmoothedPath(startMarker, endMarker);
			}
		}
		else
		{
			//try going the other way, it could work out
			endMarker.x = startMarker.x - distOne;
			
			// Only the x offset is mirrored; the vertical offset is kept.
			if (myCameraController.IsPositionInViewableWorld( endMarker))
			{
				//we're in a node, so don't go out of the current one
				if (NavMesh2D.SceneHasNavmesh())
				{
					if (path != null && path.Count > 0)
						path.Clear();
					
					path = NavMesh2D.GetSmoothedPath(startMarker, endMarker);
				}
			}
			else
			{
				// Nowhere to run in view, so the flight ends.
				SetHumanState(HumanState.idle);
			}
		}
	}

	/// <summary>
	/// Keeps the produced object in perspective with the scene and sorts it by screen height.
	/// </summary>
	private void SetCraftingObjectScale()
	{
			if (CraftingObject)
			{
				// Viewport y runs from 0 at the bottom of the screen to 1 at the top.
				Vector3 relativePos = Camera.main.WorldToViewportPoint(CraftingObject.transform.position);
				if (!float.IsNaN(relativePos.y))
				{
					if (relativePos.y > 0.45f)
					{
						Vector3 scaleAdjIn = CraftingObjectBaseScale;
						// Above 45 percent of the screen the object shrinks in proportion: at y
						// 0.9 it is half its base scale. Lower down the current scale is left as
						// it is.
						float scaleValIn = 0.45f / relativePos.y;
						scaleAdjIn.x *= scaleValIn;
						scaleAdjIn.y *= scaleValIn;
						scaleAdjIn.z *= scaleValIn;
						CraftingObject.transform.localScale = scaleAdjIn;
					}
					
					Renderer thisR = CraftingObject.GetComponentInChildren<Renderer>();
					if (thisR)
					{
						// Lower on screen sorts in front: y 0.3 gives order 7000, y 0.8 gives
						// 2000.
						thisR.sortingOrder = (int)((1.0 - relativePos.y) * 10000);
					}
				}
			}
	}

	private void CheckNavBounds()
	{
		if (myNavBounds)
		{
			transform.position= myNavBounds.CheckNavExtents(transform.position);
		}
	}
	
	/// <summary>
	/// Skins must exist on the Spine skeleton, as "child" does for young humans.
	/// </summary>
	public void SetSkin(string skinName)
	{
		if(myAnimator){
			myAnimator.skeleton.SetSkin(skinName);
		}
	}

	// for centering on the camera with a double-click
	public override void OnDoubleTouch(PointerEventData eventData)
	{
		// Recentres the camera unless a panel is open.
		if(myGameManager && !myInputManager.IsDisplayingPanel())
		{
			myGameManager.CenterCameraOnHuman(gameObject);
		}
	}

	// for individual user information display
	public override void OnTouch(PointerEventData eventData)
	{
		// A tap shows or hides the info popup, and during a target wait it also answers the
		// hunting notice when that button is showing.
		if (!myInputManager.IsDisplayingPanel()) 
		{
			TouchDisplayMyInfo();
		}

		// Works even while a panel is open, unlike the popup toggle.
		if(myState == HumanState.huntingTargetWait)
		{
			if(myInputManager.huntingNotifyButton.activeSelf)
			{
				myGameManager.ClickHunterNotify();
			}
		}
	}

	/// <summary>
	/// Toggles the popup: shown through the popup component and moved to the anchor, or hidden
	/// directly.
	/// </summary>
	public void TouchDisplayMyInfo()
	{
		if(myInfoCanvas)
		{
			if(!myInfoCanvas.activeSelf)
			{
				if(myInfoPopup)
				{
					myInfoPopup.ShowCanvas(true);
					myInfoCanvas.transform.position = myInfoLocation.transform.position;
				}
			}
			else
			{
				myInfoCanvas.SetActive(false);
			}
		}

	}

	/// <summary>
	/// Used when health changes: shows the popup if the human is on screen, otherwise flashes the
	/// scene button of the camera node the human is in.
	/// </summary>
	public void StatusDisplayMyInfo()
	{
		// show on screen if we're visible, otherwise, make cam's button flash
		if (renderer && renderer.isVisible)
		{
			// The popup is only opened if it is not already showing.
			if(myInfoCanvas && myInfoPopup)
			{
				if(!myInfoCanvas.activeSelf)
				{
					myInfoPopup.ShowCanvas(true);
					myInfoCanvas.transform.position = myInfoLocation.transform.position;
				}
			}
		}
		else	// flash cambutton in the right node
		{
			// The node is found from the human's position.
			CameraNode node = myCameraController.GetMyCameraNode(transform.position);
			if (node && node.mySceneButton)
			{
				node.mySceneButton.FlashButton();
			}
		}
	}

	public void SetFreezing(bool isFreezing)
	{
		myHumanInfo.freezing = isFreezing;
	}

	public void SetStarving(bool isStarving)
	{
		myHumanInfo.starving = isStarving;
	}

	public void SetInjured(bool isInjured)
	{
		myHumanInfo.injured = isInjured;
	}

	public void SetDiseased(bool isDiseased)
	{
		myHumanInfo.diseased = isDiseased;
	}

	public ResourceMaterial GatheringResourceType()
	{
		return GatherResourceMaterial;
	}

	// Spine Animation stuff
	private void SetAnimState(string newState, bool loop = true)
	{
		// Does nothing without an animator state or when the name is already playing, so calling
		// it every check is cheap and keeps looping animations smooth.
		if (myAnimator && (myAnimator.state != null) && (myAnimState != newState))
		{
			myAnimator.state.SetAnimation(0, newState, loop);

			// Resetting the pose also resets attachments, which is why the carried-child torso is
			// applied again just after.
			myAnimator.skeleton.SetBonesToSetupPose();
			myAnimator.skeleton.SetSlotsToSetupPose();
			
			if(myHumanInfo.carryingChild)
			{
				myAnimator.skeleton.SetAttachment("human_torso2","torso_child");
			}

			// The sitting work site appears only once work has started at a place that is not a
			// gather point; it stays hidden while collecting or still walking.
			if(newState == sittingWorkAnim)
			{//worksite
				if(!CollectingResource && !MoveToResource)
				{
					WorkSite.SetActive(true);
				}
			}

			// Crouch status follows the animation name; IsCrouched reports it.
			if((newState == idleCrouchAnim)	|| (newState == crouchWalkAnim))
			{
				isCrouched = true;
			}
			else
			{
				isCrouched = false;
			}

			myAnimState = newState;
		}
	}

	/// <summary>
	/// Stored only; the Check routines play it on arrival.
	/// </summary>
	private void SetNextAnimState(string newState)
	{
		NextAnimState = newState;
	}

	/// <summary>
	/// Entry point for player orders: runs the command for the skill's type. Each command rolls
	/// back the previous task through SetHumanState.
	/// </summary>
	public void DoSkill(SkillData thisSkill, ResourceInfo thisResource)
	{
		if (thisSkill.type == SkillType.Gather)
		{
			GatherCommand(thisSkill, thisResource);
		}
		else if (thisSkill.type == SkillType.Craft)
		{
			CraftCommand(thisSkill, thisResource);
		}
		else if (thisSkill.type == SkillType.Hunt)
		{
			HuntCommand(thisSkill, thisResource);
		}
		else if (thisSkill.type == SkillType.Build)
		{
			BuildCommand(thisSkill);
		}
		else if (thisSkill.type == SkillType.Tend)
		{
			TendCommand(thisSkill, thisResource);
		}
		// Set after the command, so the task it interrupted is rolled back under its own skill.
		CurrentSkill = myHumanInfo.GetSkillData(thisSkill);
	}
	
	/// <summary>
	/// Only skills whose command name contains "scout" start a search, and the ignore list is
	/// emptied first.
	/// </summary>
	public void DoHuntingSearchSkill(bool searchRight, SkillData thisSkill)
	{
		if (thisSkill.skillCommandName.Contains("scout"))
		{
			huntingSearchRight = searchRight;
			ignoreTargets.Clear();
			SetHumanState(HumanState.huntingSearch);
		}

	}
	/// <summary>
	/// Butchering takes the given carcass or, when none is given, the nearest free one.
	/// </summary>
	private void HuntCommand(SkillData thisSkill, ResourceInfo thisResource)
	{
		if (thisSkill.skillCommandName == "butcher")
		{
			// The state changes first so the cleanup of any earlier task runs before
			// CurrentResource is replaced.
			SetHumanState(HumanState.huntingButchering);
			CurrentResource = thisResource;
			GetButcheringTarget();
		}
		else if (thisSkill.skillCommandName == "fishing")
		{
			GetFishingTarget(thisSkill, thisResource);
		}
	}

	/// <summary>
	/// A deconstruct order targets the given resource; during the tutorial it is allowed only while
	/// the tutorial waits for that event. Other orders pick the nearest free resource of the
	/// skill's material that is valid this season. Both face the target and plan a standing point
	/// by hands offset.
	/// </summary>
	private void GatherCommand(SkillData thisSkill, ResourceInfo thisResource)
	{
		if (thisSkill.skillCommandName.Contains("deconstruct"))
		{
			if(!myGameManager.GameIsDoingTutorial() || myGameManager.TutorialWaitingForEvent(TutorialEventNotify.camp_deconstructed))
			{

			// can only do this if we have a resource
			if (thisResource)
			{
				// State first, so the earlier task's cleanup cannot affect the resource chosen
				// next.
				SetHumanState(HumanState.gathering);
				GatherResourceMaterial = thisSkill.skillResource;
				// Set up the points to move between
				startMarker = transform.position;
				endMarker = thisResource.gameObject.transform.position;
				
				
				CurrentResource = thisResource;
				CurrentResource.SetInUse(true);

				ReturnLocation = startMarker;
				
				moveDirection = startMarker - endMarker;
				moveDirection.z = 0f;
				moveDirection.Normalize();
				
				//set up the facing direction
				//Face the resource we're collecting
				float spriteFlipAngle = 0f;
				if (moveDirection.x < 0f)
				{
					spriteFlipAngle = 180f;
				}
				else
				{
					spriteFlipAngle = 0f;
				}
				transform.rotation = Quaternion.AngleAxis(spriteFlipAngle, Vector3.up);
				
				
				// Moves the standing point by the offset between body and hands so the hands reach
				// the resource.
				endMarker = thisResource.gameObject.transform.position - (CraftLocation.transform.position - transform.position);
				endMarker.z = startMarker.z;
				
				float originalEndY = endMarker.y;

				if (CurrentResource.produceSitting)
				{
					SetNextAnimState(sittingWorkAnim);
				}
				else
				{
					SetNextAnimState(standingWorkAnim);
				}

				//gather materials always attempts to put the person where its easiest, which is standing
				int elevationAttempt = 0;
				// Standing points tried: the point, then up to 0.75 units below in 0.25 steps,
				// then 0.25 to 1.0 units above: eight spots at most.
				bool waterPointFound = NavMesh2D.IsPointInNavMesh(endMarker);
				while(!waterPointFound && elevationAttempt <3)
				{
					elevationAttempt++;
					endMarker.y -=0.25f;
					waterPointFound = NavMesh2D.IsPointInNavMesh(endMarker);
				}
				
				if(!waterPointFound)
				{
					endMarker.y = originalEndY + 0.25f;
					elevationAttempt = 0;
					waterPointFound = NavMesh2D.IsPointInNavMesh(endMarker);
					while(!waterPointFound && elevationAttempt <3)
					{
						elevationAttempt++;
						endMarker.y +=0.25f;
						waterPointFound = NavMesh2D.IsPointInNavMesh(endMarker);
					}
					
				}
				
				if(waterPointFound)
				{
					if (NavMesh2D.SceneHasNavmesh())
					{
						if (path != null && path.Count > 0)
							path.Clear();
						
						path = NavMesh2D.GetSmoothedPath(startMarker, endMarker);
					}
					
					MoveToResource = true;
					myPathState = PathingState.waitingForPath; 
				}
				else
				{
					// No spot found: the resource is freed before going idle, and MoveToResource
					// is not yet set, so the cleanup has nothing to refund.
					CurrentResource.SetInUse(false);
					SetHumanState(HumanState.idle);
					CurrentResource = null;
					myInputManager.DoNoResourceFound(thisSkill);
				}
			}
			else
			{
				myInputManager.DoNoResourceFound(thisSkill);
			}
			}
		}
		else
		{
			ResourceInfo[] thisRs = FindObjectsOfType(typeof(ResourceInfo)) as ResourceInfo[];
			if (thisRs.Length > 0)
			{
				int targetI = -1;
				float thisDist = float.MaxValue;
				// Resources out of season are skipped in the nearest search.
				GameSeason thisSeason = myGameManager.GetCurrentSeason();
				
				for (int i = 0; i < thisRs.Length; i++)
				{
					//go get my type
					if(!thisRs[i].GetInUse() && thisRs[i].IsTypeOfResourceMaterial(thisSkill.skillResource) && thisRs[i].ValidSeason(thisSeason))
					{
						// Straight-line distance decides; the navmesh route may be longer.
						float tempDist = Vector3.Distance(thisRs[i].gameObject.transform.position, gameObject.transform.position);
						if (tempDist < thisDist)
						{
							
							thisDist = tempDist;
							targetI = i;
						}
					}
				}
				
				if (targetI != -1)
				{
					// Same order as the deconstruct path: state, material, then the new resource.
					SetHumanState(HumanState.gathering);
					GatherResourceMaterial = thisSkill.skillResource;
					//Move there
					startMarker = transform.position;
					endMarker = thisRs[targetI].gameObject.transform.position;
					
					
					CurrentResource = thisRs[targetI];
					CurrentResource.SetInUse(true);

					ReturnLocation = startMarker;
					
					moveDirection = startMarker - endMarker;
					moveDirection.z = 0f;
					moveDirection.Normalize();
					
					//set up the facing direction
					//Face the resource we're collecting
					float spriteFlipAngle = 0f;
					if (moveDirection.x < 0f)
					{
						spriteFlipAngle = 180f;
					}
					else
					{
						spriteFlipAngle = 0f;
					}
					transform.rotation = Quaternion.AngleAxis(spriteFlipAngle, Vector3.up);
					
					
					endMarker = thisRs[targetI].gameObject.transform.position - (CraftLocation.transform.position - transform.position);
					endMarker.z = startMarker.z;
					
					float originalEndY = endMarker.y;

					if (CurrentResource.produceSitting)
					{
						SetNextAnimState(sittingWorkAnim);
					}
					else
					{
						SetNextAnimState(standingWorkAnim);
					}
						
					int elevationAttempt = 0;
					bool waterPointFound = NavMesh2D.IsPointInNavMesh(endMarker);
					while(!waterPointFound && elevationAttempt <3)
					{
						elevationAttempt++;
						endMarker.y -=0.25f;
						waterPointFound = NavMesh2D.IsPointInNavMesh(endMarker);
					}
					
					if(!waterPointFound)
					{
						endMarker.y = originalEndY + 0.25f;
						elevationAttempt = 0;
						waterPointFound = NavMesh2D.IsPointInNavMesh(endMarker);
						while(!waterPointFound && elevationAttempt <3)
						{
							elevationAttempt++;
							endMarker.y +=0.25f;
							waterPointFound = NavMesh2D.IsPointInNavMesh(endMarker);
						}
						
					}
					
					if(waterPointFound)
					{
						if (NavMesh2D.SceneHasNavmesh())
						{
							if (path != null && path.Count > 0)
								path.Clear();
							
							path = NavMesh2D.GetSmoothedPath(startMarker, endMarker);
						}
						
						MoveToResource = true;
						myPathState = PathingState.waitingForPath; 
					}
					else
					{
						CurrentResource.SetInUse(false);
						SetHumanState(HumanState.idle);
						CurrentResource = null;
						myInputManager.DoNoResourceFound(thisSkill);
					}
				}
				else
				{
					myInputManager.DoNoResourceFound(thisSkill);
				}
			}
		}
		
	}

	/// <summary>
	/// Turns the human toward the resource and starts the timed collection. MoveToResource is
	/// cleared so an interruption now goes through the collection rollback instead of the walking
	/// rollback.
	/// </summary>
	private void DoResourceGather ()
	{
		//skirt around west positions
		moveDirection = gameObject.transform.position - CurrentResource.gameObject.transform.position;
		// Kept in the ground plane so only the horizontal direction decides facing.
		moveDirection.z = 0f;
		moveDirection.Normalize();
		
		//Test resource collection
		TaskCompletionTime = CurrentResource.GetProductionTime();
		TaskCompletionCounter = 0f;
		CollectingResource = true;
		MoveToResource = false;
	}

	/// <summary>
	/// Order matters: the state change rolls back the old task, SetCurrentResource creates the
	/// hidden product, and the destination then reads it for the work animation.
	/// </summary>
	private void CraftCommand(SkillData thisSkill, ResourceInfo thisResource)
	{
		SetHumanState(HumanState.crafting);
		SetCurrentResource(thisSkill);
		GatherResourceMaterial = thisSkill.skillResource;
		GetCraftingDestination(thisSkill, thisResource);
	}

	/// <summary>
	/// Builds needing no prop are placed by the player: a red, 74 percent opaque preview is shown
	/// and the input manager reports the chosen point to CursorCallback. Builds needing a prop walk
	/// to one found in the scene.
	/// </summary>
	private void BuildCommand(SkillData thisSkill)
	{

		SetHumanState(HumanState.building);
		SetCurrentResource(thisSkill);

		//Asset name "" no scene object also denotes build site selection
		if (thisSkill.requiredProp == PropsType.none)
		{
			//Work site selection
			SelectingWorkSite = true;
			// Without a produced object the selection still starts, with no preview.
			if (CraftingObject != null)
			{
				CraftingObject.SetActive (true);

				//move it to the worksite ground layer
				Color thisC = new Color (1f, 0f, 0f, 0.74f);
				// The preview shows the finished frame.
				if(CraftingObjectAnimator)
				{
					CraftingObjectAnimator.InitSpriteRenderer();
					CraftingObjectAnimator.SetAnimFrame(CraftingObjectAnimator.buildingFrameEnd);
					SpriteRenderer mySR = CraftingObject.GetComponentInChildren<SpriteRenderer>();
					
					if(mySR){
						mySR.color = thisC;
						// The original sorting layer is kept so the building check can restore it
						// on arrival.
						TempLayerID = mySR.sortingLayerID;
						// Order 20000 is above the 0 to 10000 range that screen-height sorting
						// gives on-screen objects.
						mySR.sortingLayerID = 7;
						mySR.sortingOrder = 20000;
					}
				}

				myInputManager.SetWorkSiteSelection (this, CraftingObject);
			}
			else
			{
				myInputManager.SetWorkSiteSelection (this, null);
			}

		} else {

			//place building
			GetBuildingDestination (thisSkill);
			// Set after planning, so if no prop was found the empty path makes the building check
			// go idle and the cleanup refunds the materials.
			MoveToResource = true;
			myPathState = PathingState.waitingForPath;
		}
	}

	/// <summary>
	/// Dispatches tend orders by command name: childcare, fire tending, healing, or generic tending
	/// with a produced object.
	/// </summary>
	private void TendCommand(SkillData thisSkill, ResourceInfo thisResource)
	{
		if (thisSkill.skillCommandName == "childcare")
		{
			SetHumanState(HumanState.tending);
			CurrentResource = thisResource;
			// Childcare has no produced object, so arrival only starts the prop task timer.
			CraftingObjectAnimator = null;
			CraftingObject = null;
			GetResourceDestination(thisSkill, thisResource);
		}
		else if (thisSkill.skillCommandName == "tendfire")
		{
			if(thisResource)
			{

				Campfire myF = thisResource.GetComponentInChildren<Campfire>();
				// Only a fire that is not burning normally can be tended, and only with enough
				// materials; otherwise an information popup or the no-resource message is shown.
				if(myF && myF.GetFireState() != FireState.Fire_Normal)
				{
					if(myGameManager.HasEnoughMaterialsForSkill(thisSkill))
					{
						SetHumanState(HumanState.tending);
						CurrentResource = thisResource;
						CraftingObjectAnimator = null;
						CraftingObject = null;
						GetResourceDestination(thisSkill, thisResource);
					}
					else
					{
						myInputManager.DoNoResourceFound(thisSkill);
					}
			   }
			   else
			   {
				myGameManager.DoInfoPopup(LocalStrings.PopupTitleStrings.info, LocalStrings.PopupMainBodyStrings.info_fireOk, LocalStrings.PopupFooterStrings.empty);

			   }
			}
		}
		else if(thisSkill.skillCommandName == "healing")
		{
			// The healer enters its state before the search, so any earlier task is already rolled
			// back.
			SetHumanState(HumanState.tendingHealing);
			myHealingTarget = myGameManager.GetHumanControllerNeedsHealing(this);
			if(myHealingTarget)
			{
				
				GetTendingHealingDestination(thisSkill, thisResource);

				//tell the target who is healing them
				myHealingTarget.SetHumanState(HumanState.receivingHealing);
				// The patient's state is set first, rolling back its own task, and then its walk
				// to the bed is planned.
				myHealingTarget.GotoHealingDestination(this,thisResource);
				
			}
			else
			{
				SetHumanState(HumanState.idle); 
				myGameManager.RefundMaterialsForSkill(thisSkill);	// nobody to heal: the remedy taken after this call is given back
				myGameManager.DoInfoPopup(LocalStrings.PopupTitleStrings.info, LocalStrings.PopupMainBodyStrings.info_no_wounded, LocalStrings.PopupFooterStrings.empty);
			}
		}
		else
		{
			// Generic tending creates its product and frame setup before planning the walk.
			SetHumanState(HumanState.tending);
			SetTendingCurrentResource(thisSkill, thisResource);
			GetTendDestination(thisSkill, thisResource);
		}
	}

	/// <summary>
	/// Instantiates the skill's production resource hidden at the hands, from the path
	/// ResourceInfo/&lt;class&gt;/&lt;asset name&gt;, and sets up frame stepping. Frames are shown
	/// on a required prop when the skill gives a start frame, otherwise on the product itself.
	/// </summary>
	private void SetCurrentResource(SkillData thisSkill)
	{
		if (thisSkill.productionResource)
		{
			string createString = "ResourceInfo/" + thisSkill.productionResource.resourceClass.ToString() + "/" + thisSkill.productionResource.AssetName;
			CraftingObject = Instantiate(Resources.Load(createString), CraftLocation.transform.position, Quaternion.identity) as GameObject;
			if (CraftingObject)
			{
				CraftingObjectBaseScale = CraftingObject.transform.localScale;
				
				CurrentResource = CraftingObject.GetComponent<ResourceInfo>();
				// A start frame of -1 means the product's own animator is used even when a prop is
				// required.
				if(thisSkill.requiredProp != PropsType.none && thisSkill.propAnimFrameStart != -1)
				{
					//Construct children with an assetname and no need for a location to be built at
					//for fire animation
					GameObject myPropGO = myGameManager.FindPropType(thisSkill.requiredProp);
					// The prop found here is dereferenced directly, so the scene must contain one
					// of the required type.
					CraftingObjectAnimator = myPropGO.GetComponentInChildren<PropAnimator>();
					CraftingUsesPropObject = true;
					if (CraftingObjectAnimator)
					{
						CraftingObjectCurrentFrame = thisSkill.propAnimFrameStart;
						if(thisSkill.propAnimFrameStart == thisSkill.propAnimFrameEnd)
						{
							CraftingObjectFrameUpdate = false;
						}
						else
						{
							CraftingObjectFrameUpdate = true;
							
							// Inclusive frame count: start 2 and end 6 give 5 frames.
							CraftingObjectTotalFrames = thisSkill.propAnimFrameEnd - thisSkill.propAnimFrameStart +1;
						}
					}
				}
				else
				{
					// Frame stepping is turned on only when the product's animator asks for it,
					// starting from frame 0.
					CraftingObjectAnimator = CraftingObject.GetComponentInChildren<PropAnimator>();
					if (CraftingObjectAnimator && CraftingObjectAnimator.NeedsFrameUpdates())
					{
						CraftingObjectFrameUpdate = true;
						CraftingObjectCurrentFrame = 0;
						CraftingObjectTotalFrames = CraftingObjectAnimator.GetAnimFrames();
					}
				}

				// Hidden until the Check routine shows it at arrival.
				CraftingObject.SetActive(false);
			}
			else
			{
				print("no crafting object");
			}
		}
		else
		{
			print("Production resource is not set");
		}
	}

	/// <summary>
	/// Tending variant: the product inherits the hands' rotation and the frame animation plays on
	/// the tended resource itself.
	/// </summary>
	private void SetTendingCurrentResource(SkillData thisSkill, ResourceInfo thisResource)
	{
		if (thisSkill.productionResource)
		{
			string createString = "ResourceInfo/" + thisSkill.productionResource.resourceClass.ToString() + "/" + thisSkill.productionResource.AssetName;
			CraftingObject = Instantiate(Resources.Load(createString), CraftLocation.transform.position, CraftLocation.transform.rotation) as GameObject;
			if (CraftingObject)
			{
				CraftingObjectBaseScale = CraftingObject.transform.localScale;
				CurrentResource = CraftingObject.GetComponent<ResourceInfo>();
				GatherResourceMaterial = thisSkill.skillResource;
				CraftingObject.SetActive(false);
			}
			else
			{
				print("no crafting object");
			}
		}
		else
		{
			print("Production resource is not set");
		}

		// Frames are taken from the tended resource, which must be given when the skill requires a
		// prop.
		if(thisSkill.requiredProp != PropsType.none)
		{
			//Construct children with an assetname and no need for a location to be built at
			//for fire animation
			GameObject myPropGO = thisResource.gameObject;
			// Same inclusive frame count as SetCurrentResource.
			CraftingObjectAnimator = myPropGO.GetComponentInChildren<PropAnimator>();
			if (CraftingObjectAnimator)
			{
				CraftingObjectCurrentFrame = thisSkill.propAnimFrameStart;
				if(thisSkill.propAnimFrameStart == thisSkill.propAnimFrameEnd)
				{
					CraftingObjectFrameUpdate = false;
				}
				else
				{
					CraftingObjectFrameUpdate = true;
					
					CraftingObjectTotalFrames = thisSkill.propAnimFrameEnd - thisSkill.propAnimFrameStart +1;
				}
			}
		}

	}

	

	/// <summary>
	/// Entering movement first rolls back any task still flagged, so callers clear their own flag
	/// beforehand when the task succeeded.
	/// </summary>
	private void GoReturnLocation()
	{
		//Move back to where we were
		SetHumanState(HumanState.movement); //send there
		
		// The route back is planned after the state change; SetHumanState does not alter path or
		// myPathState.
		startMarker = transform.position;
		endMarker = ReturnLocation;

		if (NavMesh2D.SceneHasNavmesh())
		{
			if (path != null && path.Count > 0)
				path.Clear();

			path = NavMesh2D.GetSmoothedPath(startMarker, endMarker);
		}
		myPathState = PathingState.waitingForPath; 
	}

	/// <summary>
	/// Answers the work-site selection started by BuildCommand, and only while it is pending. It
	/// faces the chosen point and plans a spot with the hands on it, falling back to the point
	/// itself. If neither is on the navmesh it goes idle, and OldStateCleanup then refunds the
	/// materials.
	/// </summary>
	public void CursorCallback(Vector3 thisPosition)
	{
		if (SelectingWorkSite)
		{
			SelectingWorkSite = false;
			// Set up the points to move between
			startMarker = transform.position;
			ReturnLocation = startMarker;
			endMarker = thisPosition;
			endMarker.z = startMarker.z; //still on ground, so don;t change Z
			// Position minus target, as in UpdateMovement, so a negative x turns the sprite to
			// face right.
			moveDirection = startMarker - endMarker;
			moveDirection.z = 0f;
			moveDirection.Normalize();
			
			//set up the flipdirection
			float spriteFlipAngle = 0f;
			if (moveDirection.x < 0f)
			{
				spriteFlipAngle = 180f;
			}
			else
			{
				spriteFlipAngle = 0f;
			}
			transform.rotation = Quaternion.AngleAxis(spriteFlipAngle, Vector3.up);

			// First try: stand where the hands, not the feet, meet the chosen point.
			endMarker = thisPosition - (CraftLocation.transform.position - transform.position);
			endMarker.z = startMarker.z; //still on ground, so don;t change Z
			bool canBuild = false;
			if(NavMesh2D.IsPointInNavMesh(endMarker))
			{
				canBuild = true;
			}
			else
			{
				//try the base position of build object without offset
				//just in case, it wasn't setup right, but really anywhere can be build on, really.
				endMarker = thisPosition;
				// Second try: the chosen point itself.
				if(NavMesh2D.IsPointInNavMesh(endMarker))
				{
					canBuild = true;
				}
			}

			if (canBuild)
			{
				if(CurrentResource && CurrentResource.produceSitting)
				{
					SetNextAnimState(sittingWorkAnim);
				}
				else
				{
					SetNextAnimState(standingWorkAnim);
				}
				if (path != null && path.Count > 0)
					path.Clear();

				path = NavMesh2D.GetSmoothedPath(startMarker, endMarker);
				MoveToResource = true;
				myPathState = PathingState.waitingForPath;
			}
			else
			{

				// With MoveToResource still false the cleanup takes no walking branch, and
				// SelectingWorkSite is already cleared.
				SetAnimState(idleAnim);
				SetHumanState(HumanState.idle);
			}
		}
	}

	/// <summary>
	/// Lets GameManager switch camera following on or off for this hunter.
	/// </summary>
	public void SetHunterCam(bool camOn)
	{
		hunterCamUpdates = camOn;
	}

	/// <summary>
	/// Stored for the next ambush approach; set it before ordering DoHuntingAmbush.
	/// </summary>
	public void SetAmbushLocation(Vector3 ambushPos)
	{
		myAmbushLocation = ambushPos;
	}

	/// <summary>
	/// Changing weapon updates approach and attack ranges at once.
	/// </summary>
	public void SetWeapon (WeaponType thisWeaponType)
	{
		myHumanInfo.myWeapon = thisWeaponType;
		SetAttackDistance ();
	}

	public WeaponType GetWeapon ()
	{
		return myHumanInfo.myWeapon;
	}

	public void DoHuntingAttack()
	{
		//duplicate messages are fine, just return
		if (IsHumanHuntingSearchOrTargetWaiting () == false)
			return;
		// Only a searching or waiting hunter starts an attack.
		SetHumanState(HumanState.huntingAttack);

	}

	/// <summary>
	/// Ambush orders likewise apply only while searching or waiting.
	/// </summary>
	public void DoHuntingAmbush()
	{
		//duplicate messages are fine, just return
		if (IsHumanHuntingSearchOrTargetWaiting () == false)
			return;

		SetHumanState(HumanState.huntingAmbush);

	}

	/// <summary>
	/// Starts the attack from any state, including the ambush wait.
	/// </summary>
	public void HuntingAmbushGo()
	{
		SetHumanState(HumanState.huntingAttack);
	}

	/// <summary>
	/// Drops the target and starts a new search, which joins the party again and asks for a new
	/// search point.
	/// </summary>
	public void DoContinueSearch()
	{
		myAnimalTarget = null; 
		SetHumanState(HumanState.huntingSearch);
	}

	/// <summary>
	/// Idle also leaves the hunting party.
	/// </summary>
	public void DoHuntingCancel()
	{
		myAnimalTarget = null; 
		SetHumanState(HumanState.idle);

	}

	/// <summary>
	/// Asks the camera for a search point in the chosen direction and lowers it by one unit at a
	/// time, up to four times, until it lies on the navmesh. With no point the search ends in idle.
	/// </summary>
	public void GetHuntingSearchPosition()
	{
		Vector3 targetPos = Vector3.zero;
		if(myCameraController.CanFindHuntingSearch(huntingSearchRight, out targetPos))
		{
			//set up move
			startMarker = transform.position;
			endMarker = targetPos;
			
			// check to make sure it's moveable, otherwise 
			int tryLoops = 0;
			// The last lowered point is used even if it is still off the navmesh.
			while (!NavMesh2D.IsPointInNavMesh(endMarker) && tryLoops < 4) 
			{
				endMarker.y--;
				tryLoops++;
			}


			if (NavMesh2D.SceneHasNavmesh())
			{
				if (path != null && path.Count > 0)
					path.Clear();
				
				path = NavMesh2D.GetSmoothedPath(startMarker, endMarker);
			}
			
			myPathState = PathingState.waitingForPath; 
		}
		else
		{
			// Set before going idle so no walk is pending.
			myPathState = PathingState.none; 
			
			SetHumanState(HumanState.idle);
		}
	}

	/// <summary>
	/// Valid means alive and within approachDistance; a dead target also stops counting as
	/// directed.
	/// </summary>
	public bool TargetStillValid()
	{
		bool valid = false;

		if (myAnimalTarget)
		{
			if (myAnimalTarget.health > 0)
			{

				float distanceToAnimal = Vector3.Distance (transform.position, myAnimalTarget.transform.position);
				if (distanceToAnimal <= approachDistance)
				{
					valid = true;
				}
			}
			else
			{
				directedTarget = false;
			}
		}
		return valid;
	}

	/// <summary>
	/// True when the live, viewable target is within attackDistance. Otherwise it plans an
	/// approach, or finds another animal, and updates myPathState, which the attack check reads
	/// right after this call.
	/// </summary>
	public bool HuntingAttackCheckTarget()
	{
		bool readyToAttack = false;

		if(myAnimalTarget)
		{
			// A target outside the viewable world is treated like a dead one and replaced.
			if(myAnimalTarget.health > 0 && myCameraController.IsPositionInViewableWorld(myAnimalTarget.transform.position)  )
			{
				// check if we're close to the target
				float distanceToAnimal = Vector3.Distance(transform.position, myAnimalTarget.transform.position);
				if (distanceToAnimal <= attackDistance)
				{
					readyToAttack = true;
					myPathState = PathingState.reachedDestination;
				}
				else
				{
					// vector looking right into target
					Vector3 vectorToTarget = myAnimalTarget.transform.position - transform.position;
					// Stops half a unit inside approach range. Example: 30 units away with
					// approachDistance 12 walks 18.5 units and ends 11.5 from the animal.
					float distToSet = distanceToAnimal - (approachDistance - 0.5f);
					
					// shift back from animal
					vectorToTarget.Normalize();
					startMarker = transform.position;
					endMarker = startMarker + (vectorToTarget * distToSet);

					if (NavMesh2D.SceneHasNavmesh())
					{
						if (path != null && path.Count > 0)
							path.Clear();
						
						path = NavMesh2D.GetSmoothedPath(startMarker, endMarker);
					}

					// With no route the hunter still attacks if already within attackDistance;
					// otherwise the state is left unchanged for the next check.
					if (path == null)
					{
						// if we're close enough, attack
						if (distanceToAnimal < attackDistance)
						{
							readyToAttack = true;
							myPathState = PathingState.reachedDestination;
						}
					}
					else
					{
						// A route, even an empty one, is followed next; an empty one leads the
						// attack check to its obstacle step.
						myPathState = PathingState.waitingForPath;
					}
				}
			}
			else
			{
				// try to find another animal to attack
				myAnimalTarget = CheckForAnimals();
				// A replacement is never directed.
				directedTarget = false;
				
				if (myAnimalTarget)
				{
					GetHuntingTargetPosition();
				}
				else
				{
					myPathState = PathingState.none;
				}
			}
		}
		else
		{
			// try to find another animal to attack
			myAnimalTarget = CheckForAnimals();
			directedTarget = false;

			if (myAnimalTarget)
			{
				GetHuntingTargetPosition();
			}
			else
			{
				myPathState = PathingState.none;
			}
		}

		return readyToAttack;
	}

	// used for checking for other animals when attacking
	public void CheckForCloserTarget()
	{
		// Switches only when the nearest huntable animal differs from the current target.
		if(myAnimalTarget)
		{
			AnimalController animal = CheckForAnimals();
			directedTarget = false;
					
			if (animal && animal != myAnimalTarget)
			{
				// Switching to a dangerous animal needs a party larger than its minimum, while
				// CheckForAnimals accepts a party equal to it.
				if(!animal.dangerousAnimal || (animal.dangerousAnimal && myGameManager.GetHuntingPartySize() > animal.minimumHunters))
				{
					myAnimalTarget = animal;
					GetHuntingTargetPosition();
				}
			}
		}
	}

	/// <summary>
	/// Walks straight toward the ambush point set by SetAmbushLocation.
	/// </summary>
	public void GetHuntingAmbushPosition()
	{
		startMarker = transform.position;
		endMarker = myAmbushLocation;

		if (NavMesh2D.SceneHasNavmesh())
		{
			if (path != null && path.Count > 0)
				path.Clear();
			
			path = NavMesh2D.GetSmoothedPath(startMarker, endMarker);
		}
		
		myPathState = PathingState.waitingForPath; 
	}

	/// <summary>
	/// Nearest dead animal whose carcass exists and is not in use; null when there is none.
	/// </summary>
	public AnimalController GetClosestCarcass()
	{
		AnimalController carcass = null;
		AnimalController[] animals = FindObjectsOfType(typeof(AnimalController)) as AnimalController[];
		if (animals != null && animals.Length > 0)
		{
			float thisDist = float.MaxValue;
			foreach (AnimalController animal in animals)
			{
				// must be a carcass with a carcass, not being used
				if (animal.health <= 0 && animal.GetCarcassResource() != null && !animal.GetCarcassResource().GetInUse())
				{
					// Straight-line distance from this human.
					float tempDist = Vector3.Distance(gameObject.transform.position, animal.transform.position);
					if (tempDist < thisDist)
					{
						//target found
						thisDist = tempDist;
						carcass = animal;
					}
				}
			}
		}

		return carcass;
	}

	/// <summary>
	/// With no given resource, takes the nearest free carcass and its animal as the object to
	/// destroy. With a given resource, uses the object it was spawned from and searches up and down
	/// for a standing point as gathering does.
	/// </summary>
	public void GetButcheringTarget()
	{
		// HuntCommand sets CurrentResource just before this, to the order's resource or null.
		if (CurrentResource == null)
		{
			// go through the animals and find one that's dead
			AnimalController carcass = GetClosestCarcass();

			if (carcass != null)
			{
				startMarker = transform.position;

				CurrentResource = carcass.GetCarcassResource();
				CurrentResource.SetInUse(true);
				// The dead animal is destroyed together with the carcass when butchering finishes.
				CollectionObject = carcass.gameObject;
				ReturnLocation = startMarker;
				
				endMarker = CurrentResource.transform.position;
				endMarker.z = startMarker.z;
				
				if (CurrentResource.produceSitting)
				{
					SetNextAnimState(sittingWorkAnim);
				}
				else
				{
					SetNextAnimState(standingWorkAnim);
				}
				
				if (NavMesh2D.SceneHasNavmesh())
				{
					if (path != null && path.Count > 0)
						path.Clear();

					path = NavMesh2D.GetSmoothedPath(startMarker, endMarker);
				}
				
				myPathState = PathingState.waitingForPath; 
			}
			else
			{
				SetHumanState(HumanState.idle);
			}
		}
		else
		{
			startMarker = transform.position;

			CurrentResource.SetInUse(true);
			// For a given carcass resource the object to destroy is the one it was spawned from.
			CollectionObject = CurrentResource.spawnedFromObject;
			ReturnLocation = startMarker;
			
			endMarker = CurrentResource.transform.position;
			endMarker.z = startMarker.z;
			
			if (CurrentResource.produceSitting)
			{
				SetNextAnimState(sittingWorkAnim);
			}
			else
			{
				SetNextAnimState(standingWorkAnim);
			}

			// Same eight-spot search as gathering: down to 0.75 below, then 0.25 to 1.0 above.
			float originalEndY = endMarker.y;
			int elevationAttempt = 0;
			bool waterPointFound = NavMesh2D.IsPointInNavMesh(endMarker);
			while(!waterPointFound && elevationAttempt <3)
			{
				elevationAttempt++;
				endMarker.y -=0.25f;
				waterPointFound = NavMesh2D.IsPointInNavMesh(endMarker);
			}
			
			if(!waterPointFound)
			{
				endMarker.y = originalEndY + 0.25f;
				elevationAttempt = 0;
				waterPointFound = NavMesh2D.IsPointInNavMesh(endMarker);
				while(!waterPointFound && elevationAttempt <3)
				{
					elevationAttempt++;
					endMarker.y +=0.25f;
					waterPointFound = NavMesh2D.IsPointInNavMesh(endMarker);
				}
				
			}
			
			if(waterPointFound)
			{
				if (NavMesh2D.SceneHasNavmesh())
				{
					if (path != null && path.Count > 0)
						path.Clear();
					
					path = NavMesh2D.GetSmoothedPath(startMarker, endMarker);
				}
				
				MoveToResource = true;
				myPathState = PathingState.waitingForPath; 
			}
			else
			{
				CurrentResource.SetInUse(false);
				SetHumanState(HumanState.idle);
				CurrentResource = null;
			}
		}
	}

	/// <summary>
	/// Plans an approach to stop just inside approachDistance. With no route it attacks from within
	/// attackDistance, or tries half the distance, then gives up to idle. Without a target it looks
	/// for one first.
	/// </summary>
	public void GetHuntingTargetPosition()
	{
		if(myAnimalTarget)
		{
			float distanceToAnimal = Vector3.Distance(transform.position, myAnimalTarget.transform.position);
			// Already close enough: treated as arrived.
			if (distanceToAnimal <= approachDistance)
			{
				myPathState = PathingState.reachedDestination;
			}
			else
			{
				// vector looking right into target
				Vector3 vectorToTarget = myAnimalTarget.transform.position - transform.position;
				// Ends half a unit inside approach range; 20 units away with approachDistance 12
				// walks 8.5 units.
				float distToSet = distanceToAnimal - (approachDistance - 0.5f);
				// shift back from animal
				vectorToTarget.Normalize();
				startMarker = transform.position;
				endMarker = startMarker + (vectorToTarget * (distToSet));

				if (NavMesh2D.SceneHasNavmesh())
				{
					if (path != null && path.Count > 0)
						path.Clear();
					
					path = NavMesh2D.GetSmoothedPath(startMarker, endMarker);
				}
				
				if (path == null)
				{
					if (distanceToAnimal < attackDistance)
					{
						myPathState = PathingState.reachedDestination;
					}
					else
					{
						// nudge further?
						endMarker = startMarker + (vectorToTarget * distToSet * 0.5f);

						// Second attempt covers half the first distance.
						if (NavMesh2D.SceneHasNavmesh())
						{
							if (path != null && path.Count > 0)
								path.Clear();
							
							path = NavMesh2D.GetSmoothedPath(startMarker, endMarker);
						}

						// Both attempts failed, so the hunt ends.
						if (path == null)
						{
							myPathState = PathingState.none;
							SetAnimState(idleAnim);
							SetHumanState(HumanState.idle);
						}
					}
				}
				else
				{
					myPathState = PathingState.waitingForPath;
				}
			}
		}
		else
		{
			// try to find another animal to attack
			myAnimalTarget = CheckForAnimals();
			directedTarget = false;

			if (myAnimalTarget)
			{
				float distanceToAnimal = Vector3.Distance(transform.position, myAnimalTarget.transform.position);
				if (distanceToAnimal <= approachDistance)
				{
					myPathState = PathingState.reachedDestination;
				}
				else
				{
					// vector looking right into target
					Vector3 vectorToTarget = myAnimalTarget.transform.position - transform.position;
					// This branch stops exactly at approachDistance: 20 units away with 12 walks
					// 8.
					float distToSet = distanceToAnimal - approachDistance;
					
					// shift back from animal
					vectorToTarget.Normalize();
					startMarker = transform.position;
					endMarker = startMarker + (vectorToTarget * (distToSet));

					if (NavMesh2D.SceneHasNavmesh())
					{
						if (path != null && path.Count > 0)
							path.Clear();
						
						path = NavMesh2D.GetSmoothedPath(startMarker, endMarker);
					}

					myPathState = PathingState.waitingForPath;
				}
			}
			else
			{
				myPathState = PathingState.none;
				SetHumanState(HumanState.idle);
			}
		}
	}

	/// <summary>
	/// Used after repeated misses: closes in by a tenth of the distance plus half a unit. Example:
	/// 20 units away walks 2.5 units, to 17.5.
	/// </summary>
	public void GetCloserHuntingTargetPosition()
	{
		if(myAnimalTarget)
		{
			float distanceToAnimal = Vector3.Distance(transform.position, myAnimalTarget.transform.position);
			// Ninety percent of the current distance is the new stand-off.
			float approachDist = distanceToAnimal * 0.90f; // 90% of current distance

			// vector looking right into target
			Vector3 vectorToTarget = myAnimalTarget.transform.position - transform.position;
			float distToSet = distanceToAnimal - (approachDist - 0.5f);
			// shift back from animal
			vectorToTarget.Normalize();
			startMarker = transform.position;
			endMarker = startMarker + (vectorToTarget * (distToSet));

			if (NavMesh2D.SceneHasNavmesh())
			{
				if (path != null && path.Count > 0)
					path.Clear();
				
				path = NavMesh2D.GetSmoothedPath(startMarker, endMarker);
			}

			// Falls back to half that step, then gives up to idle.
			if (path == null)
			{
				// nudge further?
				endMarker = startMarker + (vectorToTarget * distToSet * 0.5f);

				if (NavMesh2D.SceneHasNavmesh())
				{
					if (path != null && path.Count > 0)
						path.Clear();
					
					path = NavMesh2D.GetSmoothedPath(startMarker, endMarker);
				}

				if (path == null)
				{
					myPathState = PathingState.none;
					SetAnimState(idleAnim);
					SetHumanState(HumanState.idle);
				}
			}
			else
			{
				myPathState = PathingState.waitingForPath;
			}
		}
	}

	/// <summary>
	/// Used when no route to the target was found: tries a half-unit step toward the animal's chest
	/// height, then a point 2 units lower. Without a target it goes idle.
	/// </summary>
	public void HuntingTargetAvoidObstacle()
	{
		if (myAnimalTarget)
		{
			// vector looking to middle chest high of target
			Vector3 aimAt = myAnimalTarget.transform.position;
			// Aims one unit above the animal's position.
			aimAt.y+=1;
			float distanceToAnimal = Vector3.Distance(transform.position, aimAt);

			// Equal to the distance, so the step below is always exactly half a unit.
			float approachDist = distanceToAnimal;

			Vector3 vectorToTarget = aimAt - transform.position;
			float distToSet = distanceToAnimal - (approachDist - 0.5f);

			// shift back from animal
			vectorToTarget.Normalize();
			startMarker = transform.position;
			endMarker = startMarker + (vectorToTarget * (distToSet));

			if (NavMesh2D.SceneHasNavmesh())
			{
				if (path != null && path.Count > 0)
					path.Clear();
				
				path = NavMesh2D.GetSmoothedPath(startMarker, endMarker);
			}

			// A missing or empty route both count as blocked.
			if (path == null || (path != null && path.Count == 0))
			{
				// nudge further?
				endMarker.y -= 2f;
				
				// Lowered by 2 units for the second attempt.
				if (NavMesh2D.SceneHasNavmesh())
				{
					if (path != null && path.Count > 0)
						path.Clear();
					
					path = NavMesh2D.GetSmoothedPath(startMarker, endMarker);
				}
				
				if (path == null)
				{
					myPathState = PathingState.none;
					SetAnimState(idleAnim);
					SetHumanState(HumanState.idle);
				}
				else
				{
					myPathState = PathingState.waitingForPath;
				}
			}
			else
			{
				myPathState = PathingState.waitingForPath;
			}
		}
		else
		{
			myPathState = PathingState.none;
			SetAnimState(idleAnim);
			SetHumanState(HumanState.idle);
		}
	}

	/// <summary>
	/// Picks the nearest animal from the latest scan that is alive, not ignored and in the viewable
	/// world. A dangerous one counts only if the party meets its minimum; returns null when none
	/// qualify.
	/// </summary>
	public AnimalController CheckForAnimals()
	{
		AnimalController target = null;
		float minTargetDist = float.MaxValue;

		foreach (AnimalController animal in animalsSeen)
		{
			if(animal && animal.health > 0)
			{
				// Party size equal to minimumHunters is enough here.
				if(!animal.dangerousAnimal || (animal.dangerousAnimal && myGameManager.GetHuntingPartySize() >= animal.minimumHunters))
				{
					// check to see if it's in the ignore list
					if (ignoreTargets.Count > 0 && ignoreTargets.Contains(animal))
						continue;

					float dist = Vector3.Distance(transform.position, animal.transform.position);
					// Distance is compared first, and the viewable-world test applies only to
					// nearer candidates.
					if (dist < minTargetDist && myCameraController.IsPositionInViewableWorld(animal.transform.position))
					{
						// target found
						minTargetDist = dist;
						target = animal;
					}
				}
			}
		}

		return target;
	}

	/// <summary>
	/// True only if the target is alive and appeared in the latest scan.
	/// </summary>
	public bool CanStillSeeAnimalTarget()
	{
		if(myAnimalTarget)
		{
			foreach (AnimalController animal in animalsSeen)
			{
				if(animal && animal.health > 0)
				{
					if(animal == myAnimalTarget)
					{
						return true;
					}
				}
			}
		}

		return false;
	}

	/// <summary>
	/// Removes one animal from the latest scan.
	/// </summary>
	public void RemoveAnimal(AnimalController thisAnimal)
	{
		foreach (AnimalController animal in animalsSeen)
		{
			if(animal == thisAnimal)
			{
				animalsSeen.Remove(animal);
				// Leaving right after the removal avoids continuing to enumerate an ArrayList that
				// was just changed, which would throw.
				break;
			}
		}
	}

	/// <summary>
	/// Picks a live target, or the nearest huntable one, faces it and queues the equipped weapon's
	/// attack on track 1. doingOneShot is set until the animation completes; the release event then
	/// launches the projectile.
	/// </summary>
	private void DoHuntAttackCommand()
	{
		bool attackTargetFound = false;

		if(myAnimalTarget &&  myAnimalTarget.health > 0 )
		{
			attackTargetFound = true;
		}
		else
		{
			AnimalController animal = CheckForAnimals();
			directedTarget = false;
			
			if (animal != null)
			{
				myAnimalTarget = animal;
				attackTargetFound = true;
			}
			else
			{
				myAnimalTarget = null;
			}
		}


		// With no target nothing is queued and doingOneShot stays false, so the wait state moves
		// on at its next check.
		if (attackTargetFound)
		{
			// set our facing!
			moveDirection = transform.position - myAnimalTarget.transform.position;
			
			// Idle runs on track 0 under the attack overlay.
			SetAnimState(idleAnim);

			if(myHumanInfo.myWeapon == WeaponType.spear)
			{
				myAnimator.state.AddAnimation(1, attackSpearAnim, false, 0); 
			}
			else if(myHumanInfo.myWeapon == WeaponType.bow)
			{
				myAnimator.state.AddAnimation(1, attackBowAnim, false, 0); 
			}
			else if(myHumanInfo.myWeapon == WeaponType.sling)
			{
				myAnimator.state.AddAnimation(1, attackSlingAnim, false, 0); 
			}
			else if(myHumanInfo.myWeapon == WeaponType.spearThrower)
			{
				myAnimator.state.AddAnimation(1, attackSpearThrowerAnim, false, 0); 
			}



			myAnimator.skeleton.SetBonesToSetupPose();

			//Add a complete call here
			myAnimator.state.Complete += OneShotAnimCompleteHandler;
			// Set after subscribing, so the handler clears it when the animation completes.
			doingOneShot = true;
		}
	}

	/// <summary>
	/// Runs once per attack: it unsubscribes itself, resets the spear and throwing-stick slots to
	/// their setup look, and lets the attack wait continue.
	/// </summary>
	public void OneShotAnimCompleteHandler (Spine.AnimationState state, Int32 trackIndex, Int32 loopCount) {
		// Removing the handler first keeps later Complete events from running it again.
		myAnimator.state.Complete -= OneShotAnimCompleteHandler;
		//revert any carried weapons to default
		myAnimator.skeleton.FindSlot("spear").SetToSetupPose();
		myAnimator.skeleton.FindSlot("spear2").SetToSetupPose();
		myAnimator.skeleton.FindSlot("throw-stick").SetToSetupPose();
		// The attack wait state moves on at its next check.
		doingOneShot = false;
	}


	/// <summary>
	/// Drops any attack or damage overlay and the pending-attack flag, used when fleeing.
	/// </summary>
	public void ClearOneShots()
	{
		myAnimator.state.ClearTrack(1);
		doingOneShot = false;
	}

	// events
	public void EventHandler (Spine.AnimationState state, Int32 trackIndex, Spine.Event thisEvent)
	{
		// Spine events are matched by name: spear and spear-thrower releases, bow release and
		// sling release each create a projectile and push it toward the target.
		Vector3 releasePos = transform.position;
		
		
		// Spears and spear-thrower darts leave 2 units above the feet.
		if(thisEvent.ToString() == "spear_release" || thisEvent.ToString() == "spearthrower_release")
		{
			
			releasePos.y +=2; 
			Quaternion thisR = transform.rotation;
			Vector3 releaseDir;
			float distanceToAnimal = 1f;
			
			if (myAnimalTarget)
			{
				Vector3 aimOffset = myAnimalTarget.transform.position;
				distanceToAnimal = Vector3.Distance(releasePos, aimOffset);
				// Large animals are aimed 1 unit above, plus the distance as a share of
				// attackDistance: 10 units with a range of 20 adds 1.5.
				if(!myAnimalTarget.smallAnimal)
				{
					aimOffset.y += 1f + (distanceToAnimal/attackDistance);// aim a little higher
				}
				releaseDir = aimOffset - releasePos;
				releaseDir.z = 0; // force it to stay in the plane
				releaseDir.Normalize();	
			}
			else
			{
				//just gauge to attackdistance
				distanceToAnimal = attackDistance;
				// With no target the shot goes along the negative right axis as if the target were
				// at full range.
				releaseDir = -transform.right;
			}
			
			GameObject thisW;
			if(thisEvent.ToString() == "spear_release")
			{ 
				// Each throw uses up one weapon of the kind thrown.
				thisW = Instantiate(Resources.Load("Weapons/spear"),releasePos, thisR ) as GameObject;
				myGameManager.UseWeapon(ProductsType.spear);
			}
			else
			{
				thisW = Instantiate(Resources.Load("Weapons/spearThrower"),releasePos, thisR ) as GameObject;
				myGameManager.UseWeapon(ProductsType.spear_thrower);
			}
			if (thisW) {
				// Copies the human's perspective scale onto the spear.
				thisW.transform.localScale = transform.localScale;
				
				Weapon tempW = thisW.GetComponentInChildren<Weapon>();
				if(tempW)
				{
					tempW.attacker = gameObject;
					
					if (tempW.attackSound)
					{
						AudioSource.PlayClipAtPoint(tempW.attackSound, tempW.transform.position,myGameManager.AudioVolume);
					}
					
					Rigidbody2D thisRB = thisW.GetComponentInChildren<Rigidbody2D>();
					if (thisRB)
					{
						// Clamping to attackDistance keeps the lob factor between 0 and 1.
						if (distanceToAnimal > attackDistance)
							distanceToAnimal = attackDistance;
						
						Vector2 shotVector;
						shotVector.x = releaseDir.x;
						// Adds an upward lob proportional to range: aimHelper 0.4 at 10 of 20
						// units adds 0.2 to the vertical direction before the weapon force is
						// applied.
						shotVector.y = releaseDir.y + (tempW.aimHelper * distanceToAnimal / attackDistance);
						thisRB.AddForce(shotVector * tempW.weaponForce);
					}
				}
			}
		}
		else if(thisEvent.ToString() == "bow_release")
		{
			
			// Arrows leave from ArrowSpawn rather than above the feet.
			releasePos = ArrowSpawn.transform.position;
			//here we gauge from the center to target, not the gun, because its an extreme arc
			Quaternion thisR = transform.rotation;
			
			Vector3 releaseDir;
			float distanceToAnimal = 1f;
			if (myAnimalTarget)
			{
				Vector3 aimOffset = myAnimalTarget.transform.position;
				distanceToAnimal = Vector3.Distance(releasePos, aimOffset);
				if (!myAnimalTarget.smallAnimal)
				{
					aimOffset.y += 1f;// aim a little higher
				}
				
				releaseDir = aimOffset - releasePos;
				releaseDir.z = 0; // force it to stay in the plane
				releaseDir.Normalize();	
			}
			else
			{
				//just gauge to attackdistance
				releaseDir = -transform.right;
				distanceToAnimal = attackDistance;
			}
			
			// A shot uses up one arrow and also makes one bow use.
			GameObject thisW = Instantiate(Resources.Load("Weapons/arrow"),releasePos, thisR ) as GameObject;
			myGameManager.UseWeapon(ProductsType.arrow);
			myGameManager.UseWeapon(ProductsType.bow);
			if (thisW) {
				// Arrows are scaled by baseScale, not by the human's current scale.
				thisW.transform.localScale *= baseScale;
				
				Weapon tempW = thisW.GetComponentInChildren<Weapon>();
				if(tempW)
				{
					tempW.attacker = gameObject;
					if (tempW.attackSound)
					{
						AudioSource.PlayClipAtPoint(tempW.attackSound, tempW.transform.position,myGameManager.AudioVolume);
					}
					
					Rigidbody2D thisRB = thisW.GetComponentInChildren<Rigidbody2D>();
					if (thisRB)
					{
						
						if (distanceToAnimal > attackDistance)
							distanceToAnimal = attackDistance;
						
						Vector2 shotVector;
						shotVector.x = releaseDir.x;
						shotVector.y = releaseDir.y + (tempW.aimHelper * distanceToAnimal/attackDistance);
						thisRB.AddForce(shotVector * tempW.weaponForce);
					}
				}
			}
		}
		else if (thisEvent.ToString() == "sling_release")
		{
			//This one is two steps
			releasePos.y+=2; 
			// Sling stones leave 2 units above the feet; large targets are aimed 2 units up and
			// small ones 1, plus distance over approachDistance.
			Quaternion thisR = transform.rotation;
			Vector3 releaseDir;
			float distanceToAnimal = 1f;
			
			if (myAnimalTarget)
			{
				Vector3 aimOffset = myAnimalTarget.transform.position;
				distanceToAnimal = Vector3.Distance(releasePos, aimOffset);
				if (!myAnimalTarget.smallAnimal)
				{
					//keeps the stones from crashing on the ground
					aimOffset.y += 2f + (distanceToAnimal / approachDistance);// aim up a lot
				}
				else{
					//keeps the stones from crashing on the ground
					aimOffset.y += 1f + (distanceToAnimal/approachDistance);// aim a little higher
				}
				releaseDir = aimOffset - releasePos;
				releaseDir.z = 0; // force it to stay in the plane
				releaseDir.Normalize();	
			}
			else
			{
				//just gauge to attackdistance
				releaseDir = -transform.right;
				
				// With no target the stone is also rotated to look along the throw direction.
				thisR.SetLookRotation(releaseDir, Vector3.right);
				distanceToAnimal = attackDistance;
			}
			// Bullet prefab; its speed comes from the Weapon's force and lob like the others.
			GameObject thisW = Instantiate(Resources.Load("Weapons/bullet"),releasePos, thisR ) as GameObject;
			if (thisW) {
				
				Weapon tempW = thisW.GetComponentInChildren<Weapon>();
				if(tempW)
				{
					tempW.attacker = gameObject;
					if (tempW.attackSound)
					{
						AudioSource.PlayClipAtPoint(tempW.attackSound, tempW.transform.position,myGameManager.AudioVolume);
					}
				}
				Rigidbody2D thisRB = thisW.GetComponentInChildren<Rigidbody2D>();
				if (thisRB)
				{
					if (distanceToAnimal > attackDistance)
						distanceToAnimal = attackDistance;
					
					Vector2 shotVector;
					shotVector.x = releaseDir.x;
					// Same range-scaled lob as the other projectiles, clamped at attackDistance.
					shotVector.y = releaseDir.y + (tempW.aimHelper * distanceToAnimal / attackDistance);
					thisRB.AddForce(shotVector * tempW.weaponForce);
				}
			}
		}
	}

	/// <summary>
	/// Called when a projectile misses; every third miss moves the hunter closer.
	/// </summary>
	public void WeaponMissed()
	{
		weaponMissCount ++;
		// Miss counts 1 and 2 do nothing; the third triggers the approach and restarts the count.
		if (weaponMissCount > 2)
		{
			GetCloserHuntingTargetPosition ();
			weaponMissCount = 0;
		}
	}


	/// <summary>
	/// Adds starvation (by age), disease and freezing damage and applies it in one hit.
	/// </summary>
	public void WeeklyDamageUpdate()
	{
		int damageToDeal = 0 ;
		if(myHumanInfo.starving)
		{
			damageToDeal += GetStarvingDamage();
		}

		if(myHumanInfo.diseased)
		{
			damageToDeal += myGameManager.DiseaseDamage;
		}

		if(myHumanInfo.freezing)
		{
			damageToDeal += myGameManager.FreezingDamage;
		}
		if (damageToDeal > 0) 
		{
			DoNoAttackerDamage(damageToDeal);
			// DoNoAttackerDamage already checks health; repeating it does nothing more, since
			// death runs only once.
			CheckHealth();
		}
	}

	/// <summary>
	/// Daily needs update, a birthday check for age, skills, baby release and birth, then one point
	/// of natural healing for a healthy human.
	/// </summary>
	public void DoDailyUpdate()
	{
		myHumanInfo.DailyUpdate();

		// Birthdays are matched on the stored birth day against the current game day.
		if(GameManager.instance.GetCurrentGameDay() == myHumanInfo.birthDay)
		{
			//age the human one year, give skills
			if(myHumanInfo.age == 9)
			{
				// Turning 10 grants the deconstruct skill.
				myHumanInfo.AddNewSkill (GameManager.instance.GetDeconstructSkill(),1,0,0,0);
			}

			myHumanInfo.age++;

			if(isBaby)
			{
				//when baby is 4 they need to be let go 
				if(myHumanInfo.age >= 4)
				{
					// At 4 a carried baby becomes a normal human, is scaled up and leaves its
					// mother.
					isBaby = false;
					TribeSpawner.ScaleUpHumanBaby(this);

					//let go of the child
					myGameManager.LeaveMyMom(myHumanInfo.Name);

				}
			}
			else if(myHumanInfo.sex == Gender.female && myHumanInfo.age >13)
			{
			   // Only women over 13 who are not already carrying a child are checked for a birth.
			   if(!myHumanInfo.carryingChild)
				{
					myGameManager.HumanBirthCheck(this);
				
				}
			}
		}

		// don't change health if sick
		if (myHumanInfo.health < 100 && 
		    !myHumanInfo.diseased && !myHumanInfo.starving && !myHumanInfo.freezing)
		{
			// Recovery is one point per day and only without disease, starvation or freezing.
			myHumanInfo.health++;

		}

	}

	/// <summary>
	/// Clears the carried child's flag and name.
	/// </summary>
	public void DropChild()
	{
		myHumanInfo.carryingChild = false;
		myHumanInfo.carriedChildName = string.Empty;
	}

	/// <summary>
	/// Damage with no attacker, skipped in god mode: health is clamped at 0, the popup is shown or
	/// the camera button flashed, and death is checked at once.
	/// </summary>
	public void DoNoAttackerDamage(int damage)
	{
		if (!myGameManager.GetGodMode ()) {

			// deals damage when no damage giver exists, like when weekly diseases happen
			if (myHumanInfo.health > 0) {
				// An already dead human takes no more damage and triggers no popup.
				myHumanInfo.health -= damage;
				if (myHumanInfo.health < 0) {
					myHumanInfo.health = 0;
				}
			
				//if we're visible, show popup with info about human
				StatusDisplayMyInfo ();
			
				//update the percent
				if (myInfoPopup && myHumanInfo) {
					// The popup shows the new health percentage.
					myInfoPopup.SetHealthPercentage (myHumanInfo.GetHealthPercentage ());
				}

				CheckHealth ();
			}
		}
	}

	/// <summary>
	/// Damage from an attacker, skipped in god mode. Facing is set away from the attacker and
	/// health clamped at 0. A damage animation then plays on track 1; its completion handler, not
	/// this call, checks for death or starts flight.
	/// </summary>
	public void DoDamage(int damage, GameObject attacker)
	{
		if (!myGameManager.GetGodMode()) {
			// we're going to have a damage animation, and it's going to be on the human. So stop messing around
			if (myHumanInfo.health > 0) {
				// Points from the attacker to the human, which GetFleeDestination later uses to
				// run away.
				moveDirection = transform.position - attacker.transform.position;
				moveDirection.Normalize ();
				
				myHumanInfo.health -= damage;
				if (myHumanInfo.health < 0) {
					myHumanInfo.health = 0;
				}
			
				//if we're visible, show popup with info about human
				StatusDisplayMyInfo ();
			
				//update the percent
				if (myInfoPopup && myHumanInfo) {
					myInfoPopup.SetHealthPercentage (myHumanInfo.GetHealthPercentage ());
				}
			
				// The hurt sound plays at the human's position at the game volume.
				AudioSource.PlayClipAtPoint (takeDamageSound, transform.position, myGameManager.AudioVolume);
			
				myAnimator.state.AddAnimation (1, damageAnim, false, 0); 
				myAnimator.skeleton.SetBonesToSetupPose ();
				
				//Add a complete call here
				myAnimator.state.Complete += damageAnimCompleteHandler;
			
			}
		}
	}

	/// <summary>
	/// Runs once after the damage animation: dies if health is gone, otherwise flees, which rolls
	/// back any task.
	/// </summary>
	public void damageAnimCompleteHandler(Spine.AnimationState state, Int32 trackIndex, Int32 loopCount) 
	{
		myAnimator.state.Complete -= damageAnimCompleteHandler;
		
		CheckHealth();
		
		// A living human always flees after being hurt.
		if (!IsDead) {
			SetHumanState (HumanState.flee);
		}
	}

	// death stuff =================================================================================
	private void SetDeath()
	{
		// The task in progress is rolled back first, then the state is assigned directly instead
		// of through SetHumanState, which skips any Start routine for the new state.
		OldStateCleanup();
		// The state is assigned directly, so SetHumanState's Start routines never run for death,
		// and later calls to SetHumanState are ignored.
		myState = HumanState.death;
		hunterCamUpdates = false;

		// Sound and state changes come before the animation so all other checks see a dead human
		// in the same frame.
		AudioSource.PlayClipAtPoint(deathSound, transform.position, myGameManager.AudioVolume);

		myPathState = PathingState.none;

		// A dead human's collider is switched off.
		if (myCollider)
			myCollider.enabled = false;
		
		IsDead = true;
		moveSpeed = 0;
		// The overlay track is cleared so the death animation plays alone and does not loop.
		myAnimator.state.ClearTrack(1);
		myAnimator.state.SetAnimation(0, deathAnim, false);
		myAnimator.skeleton.SetBonesToSetupPose();
		// GameManager is told last, after all local state is final.
		myGameManager.HumanDied(this);
	}
	
	/// <summary>
	/// Death only once: SetDeath is skipped if it already ran.
	/// </summary>
	private void CheckHealth ()
	{
		if (myHumanInfo.health <= 0) 
		{
			if (IsDead == false)
			{
				SetDeath();
			}
		}
	}
	// end death stuff =================================================================================

	private int GetStarvingDamage()
	{
		//	starving = 3
		int damage = 3; 
		// Age 3 or under takes 10, 4 to 13 takes 7, 14 to 49 takes 2, and 50 or older keeps the
		// base 3.
		if(myHumanInfo.age <=3)
		{
			//babies
			damage = 10;
		}
		else if(myHumanInfo.age <=13)
		{
			//kids
			damage = 7;
		}
		else if(myHumanInfo.age <= 49)
		{
			//adults
		
			damage = 2;
		}

		return damage;
	}

	/// <summary>
	/// A directed target is kept through the attack approach instead of switching to a closer
	/// animal.
	/// </summary>
	public void SetDirectedTarget(AnimalController target)
	{
		directedTarget = true;
		myAnimalTarget = target;
	}

	/// <summary>
	/// Sent to every hunter when one sights prey. Other searching hunters walk to a point 0.5 to 1
	/// unit beside the sighting hunter on their own side, with up to half a unit of vertical
	/// jitter. Example: a hunter at x 5 joining one at x 2 aims for x 2.5 to 3.
	/// </summary>
	public void PreySightedHunter(HumanController thisHunter, AnimalController target)
	{
		// The sighting hunter and hunters not searching ignore the call.
		if (myState == HumanState.huntingSearch && thisHunter != this)
		{
			// Only the sighting hunter keeps the camera.
			hunterCamUpdates = false;
			myAnimalTarget = target;
			startMarker = transform.position;

			//Touching animal puts us in range of the camera centered on target, but the animal is called towards the other hunter
			endMarker =thisHunter.gameObject.transform.position;
			// A positive difference means this hunter is to the right, so it stops on the right.
			if((startMarker - endMarker).x > 0)
			{
				endMarker.x += Random.Range(0.5f,1f);
				endMarker.y += Random.Range(-0.5f,0.5f);
			}
			else
			{
				endMarker.x -= Random.Range(0.5f,1f);
				endMarker.y += Random.Range(-0.5f,0.5f);
			}

			// Unlike other destinations, z is set to 0 rather than copied from the start.
			endMarker.z = 0;
			if (path != null && path.Count > 0)
				path.Clear();

			if (NavMesh2D.SceneHasNavmesh())
			{
				if (path != null && path.Count > 0)
					path.Clear();

				path = NavMesh2D.GetSmoothedPath(startMarker, endMarker);
			}
			
			// The search check then starts the walk; the target is already set, so the approach
			// test applies on the way.
			myPathState = PathingState.waitingForPath; 
		}
	}

	public void SetNewAnimalTarget(AnimalController thisAnimal)
	{
		myAnimalTarget = thisAnimal;
	}

	/// <summary>
	/// Scales the human by the work site's screen height and sorts it so lower sprites draw in
	/// front. Above 45 percent of the screen it shrinks as 0.45 / y; below, it grows as 1 plus the
	/// gap. Both give baseScale at exactly 0.45.
	/// </summary>
	private void DoRenderingUpdate()
	{	
		// The work site's position, not the body's, is the screen-height reference.
		Vector3 relativePos = Camera.main.WorldToViewportPoint(WorkSite.transform.position);
		if (myCameraController && myCameraController.ShouldScaleObjects() && !float.IsNaN(relativePos.y))
		{
			// Example: y 0.9 gives half baseScale, y 0.2 gives 1.25 times baseScale.
			if (relativePos.y > 0.45f)
			{
				Vector3 scaleAdjIn = transform.localScale;
				float scaleValIn = (baseScale *0.45f) / relativePos.y;
				scaleAdjIn.x = scaleValIn;
				scaleAdjIn.y = scaleValIn;
				scaleAdjIn.z = scaleValIn;
				transform.localScale = scaleAdjIn;
			}
			else
			{
				Vector3 scaleAdjOut = transform.localScale;
				float scaleValOut = baseScale *(1 + (0.45f - relativePos.y));
				scaleAdjOut.x = scaleValOut;
				scaleAdjOut.y = scaleValOut;
				scaleAdjOut.z = scaleValOut;
				transform.localScale = scaleAdjOut;
			}
		}

		if (gameObject.renderer && !float.IsNaN(relativePos.y))
		{
			// Same sorting rule as SetCraftingObjectScale: y 0.3 gives order 7000.
			gameObject.renderer.sortingOrder = (int)((1.0 - relativePos.y) * 10000);
		}
	}

	private void UpdateRendering()
	{
		renderingUpdateIntervalCounter += Time.deltaTime;
		// Only visible humans are rescaled, and at most every 0.06 seconds.
		if (renderer.isVisible && renderingUpdateIntervalCounter > renderingUpdateInterval)
		{
			DoRenderingUpdate();
			renderingUpdateIntervalCounter = 0f;
		}
	}

	/// <summary>
	/// Sends the camera a point 35 percent of the view width along the hunter's negative right
	/// axis, every 1.5 seconds, while attacking or ambushing a target with following on.
	/// </summary>
	private void UpdateHunterCam()
	{
		if (hunterCamUpdates && myAnimalTarget)
		{
			if (myState == HumanState.huntingAttack || myState == HumanState.huntingAmbush)
			{
				currentHunterCamUpdateTime += Time.deltaTime;
				if (currentHunterCamUpdateTime > hunterCamUpdateTime)
				{
					float distOffCenter = myCameraController.viewWidth * 0.35f;
					
					Vector3 myRelativePos = transform.position + -transform.right * distOffCenter;

					myGameManager.HunterCameraUpdatePos(myRelativePos.x);
					currentHunterCamUpdateTime = 0f;
				}
			}
		}
	}

	/// <summary>
	/// Spawn state does not move. Otherwise it steps toward the first waypoint at moveSpeed, drops
	/// waypoints within 0.2 units and reports arrival at once. It also turns the sprite toward its
	/// travel direction every frame.
	/// </summary>
	private void UpdateMovement()
	{
		if(myState != HumanState.spawn)
		{
			if (myPathState == PathingState.followingPath)
			{
				// we're following waypoints
				if (path != null && path.Count > 0)
				{
					// Waypoints are 2D; z is forced to 0.
					Vector3 wayPointMarker = new Vector3(path[0].x , path[0].y, 0);
				
					//When we get close, remove the current node
					if (Vector3.Distance(transform.position, wayPointMarker) < 0.2f)
					{
						//remove node from path
						path.RemoveAt(0);
					}
					
					// The last waypoint was just removed: arrival is reported without waiting for
					// the state timer, and the timer restarts.
					if (path.Count < 1)
					{
						// reached end, find new target
						moveSpeed = 0;
						myPathState = PathingState.reachedDestination;
						// The state's Check routine runs immediately so work or the next state
						// starts on the arrival frame.
						CheckTransitions();
						currentStateTime = 0;
						return;
					}
					else
					{
						
						wayPointMarker = new Vector3(path[0].x , path[0].y, 0);
						//move to the target node
						moveDirection = transform.position - wayPointMarker;
						moveDirection.Normalize();

						
						// MoveTowards never overshoots, so a short last step lands exactly on the
						// waypoint.
						transform.position = Vector3.MoveTowards(transform.position, wayPointMarker, Time.deltaTime * moveSpeed);
					}
				}
				else
				{
					// Following with no waypoints; no Check routine acts on this value, so it
					// holds until the next state change.
					myPathState = PathingState.pathingError; 
				}
			}
			
			// A zero direction keeps the current facing.
			if (moveDirection.magnitude > 0f)
			{
				float spriteFlipAngle;
				if (moveDirection.x < 0f)
				{
					spriteFlipAngle = 180f;
				}
				else
				{
					spriteFlipAngle = 0f;
				}

				// Turns by a fraction of turnSpeed times frame time: 50 at 60 frames per second is
				// about 0.83 of the remaining turn per frame.
				transform.rotation = Quaternion.Slerp(transform.rotation, Quaternion.Euler(0, spriteFlipAngle, 0), turnSpeed * Time.deltaTime);
			}
		}
		
	}

	/// <summary>
	/// Copies approach and attack range from the equipped weapon's asset. Any other weapon type,
	/// such as none, leaves the previous values.
	/// </summary>
	public void SetAttackDistance ()
	{
		if (myHumanInfo.myWeapon == WeaponType.spear) {
			approachDistance = spearWeapon.approachRange;
			attackDistance = spearWeapon.attackRange;
		} else if (myHumanInfo.myWeapon == WeaponType.bow) {
			approachDistance = bowWeapon.approachRange;
			attackDistance = bowWeapon.attackRange;
		} else if (myHumanInfo.myWeapon == WeaponType.sling) {
			approachDistance = slingWeapon.approachRange;
			attackDistance = slingWeapon.attackRange;
		} else if (myHumanInfo.myWeapon == WeaponType.spearThrower) {
			approachDistance = spearThrowerWeapon.approachRange;
			attackDistance = spearThrowerWeapon.attackRange;
		}
	}

	public void DoWaitForDiscovery()
	{
		// check if hunters are within 10(?) range
		SetAnimState(idleAnim);
		// Waits without moving until another human comes within 10 units.
		SetHumanState(HumanState.waitForDiscovery);
	}

	/// <summary>
	/// Creates a baby from the blank prefab. The sex is a 50 percent roll (0 to 4 of 0 to 9), the
	/// age is 1, health is full, there is no weapon, and its birthday is today. TribeSpawner sets
	/// it up with this human as carrier. Returns its name, or an empty string if the prefab or its
	/// HumanInfo is missing.
	/// </summary>
	public string SpawnHumanBaby ()
	{
		string babyName = string.Empty;

		GameObject newHuman = Instantiate(Resources.Load(("Humans/characters/blank")), Vector3.zero, Quaternion.identity) as GameObject;
		
		if (newHuman)
		{
			HumanInfo thisInfo = newHuman.GetComponent<HumanInfo>();
			if (thisInfo)
			{
				// Random.Range with ints excludes 10, so values 0 to 4 make a boy half the time.
				if(UnityEngine.Random.Range (0, 10) < 5)
				{
					thisInfo.sex = Gender.male;
				}
				else
				{
					thisInfo.sex = Gender.female;
				}
				thisInfo.Name = HumanNames.GetNewName(thisInfo.sex);
				babyName = thisInfo.Name;

				thisInfo.age = 1; // born this week, so it's age 1
				thisInfo.health = 100;
				thisInfo.birthDay = GameManager.instance.GetCurrentGameDay();
				thisInfo.freezing = false;
				thisInfo.starving = false;
				thisInfo.diseased = false;
				thisInfo.myWeapon = WeaponType.none;

				Vector3 ThisPos = gameObject.transform.position;
				TribeSpawner.SpawnerSetupHumanBaby(thisInfo, ThisPos, gameObject);
						
			}
		}

		return babyName;
	}

}
