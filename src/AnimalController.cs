/*
 * Runs one animal as a timer-driven state machine layered over a pathing sub-state. Each unpaused
 * frame, Update polls senses, advances the state timer, steps along the waypoint path, rescales
 * and sorts the sprite, then eases the facing, in that order. SetAnimalState resets the timer and
 * calls a Start method that sets the state's duration and usually computes a NavMesh2D path. When
 * that duration ends, CheckTransitions runs the matching check, which advances myPathState or
 * picks the next state. One-shot Spine animations and DoDamage pass their follow-up state through
 * nextState, applied when the one-shot completes or the next idle ends.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using System.Collections;
using System.Collections.Generic;
using Spine;

public class AnimalController : FPObject {
    /// <summary>
    /// Waypoints from NavMesh2D.GetSmoothedPath, consumed from the front by UpdateMovement;
    /// replaced by StartMigrate, StartAttack, GetRandomWalkDestination and GetFleeDestination.
    /// </summary>
    private List < Vector2 > path;
    public string idleAnim = "idle";
    public string walkAnim = "walk";
    public string runAnim = "run";
    public string frontAttackAnim = "front_attack";
    public string deathAnim = "death";
    public string damageAnim = "damage02";
    public string movingDamageAnim = "damage01";
    public string idleStandingAnim = "stand";

    public string corpseBone = "pelvis";

    public LocalStrings.PopupAnimalStrings popupStringID;

    public string[] skinNames;

    /// <summary>
    /// Minimum seconds between drop rolls in DoPoopCheck; the timer restarts after every roll, so
    /// with 30 and 0.1 a walking animal gets one 10% roll every 30 seconds.
    /// </summary>
    public float poopInterval = 30.0f; // in seconds
    public float poopChance = 0.1f;
    public ResourceInfo manureResource;
    public bool canPoop;
    private float lastPoopTime;

    public float walkSpeed = 5.0f; // in units per second
    public float canterSpeed = 10.0f; // in units per second
    /// <summary>
    /// Used as the Slerp fraction times deltaTime; Slerp clamps it at 1, so 50 with a 0.02 s frame
    /// turns fully in one frame.
    /// </summary>
    public float turnSpeed = 50.0f; // in degrees per second
    /// <summary>
    /// Standing humans inside this distance trigger a flee; crouched humans only inside 30% of it,
    /// so 8 becomes 2.4.
    /// </summary>
    public float fleeRadius = 8.0f;
    public float visionRadius = 15.0f;

    public AudioClip damageSound;
    public AudioClip deathSound;
    public AudioClip runningSound;
    public AudioClip helloSound;

    private AudioSource myAudioSource;

    /// <summary>
    /// StartIdle scales this by 0.75 to 1.25, so 5 gives an idle of 3.75 to 6.25 seconds.
    /// </summary>
    public float idleTimeBase = 5.0f;
    /// <summary>
    /// Scaled like idleTimeBase to 3 to 5 seconds; when it runs out mid-walk,
    /// CheckMigrateTransitions pauses the animal for one tick.
    /// </summary>
    private float migrateTimeBase = 4.0f;
    private float wanderTime = 2.0f;
    /// <summary>
    /// Seconds the current state lasts before UpdateState calls CheckTransitions; every Start
    /// method that runs sets it.
    /// </summary>
    private float stateTime = 1.0f;
    private float renderingUpdateInterval = 0.2f;

    /// <summary>
    /// Applied by CheckIdleTransitions when idle ends and by OneShotAnimationCompleteHandler after
    /// a one-shot finishes; starts as idle, so an animal given no other plan keeps re-entering
    /// idle.
    /// </summary>
    private AnimalState nextState = AnimalState.idle;

    /// <summary>
    /// True from the attack one-shot's start until its completion; keeps attackWait from ending and
    /// stops DoDamage from starting a damage one-shot over it.
    /// </summary>
    private bool doingAttackAnim;
    private bool playingDamageAnim;

    private bool animsPaused;

    private string myAnimState;

    /// <summary>
    /// Rolled once per living human per senses poll by aggressive animals; the first success
    /// switches to attack and later humans in the same poll are skipped because myState is then
    /// attack.
    /// </summary>
    public float aggressiveChance = 0.03f;
    /// <summary>
    /// Chance in DoDamage that a non-fatal hit makes the animal go for its attacker instead of
    /// fleeing.
    /// </summary>
    [Range(0.1f, 1.0f)]
    public float attackChance = 0.25f;

    /// <summary>
    /// Added to each migration destination when myLeader is set.
    /// </summary>
    public Vector3 myHerdOffset;
    public int minimumHunters = 3;
    [System.NonSerialized]
    public bool humanCloseToMe;

    public int health = 50;
    public int attackDamage = 10;
    public bool dangerousAnimal;
    public bool aggressiveAnimal;
    public bool mayAttack;
    public bool smallAnimal;

    private float currentStateTime = 0.0f;
    private float renderingUpdateIntervalCounter = 0.0f;

    /// <summary>
    /// Only the sign of x is read, by UpdateAnimalRotation, to choose the yaw.
    /// </summary>
    private Vector3 moveDirection = Vector3.zero;

    /// <summary>
    /// Swaps which yaw, 0 or 180, goes with a positive x direction.
    /// </summary>
    public bool flipRotation = false;

    /// <summary>
    /// Start and end of the latest path request.
    /// </summary>
    private Vector3 startMarker;
    private Vector3 endMarker;
    private float startTime;
    private Transform target;
    private float moveSpeed;
    /// <summary>
    /// Threshold for a senses poll; after each poll the counter restarts at 0.1 to 0.5, so polls
    /// come every 0.5 to 0.9 seconds.
    /// </summary>
    private float sensesUpdateTime = 1.0f;
    private float sensesCurrentUpdateTime = 0.0f;

    [System.NonSerialized]
    public AnimalController myLeader;
    public AnimalScripter myScripter;
    /// <summary>
    /// Node the current migration heads for; advanced to NextNode on arrival, and dereferenced
    /// without a null check while migrating.
    /// </summary>
    public AnimalPathNode myCurrentPathNode;
    [System.NonSerialized]
    public bool wanderLocally = false;

    public GameObject CarcassResource;
    /// <summary>
    /// Null until DeathAnimationCompleteHandler spawns the carcass.
    /// </summary>
    private ResourceInfo myCarcass;

    private SkeletonAnimation myAnimator;

    public AnimalSpawner mySpawner;

    public AnimalState myState;
    public PathingState myPathState;

    /// <summary>
    /// Counts flee checks that found no path; past 5 the animal restarts through spawn.
    /// </summary>
    public int waitingForPathCount;

    private CameraController myCameraController;
    private GameManager myGameManager;
    private BoxCollider2D myCollider;
    private NavBounds myNavBounds;

    [System.NonSerialized]
    public bool drawDebugPathRoute = false;

    /// <summary>
    /// Object the animal runs from; GetFleeDestination flees along x away from it.
    /// </summary>
    [System.NonSerialized]
    public GameObject myAttacker;
    [System.NonSerialized]
    public GameObject myTarget;

    /// <summary>
    /// Components and scene objects are looked up once here, so an AnimalController needs a
    /// SkeletonAnimation, an AudioSource and a BoxCollider2D on the same object.
    /// </summary>
    void Awake() {
        myAnimator = GetComponent<SkeletonAnimation>();
        myCameraController = FindObjectOfType(typeof(CameraController)) as CameraController;
        myGameManager = GameManager.instance;
        myAudioSource = GetComponent<AudioSource>();
        myCollider = GetComponent<BoxCollider2D>();
        myNavBounds = FindObjectOfType(typeof(NavBounds)) as NavBounds;

        // Without a manure prefab DoPoopCheck is never reached, so Instantiate never gets null.
        if (manureResource == null) {
            canPoop = false;
        }
    }

    // Use this for initialization
    void Start() {

        // randomize starting heading 

        if (Random.Range(0.0f, 1.0f) < 0.5f) {
            // Each branch pairs the yaw with the moveDirection that UpdateAnimalRotation maps to
            // that same yaw, so the first frames do not turn the animal.
            if (flipRotation == false) {
                this.transform.rotation = Quaternion.Euler(0, 180, 0);
                moveDirection = Vector3.right;
            }
            else {
                this.transform.rotation = Quaternion.Euler(0, 0, 0);
                moveDirection = -Vector3.right;
            }
        }
        else {
            if (flipRotation == false) {
                this.transform.rotation = Quaternion.Euler(0, 0, 0);
                moveDirection = -Vector3.right;
            }
            else {
                this.transform.rotation = Quaternion.Euler(0, 180, 0);
                moveDirection = Vector3.right;
            }
        }

        // Random offsets stagger the senses, rendering and state timers of animals spawned on the
        // same frame.
        sensesCurrentUpdateTime = 0.0f + Random.Range(0.02f, 0.1f);
        renderingUpdateIntervalCounter = 0.0f + Random.Range(0.1f, 0.5f);
        currentStateTime = 0.0f + Random.Range(0.1f, 0.5f);

        // Spawn at once hands over to idle and picks the state that follows it.
        SetAnimalState(AnimalState.spawn);
    }

    // Update is called once per frame
    void Update() {
        // While paused only the Spine animation is frozen and no logic runs; animsPaused makes
        // Pause get called once per change, not every frame.
        if (myGameManager.IsPaused()) {
            if (animsPaused == false) {
                animsPaused = true;
                myAnimator.Pause(true);
            }
        }
        else {
            if (animsPaused == true) {
                animsPaused = false;
                myAnimator.Pause(false);
            }

            // Senses run first so a flee or attack they start is already current when the state
            // timer and movement are evaluated.
            UpdateSenses();
            UpdateState();
            UpdateMovement();
            UpdateRendering();
            UpdateAnimalRotation();
        }
    }

    /// <summary>
    /// Casts toward the human against the Obstacle layer only, up to distance; returns true when
    /// something other than that human is hit.
    /// </summary>
    private bool CheckForBlockers(HumanController thisHuman, float distance) {
        bool returnBool = false;

        Vector3 dir = thisHuman.transform.position - this.transform.position;
        RaycastHit2D hit = Physics2D.Raycast(this.transform.position, dir, distance, 1 << LayerMask.NameToLayer("Obstacle"));
        
        if (hit.collider != null) {
            if (thisHuman.gameObject != hit.collider.gameObject) {
                returnBool = true;
            }
        }

        return returnBool;
    }

    private void UpdateSenses() {
        // check for humans in our vision range
        sensesCurrentUpdateTime += Time.deltaTime;
        // Dead animals stop sensing.
        if (sensesCurrentUpdateTime > sensesUpdateTime && health > 0) {
            ArrayList humansInView = new ArrayList();
            humansInView = myGameManager.AnimalGetHumansInView(this);

            sensesCurrentUpdateTime = 0.0f + Random.Range(0.1f, 0.5f);
            if (humansInView.Count > 0) {
                // Recomputed each poll; only the non-aggressive branch can set it true.
                humanCloseToMe = false;

                foreach (HumanController thisControl in humansInView) {
                    if (thisControl.myHumanInfo.health > 0) {
                        float dist = Vector3.Distance(thisControl.transform.position, this.transform.position);

                        if (aggressiveAnimal == false) {
                            // && binds tighter than ||, so this reads: standing within fleeRadius,
                            // or crouched within 0.3 times fleeRadius.
                            if (thisControl.IsCrouched() == false && dist < fleeRadius || thisControl.IsCrouched() == true && dist < fleeRadius * 0.3f) {
                                humanCloseToMe = true;
                                // An animal already fleeing or attacking keeps its state and
                                // attacker; the loop still stops at this first close human.
                                if (myState != AnimalState.attack && myState != AnimalState.flee) {
                                    myAttacker = thisControl.gameObject;
                                    SetAnimalState(AnimalState.flee);
                                }
                                break;
                            }
                        }
                        else {

                            // check to see if an aggressive animal should attack this human
                            if (myState != AnimalState.attack) {
                                float atkChance = Random.Range(0.0f, 1.0f);
                                if (atkChance < aggressiveChance) {
                                    myTarget = thisControl.gameObject;
                                    SetAnimalState(AnimalState.attack);
                                }
                            }
                        }
                    }
                }
            }
            else {
                humanCloseToMe = false;
            }
        }
    }

    /// <summary>
    /// Runs only while visible and at most once per renderingUpdateInterval.
    /// </summary>
    private void UpdateRendering() {
        renderingUpdateIntervalCounter += Time.deltaTime;

        if (renderer.isVisible && renderingUpdateIntervalCounter > renderingUpdateInterval) {
            renderingUpdateIntervalCounter = 0.0f;

            // objects are scaled bigger when they get lower onscreen
            Vector3 pointInScreenSpace = Camera.main.WorldToViewportPoint(transform.position);

            // Scale depends on viewport height y: above 0.45 it is 0.45/y (y 0.9 gives 0.5), below
            // it is 1 + (0.45 - y) (y 0.2 gives 1.25); both give 1 at y 0.45. Any earlier
            // localScale is overwritten.
            if (myCameraController && myCameraController.ShouldScaleObjects() && !float.IsNaN(pointInScreenSpace.y)) {
                if (pointInScreenSpace.y > 0.45f) {
                    Vector3 thisScale = this.transform.localScale;
                    float scale = 0.45f / pointInScreenSpace.y;
                    thisScale.x = scale;
                    thisScale.y = scale;
                    thisScale.z = scale;
                    this.transform.localScale = thisScale;
                }
                else {
                    Vector3 thisScale = this.transform.localScale;
                    float scale = 1.0f + (0.45f - pointInScreenSpace.y);
                    thisScale.x = scale;
                    thisScale.y = scale;
                    thisScale.z = scale;
                    this.transform.localScale = thisScale;
                }
            }
            
            if (gameObject.renderer) {
                // Lower on screen draws in front: y 0.3 gives order 7000, y 0.8 gives 2000.
                gameObject.renderer.sortingOrder = (int)((1.0 - pointInScreenSpace.y) * 10000);
            }
        }
    }

    private void UpdateAnimalRotation() {
        float yRot;
        // An x of exactly zero takes the else branch.
        if (moveDirection.x > 0) {
            yRot = flipRotation ? 0 : 180;
        }
        else {
            yRot = flipRotation ? 180 : 0;
        }
        this.transform.rotation = Quaternion.Slerp(this.transform.rotation, Quaternion.Euler(0, yRot, 0), turnSpeed * Time.deltaTime);
    }

    /// <summary>
    /// Does nothing unless the pathing state is followingPath.
    /// </summary>
    private void UpdateMovement() {
        // move the character if we're following a path
        if (myPathState == PathingState.followingPath) {
            if (path != null && path.Count > 0) {

                Vector3 position = new Vector3(path[0].x, path[0].y, 0.0f);

                float dist = Vector3.Distance(this.transform.position, position);
                // A waypoint within 0.2 units counts as reached and is dropped.
                if (dist < 0.2f) {
                    path.RemoveAt(0);
                }
                // The path just ran out: transitions are checked at once instead of waiting for
                // the timer, then the timer restarts for the new state.
                if (path.Count < 1) {
                    // make sure we walked to the end
                    moveSpeed = 0.0f;
                    myPathState = PathingState.reachedDestination;
                    CheckTransitions();
                    currentStateTime = 0.0f;
                }
                else {
                    position = new Vector3(path[0].x, path[0].y, 0.0f);
                    moveDirection = this.transform.position - position;
                    moveDirection.Normalize();

                    // if we're walking, check to see if we should poop
                    this.transform.position = Vector3.MoveTowards(this.transform.position, position, Time.deltaTime * moveSpeed);
                    if (canPoop) {
                        DoPoopCheck();
                    }
                }
            }
            else {
                // Following with no waypoints leaves pathingError set, which no check method
                // branches on; it stays until a Start method or trigger sets myPathState again.
                myPathState = PathingState.pathingError;
            }
        }
    }

    /// <summary>
    /// When the timer passes stateTime the state's check runs and the timer restarts.
    /// </summary>
    private void UpdateState() {
        // the updateState function checks to see if the state duration has finished
        currentStateTime += Time.deltaTime;
        if (currentStateTime > stateTime) {
            CheckTransitions();
            currentStateTime = 0.0f;
        }
    }

    // this function drops a manure item at a random time
    public void DoPoopCheck() {
        // lastPoopTime starts at 0, so the first roll waits until the game has run for
        // poopInterval seconds.
        if (Time.time-lastPoopTime > poopInterval) {
            // Manure is dropped only where the camera controller reports the position as viewable.
            if (Random.Range(0.0f, 1.0f) < poopChance && myCameraController && myCameraController.IsPositionInViewableWorld(transform.position)) {
                ResourceInfo thisManure = Instantiate(manureResource, transform.position, Quaternion.identity) as ResourceInfo;
                thisManure.placedInLevel = false; 
            }
            lastPoopTime = Time.time;
        }
    }

    /// <summary>
    /// Taps on living animals go to GameManager.AnimalTargetTouch.
    /// </summary>
    public override void OnTouch(PointerEventData eventData) {
        if (health > 0 && myGameManager) {
            myGameManager.AnimalTargetTouch(this);
        }
    }

    public void SetAnimalSkin(string skinName) {
        if (myAnimator) {
            myAnimator.skeleton.SetSkin(skinName);
        }
    }

    private void OnTriggerEnter2D(Collider2D other) {
	    AnimalController otherAnimalController = other.gameObject.GetComponentInChildren<AnimalController>();

        // Only a living, migrating animal that meets another living animal while following a path
        // pauses; the path is kept, blockedPathWait turns into waitingForPath on the next check,
        // and the check after that resumes walking.
        if (otherAnimalController != null && otherAnimalController.health > 0 && myState == AnimalState.migrate && health > 0) {
            // if we ran into an animal, wait for it to move
            if (myPathState == PathingState.followingPath) {
                moveSpeed = 0.0f;
                SetAnimState(idleStandingAnim);
                myPathState = PathingState.blockedPathWait;
                currentStateTime = 0.0f;
            }
        } else if (myState == AnimalState.attack && other.gameObject == myTarget) {
            moveSpeed = 0.0f;
            myPathState = PathingState.reachedDestination;
            SetAnimState(idleStandingAnim);
            currentStateTime = 0.0f;
        }
    }

    // check to see if we should move out of the current state
    private void CheckTransitions() {
        if (myState == AnimalState.idle) {
            CheckIdleTransitions();
        }
        else if (myState == AnimalState.wander) {
            CheckWanderTransitions();
        }
        else if (myState == AnimalState.migrate) {
            CheckMigrateTransitions();
        }
        else if (myState == AnimalState.flee) {
            CheckFleeTransitions();
        }
        else if (myState == AnimalState.attack) {
            CheckAttackTransitions();
        }
        else if (myState == AnimalState.standWait) {
            CheckStandWaitTransitions();
        }
        else if (myState == AnimalState.attackWait) {
            CheckAttackWaitTransitions();
        }
    }

    private void CheckIdleTransitions() {
        SetAnimalState(nextState);
    }

    /// <summary>
    /// The path is computed in StartWander, so the first check after wanderTime starts walking if
    /// one exists.
    /// </summary>
    private void CheckWanderTransitions() {
        if (myPathState == PathingState.waitingForPath) {
            if (path != null && path.Count > 0) {
                myPathState = PathingState.followingPath;
                moveSpeed = walkSpeed;
                SetAnimState(walkAnim);
            }
        } else if (myPathState == PathingState.reachedDestination) {
            // nextState is set after SetAnimalState so StartIdle cannot overwrite it; idle then
            // returns to wander, looping the two.
            SetAnimalState(AnimalState.idle);
            nextState = AnimalState.wander;
            myPathState = PathingState.none;
        }
    }

    private void CheckMigrateTransitions() {
        if (myPathState == PathingState.waitingForPath) {
            if (path != null && path.Count > 0) {
                myPathState = PathingState.followingPath;
                moveSpeed = walkSpeed;
                SetAnimState(walkAnim);
            }
        }
        else if (myPathState == PathingState.followingPath) {
            myPathState = PathingState.blockedPathWait;
            moveSpeed = 0.0f;
            SetAnimState(idleAnim);
        } 
        else if (myPathState == PathingState.reachedDestination) {
            myPathState = PathingState.none;
            // A node that is neither an end nor linked onward leaves the animal in migrate with
            // pathing state none, which no branch changes.
            if (myCurrentPathNode.PathEnd) {
                SetAnimalState(AnimalState.despawn);
            } else {
                if (myCurrentPathNode.NextNode) {
                    myCurrentPathNode = myCurrentPathNode.NextNode;
                    SetAnimalState(AnimalState.idle);
                    nextState = AnimalState.migrate;
                } 
            }
        }
        else if (myPathState == PathingState.blockedPathWait) {
            myPathState = PathingState.waitingForPath;
        }
    }

    private void CheckFleeTransitions() {
        if (myPathState == PathingState.waitingForPath) {
            if (path != null && path.Count > 0) {
                myPathState = PathingState.followingPath;
                moveSpeed = canterSpeed;
                SetAnimState(runAnim);
            }
            else {
                // StartFlee sets stateTime to 0.1, so six empty checks take well under a second
                // before the animal gives up and respawns.
                waitingForPathCount++;

                if (waitingForPathCount > 5) {
                    SetAnimalState(AnimalState.spawn);
                    waitingForPathCount = 0;
                }
            }
        }
        else if (myPathState == PathingState.reachedDestination) {
            myPathState = PathingState.none;
            moveSpeed = 0.0f;

            // A flee ending off screen removes the animal; one ending on screen stands for 2
            // seconds, then spawn picks a new plan.
            if (myCameraController && myCameraController.IsPositionInViewableWorld(transform.position) == false) {
                myGameManager.RemoveAnimalController(this);

                mySpawner.AnimalDeath(gameObject);
                SetAnimalState(AnimalState.despawn);
            }
            else {
                SetAnimalState(AnimalState.standWait);
            }
        }
    }

    private void CheckAttackTransitions() {
        if (myPathState == PathingState.waitingForPath) {
            if (path != null && path.Count > 0) {
                myPathState = PathingState.followingPath;
                moveSpeed = canterSpeed;
                SetAnimState(runAnim);
            }
        }
        else if (myPathState == PathingState.reachedDestination) {
            moveSpeed = 0.0f;
            myPathState = PathingState.none;

            // The target moved more than 5 units away while the animal ran, so a fresh attack
            // recomputes the path; myTarget must be set here.
            if (Vector3.Distance(this.transform.position, myTarget.transform.position) > 5.0f) {
                SetAnimalState(AnimalState.attack);
            }
            else {
                // do attack anim, then wait
                doingAttackAnim = true;

                // The flag is set first so the completion handler runs CheckHumanDamage;
                // attackWait is applied only when the one-shot completes.
                PlayOneShotAnim(frontAttackAnim);
                nextState = AnimalState.attackWait;
            }
        }
    }

    private void CheckStandWaitTransitions() {
        SetAnimalState(AnimalState.spawn);
    }

    /// <summary>
    /// A hit makes CheckHumanDamage send the animal to flee instead, so attackWait is reached only
    /// after a miss; it strikes again while the target object still exists.
    /// </summary>
    private void CheckAttackWaitTransitions() {
        if (!doingAttackAnim) {
            if (myTarget) {
                SetAnimalState(AnimalState.attack);
            }
            else {
                SetAnimalState(AnimalState.standWait);
            }
        }
    }

    /// <summary>
    /// The timer restarts even when the request is refused; once dead, only despawn is accepted.
    /// </summary>
    private void SetAnimalState(AnimalState newState) {
        currentStateTime = 0;
        if (myState != AnimalState.death) {
            // myState is set before the Start method, so Start methods that switch again (spawn to
            // idle, attack to standWait) leave the later state current.
            myState = newState;
            if (newState == AnimalState.idle) {
                StartIdle();
            }
            else if (newState == AnimalState.wander) {
                StartWander();
            }
            else if (newState == AnimalState.migrate) {
                StartMigrate();
            }
            else if (newState == AnimalState.flee) {
                StartFlee();
            }
            else if (newState == AnimalState.spawn) {
                StartSpawn();
            }
            else if (newState == AnimalState.death) {
                DoDeath();
            }
            else if (newState == AnimalState.attack) {
                StartAttack();
            }
            else if (newState == AnimalState.standWait) {
                StartStandWait();
            }
            else if (newState == AnimalState.attackWait) {
                StartAttackWait();
            }
            else if (newState == AnimalState.despawn) {
                myState = newState;
                mySpawner.AnimalDeath(gameObject);
                Destroy(gameObject);
            }
        } else {
            if (newState == AnimalState.despawn) {
                myState = newState;
                mySpawner.AnimalDeath(gameObject);
                Destroy(gameObject);
            }
        }
    }

    /// <summary>
    /// Skips a repeat of the current looping animation so it is not restarted each call; the pose
    /// reset keeps bones and slots from the previous animation out of the new one.
    /// </summary>
    private void SetAnimState(string newState, bool looping = true) {
        if (myAnimState != newState && myAnimator && myAnimator.state != null) {
            myAnimator.state.SetAnimation(0, newState, looping);
            myAnimator.skeleton.SetBonesToSetupPose();
            myAnimator.skeleton.SetSlotsToSetupPose();

            myAnimState = newState;
        }
    }

    private void PlayOneShotAnim(string oneShot) {
        if (myAnimator) { 
            // one subscription at a time, however many one-shots are queued
            myAnimator.state.Complete -= OneShotAnimationCompleteHandler;
            myAnimator.state.Complete += OneShotAnimationCompleteHandler;
            // One-shots go on track 1 over the looping track 0 animation and do not loop.
            myAnimator.state.AddAnimation(1, oneShot, false, -0.1f);
            myAnimator.skeleton.SetBonesToSetupPose();
            myAnimator.skeleton.SetSlotsToSetupPose();
        }
    }

    public void OneShotAnimationCompleteHandler(Spine.AnimationState state, int trackIndex, int loopCount)
    {
        // Complete fires for every track, including each loop of track 0; only track 1 ends a
        // one-shot.
        if (trackIndex == 1)
        {
            // Damage is applied when the attack animation ends, and only if the target is still
            // within 5 units.
            if (doingAttackAnim) {
                doingAttackAnim = false;
                CheckHumanDamage();
            }

            if (playingDamageAnim) {
                playingDamageAnim = false;
            }

            // The handler removes itself each time; PlayOneShotAnim adds it again for the next
            // one-shot.
            myAnimator.state.Complete -= OneShotAnimationCompleteHandler;
            // For a damage one-shot, nextState is whatever DoDamage chose, so flee or attack
            // begins only now.
            SetAnimalState(nextState);
        }
    }

    private void CheckHumanDamage() {
        if (myTarget != null && Vector3.Distance(this.transform.position, myTarget.transform.position) < 5.0f) {
            HumanController humanController = myTarget.GetComponentInChildren<HumanController>();
            if (humanController != null && humanController.myHumanInfo.health > 0) {

                // Damage is 70% to 100% of attackDamage, truncated: 10 gives 7 to 9, or 10 only
                // when the roll is exactly 1.
                int thisDamage = (int)(Random.Range(0.7f, 1.0f) * attackDamage);
                humanController.DoDamage(thisDamage, gameObject);
                // The target becomes the attacker to flee from, and nextState flee makes the
                // completion handler run away after a hit.
                myAttacker = myTarget;
                myTarget = null;

                nextState = AnimalState.flee;
            }
        }
    }

    /// <summary>
    /// Idle is entered first; nextState is left unchanged when the animal neither wanders locally
    /// nor has a path node.
    /// </summary>
    private void StartSpawn() {
        SetAnimalState(AnimalState.idle);
        if (wanderLocally) {
            nextState = AnimalState.wander;
        }
        else {
            if (myCurrentPathNode != null) {
                nextState = AnimalState.migrate;
            }
        }
    }

    private void StartIdle() {
        startMarker = transform.position;
        endMarker = transform.position;
        moveSpeed = 0.0f;
        stateTime = idleTimeBase * Random.Range(0.75f, 1.25f);
        SetAnimState(idleAnim);
    }

    private void StartWander() {
        stateTime = wanderTime;
        GetRandomWalkDestination();
        myPathState = PathingState.waitingForPath;
    }

    private void StartMigrate() {
        startMarker = transform.position;
        stateTime = migrateTimeBase * Random.Range(0.75f, 1.25f);

        if (myLeader) {
            // Followers add their herd offset so a herd does not converge on one point.
            endMarker = myCurrentPathNode.GetRandomPosition() + myHerdOffset;
        }
        else {
            endMarker = myCurrentPathNode.GetRandomPosition();
        }

        endMarker = CheckNavBounds(endMarker);

        // calculate a path or we're gonna walk through walls!
        if (NavMesh2D.SceneHasNavmesh()) {
            if (path != null && path.Count > 0) {
                path.Clear();
            }
            path = NavMesh2D.GetSmoothedPath(startMarker, endMarker);
        }

        myPathState = PathingState.waitingForPath;
    }

    private void StartFlee() {
        // A short duration makes the flee check run on nearly every tick, picking up the path or
        // counting failures quickly.
        stateTime = 0.1f;
        waitingForPathCount = 0;
        GetFleeDestination();

        if (helloSound != null) {
            AnimalPlayAudioClip(helloSound);
        }

        myPathState = PathingState.waitingForPath;
    }

    private void StartStandWait() {
        stateTime = 2.0f;
        SetAnimState(idleStandingAnim);
    }

    private void StartAttackWait() {
        stateTime = 1.0f;
        SetAnimState(idleStandingAnim);
    }

    /// <summary>
    /// Called from SetAnimalState after myState became death, so no later state but despawn is
    /// accepted. The collider is disabled and the animal unregistered, track 1 is cleared, and the
    /// non-looping death animation plays on track 0.
    /// </summary>
    private void DoDeath() {
        moveSpeed = 0.0f;
        if (myCollider) {
            myCollider.enabled = false;
        }

        myGameManager.RemoveAnimalController(this);
        myPathState = PathingState.none;
        myAnimator.state.ClearTrack(1);
        myAnimator.state.SetAnimation(0, deathAnim, false);
        myAnimator.state.Complete += DeathAnimationCompleteHandler;
        myAnimator.skeleton.SetBonesToSetupPose();
        myAnimator.skeleton.SetSlotsToSetupPose();
        mySpawner.AnimalDeath(gameObject);
    }

    /// <summary>
    /// Unsubscribes first so one carcass is spawned even though Complete fires for every track.
    /// CarcassResource must carry a ResourceInfo; the animal's own object is not destroyed here.
    /// </summary>
    public void DeathAnimationCompleteHandler(Spine.AnimationState state, int trackIndex, int loopCount) {
        myAnimator.state.Complete -= DeathAnimationCompleteHandler;
        Vector3 thisPosition = transform.position;
        GameObject bodyObject = Instantiate(CarcassResource, thisPosition, Quaternion.identity) as GameObject;
        myCarcass = bodyObject.GetComponent<ResourceInfo>();
        myCarcass.spawnedFromObject = this.gameObject;

        // create command buttons
        myGameManager.CreateCommandButtons(myCarcass);

        // test for tutorial
        if (myGameManager.GameIsDoingTutorial() && myGameManager.TutorialWaitingForEvent(TutorialEventNotify.animal_killed)) {
            myGameManager.SendTutorialEventNotify(TutorialEventNotify.animal_killed);
        }
    }

    private void StartAttack() {
        stateTime = 0.5f;

        if (myTarget != null) {
            startMarker = this.gameObject.transform.position;

            endMarker = myTarget.transform.position;

            // Targets within 3 units are attacked on the spot with no path; after arrival,
            // CheckAttackTransitions allows 5 units.
            if (Vector3.Distance(startMarker, endMarker) > 3.0f) {
                // calculate a path or we're gonna walk through walls!
                if (NavMesh2D.SceneHasNavmesh()) {
                    if (path != null && path.Count > 0) {
                        path.Clear();
                    }
                    path = NavMesh2D.GetSmoothedPath(startMarker, endMarker);
                }

                // With no usable path the animal stands and waits instead of attacking.
                if (path != null && path.Count > 0) {
                    myPathState = PathingState.waitingForPath;
                }
                else {
                    SetAnimalState(AnimalState.standWait);
                }
            }
            else {
                // Close targets skip pathing; the next check, 0.5 seconds later, strikes.
                myPathState = PathingState.reachedDestination;
            }
        }
        else {
            SetAnimalState(AnimalState.standWait);
        }
    }

    /// <summary>
    /// Clamps through NavBounds when the scene has one, otherwise returns the point unchanged.
    /// </summary>
    public Vector3 CheckNavBounds(Vector3 destination) {
        Vector3 returnPoint = destination;
        if (myNavBounds) {
            returnPoint = myNavBounds.CheckNavExtents(destination);
        }

        return returnPoint;
    }

    private void GetRandomWalkDestination() {
        // get a random location on the navmesh, this is a random walk kinda thing
        float posMag;
        // Horizontal offset is 0.5 to 2 units to either side, never closer than 0.5; vertical
        // drift is at most 0.5.
        if (Random.Range(0.0f, 1.0f) < 0.5f) {
            posMag = Random.Range(0.0f, 1.5f) + 0.5f;
        } else {
            posMag = Random.Range(-1.5f, 0.0f) - 0.5f;
        }

        float posMag2 = Random.Range(-0.5f, 0.5f);

        startMarker = transform.position;
        endMarker.x = startMarker.x + posMag;
        endMarker.y = startMarker.y + posMag2;
        endMarker.z = startMarker.z;
        endMarker = CheckNavBounds(endMarker);

        // calculate a path or we're gonna walk through walls!
        if (NavMesh2D.SceneHasNavmesh()) {
            if (path != null && path.Count > 0) {
                path.Clear();
            }
            path = NavMesh2D.GetSmoothedPath(startMarker, endMarker);
        }
    }

    /// <summary>
    /// Ignored while already fleeing; unlike senses it also interrupts an attack, and a dead
    /// animal's SetAnimalState refuses it.
    /// </summary>
    public void DangerWarning(GameObject danger) {
        if (myState != AnimalState.flee) {
            myAttacker = danger;
            SetAnimalState(AnimalState.flee);
        }
    }

    private void GetFleeDestination() {
        float posMag;
        // The flee point lies 10.5 to 21 units along x away from the attacker, or to a random side
        // without one.
        if (myAttacker != null) {
            Vector3 posDir = this.transform.position - myAttacker.transform.position;
            // flee away from the attacker
            if (posDir.x > 0.0f) {
                posMag = Random.Range(0.0f, 10.5f) + 10.5f;
            }
            else {
                posMag = Random.Range(-10.5f, 0.0f) - 10.5f;
            }
        }
        else {
            if (Random.Range(0.0f, 1.0f) < 0.5f) {
                posMag = Random.Range(0.0f, 10.5f) + 10.5f;
            } else {
                posMag = Random.Range(-10.5f, 0.0f) - 10.5f;
            }
        }
        float posMag2 = Random.Range(-0.5f, 0.5f);

        startMarker = transform.position;
        endMarker.x = startMarker.x + posMag;
        endMarker.y = startMarker.y + posMag2;
        endMarker.z = startMarker.z;

        // An off-mesh point is mirrored to the other side of the animal and used without a second
        // check.
        if (!NavMesh2D.IsPointInNavMesh(endMarker)) {
            endMarker.x = startMarker.x - posMag;
        }

        // calculate a path or we're gonna walk through walls!
        if (path != null && path.Count > 0) {
            path.Clear();
        }
        path = NavMesh2D.GetSmoothedPath(startMarker, endMarker);
    }


    /// <summary>
    /// Only records the markers; no path is computed and the state is unchanged.
    /// </summary>
    public void ScriptedGotoDestination(Vector3 thisDestination) {
        startMarker = transform.position;
        endMarker = thisDestination;
    }

    public void ScriptedSetState(AnimalState thisState) {
        SetAnimalState(thisState);
    }

    /// <summary>
    /// Queues a non-looping animation on track 0 and stops movement; the next Complete event on any
    /// track returns the animal to idle.
    /// </summary>
    public void ScriptedPlayAnim(string thisAnim) {
        myAnimator.state.AddAnimation(0, thisAnim, false, 0);
        myAnimator.skeleton.SetBonesToSetupPose();

        myAnimator.state.Complete += ScriptedAnimationCompleteHandler;
        moveSpeed = 0.0f;
    }

    public void ScriptedAnimationCompleteHandler(Spine.AnimationState state, int trackIndex, int loopCount) {
        myAnimator.state.Complete -= ScriptedAnimationCompleteHandler;
        SetAnimalState(AnimalState.idle);
    }

    public ResourceInfo GetCarcassResource() {
        return myCarcass;
    }

    /// <summary>
    /// Only living animals take damage; the new state is applied later through nextState, except
    /// death which applies at once.
    /// </summary>
    public void DoDamage(int damageAmount, GameObject attacker) {
        if (health > 0) {
            health -= damageAmount;
            myAttacker = attacker;

            // Death warns the herd, enters the death state, and increments achievements, including
            // a per-species one for three popup IDs.
            if (health <= 0) {
                if (deathSound != null) {
                    AnimalPlayAudioClip(deathSound);
                }
                mySpawner.WarnHerd(gameObject, myAttacker);
                nextState = AnimalState.death;
                SetAnimalState(AnimalState.death);
                myGameManager.DoGameEventPopup(GameEventNotify.first_hunt);

                // inc animals killed achievement
                myGameManager.IncrementAchievement(LocalStrings.AchievementID.ACH_animalsKilled, 1);
                
                // inc dangerous animals achievement
                if (dangerousAnimal) {
                    myGameManager.IncrementAchievement(LocalStrings.AchievementID.ACH_dangerousAnimals, 1);
                }

                // inc specific animal achievements
				switch (popupStringID) {
				case LocalStrings.PopupAnimalStrings.bear:
						myGameManager.IncrementAchievement (LocalStrings.AchievementID.ACH_killBear, 1);
						break;
				case LocalStrings.PopupAnimalStrings.megaloceros:
						myGameManager.IncrementAchievement (LocalStrings.AchievementID.ACH_killMega, 1);
						break;
				case LocalStrings.PopupAnimalStrings.mammoth:
						myGameManager.IncrementAchievement (LocalStrings.AchievementID.ACH_killMammoth, 1);
						break;
				}
            }
            else {
                // While a damage one-shot plays, further hits skip sound and animation but still
                // lower health and reset the reaction.
                if (!playingDamageAnim) {
                    if (damageSound != null) {
                        AudioSource.PlayClipAtPoint(damageSound, transform.position, myGameManager.AudioVolume);
                    }

                    if (!doingAttackAnim) {
                        playingDamageAnim = true;
                        // A standing animal plays damageAnim over the stand pose; a moving one
                        // plays movingDamageAnim.
                        if (moveSpeed == 0) {
                            SetAnimState(idleStandingAnim);
                            PlayOneShotAnim(damageAnim);
                        }
                        else {
                            PlayOneShotAnim(movingDamageAnim);
                        }
                    }
                }

                if (myState != AnimalState.attack) {
                    // With attackChance 0.25, one non-fatal hit in four on average turns the
                    // animal on its attacker; otherwise it warns the herd and flees.
                    if (mayAttack && myAttacker != null) {
                        float atkChance = Random.Range(0.0f, 1.0f);
                        if (atkChance < attackChance) {
                            myTarget = myAttacker;
                            nextState = AnimalState.attack;
                        }
                        else {
                            mySpawner.WarnHerd(gameObject, myAttacker);
                            nextState = AnimalState.flee;
                        }
                    }
                    else {
                        mySpawner.WarnHerd(gameObject, myAttacker);
                        nextState = AnimalState.flee;
                    }
                }
            }
        }
    }

    public void AnimalPlayAudioClip(AudioClip thisClip) {

        // Any clip already playing is cut off, and each clip plays at a random pitch between 0.5
        // and 1.5.
        if (myAudioSource.isPlaying) {
            myAudioSource.Stop();
        }

        myAudioSource.clip = thisClip;
        myAudioSource.pitch = Random.Range(0.5f, 1.5f);
        myAudioSource.Play();
    }
}
