/*
 * Spawns animals, singly or as a herd, at this object's position once a start delay has passed
 * inside a game-week window read from GameManager. Awake converts the start delay and the respawn
 * interval to seconds. Update divides each by GameManager's gameTimeFactor and runs one timer for
 * the start delay, then for the respawn interval once AnimalDeath reports that the whole tracked
 * herd is gone. Each spawned animal is told about this spawner and gets a path node or local
 * wandering; herd members also get a leader. WarnHerd passes danger between the members.
 */
using UnityEngine;

public class AnimalSpawner : MonoBehaviour 
{
	public GameObject[] AnimalPrefabs;
	public bool SpawnHerd;
	/// <summary>
	/// Number of animals created when SpawnHerd is set; it also sizes the array that death tracking
	/// and warnings walk.
	/// </summary>
	public int HerdCount = 1;
	public bool InOrder;
	private int currentWeek;

	/// <summary>
	/// A spawn happens only while the current game week lies in this inclusive range, checked again
	/// at every spawn attempt.
	/// </summary>
	public int SpawnWeekStart = 1; 
	public int SpawnWeekEnd = 52; 

	public float RespawnAfterDeathInterval;
	public ProductionTimeScale RespawnAfterDeathIntervalScale; 	// for code internal time conversion code use
	/// <summary>
	/// Respawn interval in seconds; zero or less turns off respawning after death.
	/// </summary>
	private float adjustedRespawnInterval; 						// for code internal use only
	private bool shouldCheckRespawn;

	public float LevelStartSpawnDelay; 								// The amount of time to wait before spawning in a level
	public ProductionTimeScale LevelStartSpawnDelayScale; 			// for code internal time conversion code use
	/// <summary>
	/// Start delay in seconds; zero makes Start spawn at once.
	/// </summary>
	private float adjustedSpawnDelay; 						// for code internal use only
	private bool doDelayedSpawn;

	public AnimalPathNode AnimalPath;

	public AnimalScripter debugSpawnScripter;

	// internal
	private int index;
	private GameObject[] myAnimals;
	/// <summary>
	/// Shared by the start delay and the respawn wait; they never run together, because the respawn
	/// branch runs only once doDelayedSpawn is false.
	/// </summary>
	private float SpawnTimer;
	private float SpawnIntervalRandom;

	void Awake()
	{
		adjustedRespawnInterval = GetAdjustedTimeValue(RespawnAfterDeathIntervalScale,RespawnAfterDeathInterval);
			
		adjustedSpawnDelay = GetAdjustedTimeValue(LevelStartSpawnDelayScale,LevelStartSpawnDelay);
	}

	// Use this for initialization
	void Start () 
	{
		currentWeek = GameManager.instance.GetCurrentGameWeek();
		// Outside the week window at Start, doDelayedSpawn stays false and no start spawn is
		// scheduled.
		if ((currentWeek >= SpawnWeekStart) && (currentWeek <= SpawnWeekEnd))
		{
			if (adjustedSpawnDelay == 0) 
			{
				currentWeek = GameManager.instance.GetCurrentGameWeek();
				if ((currentWeek >= SpawnWeekStart) && (currentWeek <= SpawnWeekEnd))
				{
					doDelayedSpawn = false;
					DoSpawn();
				}
				else
				{
					doDelayedSpawn = true;
				}
			}
			else
			{
				doDelayedSpawn = true;
			}
		}
	}
	
	// Update is called once per frame
	void Update () 
	{
		if (doDelayedSpawn)
		{
			SpawnTimer += Time.deltaTime;
			// With a LevelStartSpawnDelay of 2 minutes (120 seconds) and a gameTimeFactor of 60,
			// the spawn fires after 2 seconds of frame time; if the week is then outside the
			// window, the timer resets and the full delay runs again.
			if (SpawnTimer > (adjustedSpawnDelay/GameManager.instance.gameTimeFactor))
			{
				currentWeek = GameManager.instance.GetCurrentGameWeek();
				if ((currentWeek >= SpawnWeekStart) && (currentWeek <= SpawnWeekEnd))
				{
					doDelayedSpawn = false;
					DoSpawn();
				}
				SpawnTimer = 0;
			}
		}
		else
		{
			// spawn after delay from animal death only
			if ((adjustedRespawnInterval > 0) && shouldCheckRespawn)
			{
				SpawnTimer += Time.deltaTime;
				// Runs only after AnimalDeath finds no tracked animal left; the flag is cleared
				// when the spawn happens, so one wipe-out gives one respawn.
				if (SpawnTimer > (adjustedRespawnInterval/GameManager.instance.gameTimeFactor))
				{
					currentWeek = GameManager.instance.GetCurrentGameWeek();
					if ((currentWeek >= SpawnWeekStart) && (currentWeek <= SpawnWeekEnd))
					{
						shouldCheckRespawn = false;
						DoSpawn();
					}
					SpawnTimer = 0;
				}
			}
		}
	}
	
	private void DoSpawn()
	{
		if (!InOrder)
		{
			// A random spawn picks one prefab for the whole herd and allocates a fresh array, so
			// only the latest herd is tracked.
			index = Random.Range(0,AnimalPrefabs.Length);
			myAnimals = new GameObject[HerdCount];
		}
		
		if (AnimalPrefabs.Length > 0)
		{
			// spawn
			if (SpawnHerd)
			{
				Vector3 spawnPt = transform.position;
				for (int i=0; i<HerdCount; i++)
				{
					myAnimals[i] = Instantiate(AnimalPrefabs[index],spawnPt,Quaternion.identity) as GameObject;
					if (myAnimals[i]) 
					{
						// The offset grows with the member index and comes from a random fraction
						// of that animal's collider size. A 1 by 1 collider drawing 0.15 and 0.3
						// puts member 2 at (0.3, 0.6) from the spawn point and 0.4 further in z.
						Vector3 spawnOffset = GetSpawnOffset(myAnimals[i])*i;
						Vector3 herdPos = spawnOffset + spawnPt;
						herdPos.z += i*0.2f;
						myAnimals[i].transform.position = herdPos;
						AnimalController anim = myAnimals[i].GetComponentInChildren<AnimalController>();
						if (anim)
						{
							GameManager.instance.AddAnimalController(anim);
							// A skin is picked at random only when more than one name is listed;
							// otherwise the prefab keeps its own skin.
							if ((anim.skinNames != null) && (anim.skinNames.Length > 1))
							{
								anim.SetAnimalSkin(anim.skinNames[Random.Range(0,anim.skinNames.Length)]);
							}
							anim.myHerdOffset = spawnOffset;
							anim.mySpawner = this;
							// Member 0 stays on the spawn point and leads every later member.
							if (i>0) 
							{
								anim.myLeader = myAnimals[0].GetComponentInChildren<AnimalController>();
							}
							if (debugSpawnScripter)
							{
								anim.myScripter = debugSpawnScripter;
							}
							if (AnimalPath) 
							{
								anim.myCurrentPathNode = AnimalPath;
							}
							else
							{
								anim.wanderLocally = true;
							}
						}
					}
				}
			}
			else
			{
				// A single spawn uses slot 0 of the array.
				myAnimals[0] = Instantiate(AnimalPrefabs[index],transform.position,Quaternion.identity) as GameObject;
				if (myAnimals[0]) 
				{
					AnimalController anim = myAnimals[0].GetComponentInChildren<AnimalController>();
					if (anim) 
					{
						if ((anim.skinNames != null) && (anim.skinNames.Length > 1))
						{
							anim.SetAnimalSkin(anim.skinNames[Random.Range(0,anim.skinNames.Length)]);
						}
						GameManager.instance.AddAnimalController(anim);
						anim.mySpawner = this;
						if (debugSpawnScripter)
						{
							anim.myScripter = debugSpawnScripter;
						}
						if (AnimalPath) 
						{
							anim.myCurrentPathNode = AnimalPath;
						}
						else
						{
							anim.wanderLocally = true;
						}
					}
				}
			}
		}	
	}

	public int GetAnimalCount()
	{
		int count = 0;
		for (int i=0; i<myAnimals.Length; i++) 
		{
			if (myAnimals[i] != null) {count++;}
		}
		
		return count;
	}

	/// <summary>
	/// Clears the slot holding this animal and sets the respawn flag only when no slot still holds
	/// one. An unknown or repeated animal clears nothing, but it still sets the flag if every slot
	/// is already empty.
	/// </summary>
	public void AnimalDeath(GameObject thisAnimal)
	{
		bool hasAnimals = false;
		for (int i=0; i<myAnimals.Length; i++) 
		{
			if (myAnimals[i] == thisAnimal)
			{
				myAnimals[i] = null;
			}
			if (myAnimals[i] != null) {hasAnimals = true;}
		}
		
		if (!hasAnimals) 
		{
			shouldCheckRespawn = true;
		}
	}

	/// <summary>
	/// Returns zero when the animal has no BoxCollider2D in its children, so all herd members then
	/// share the spawn point apart from z.
	/// </summary>
	private Vector3 GetSpawnOffset(GameObject thisAnimal)
	{
		Vector3 offsetPt = Vector3.zero;
		
		BoxCollider2D thiscollider = thisAnimal.GetComponentInChildren<BoxCollider2D>();
		if (thiscollider)
		{
			offsetPt.x += thiscollider.size.x*Random.Range(0.1f,0.2f);
			offsetPt.y += thiscollider.size.y*Random.Range(0.2f,0.4f);
		}
		
		return offsetPt;
	}
	
	/// <summary>
	/// Sends the danger to every live herd member except the notifier.
	/// </summary>
	public void WarnHerd(GameObject notifier, GameObject danger)
	{
		for (int i=0; i<myAnimals.Length; i++) 
		{
			if ((myAnimals[i] != null) && (myAnimals[i] != notifier))
			{
				AnimalController herdanim = myAnimals[i].GetComponentInChildren<AnimalController>();
				if (herdanim) 
				{
					herdanim.DangerWarning(danger);
				}
			}
		}
	}

	/// <summary>
	/// Converts a time to seconds: 1.5 hours gives 5400. A scale not listed here yields 0, which
	/// makes the start spawn immediate and turns off respawning.
	/// </summary>
	private float GetAdjustedTimeValue(ProductionTimeScale scale, float time)
	{
		float adjTime = 0.0f;

		if (scale == ProductionTimeScale.seconds)
		{
			adjTime = time;
		}
		else if (scale == ProductionTimeScale.minutes)
		{
			adjTime = time*60;
		}		
		else if (scale == ProductionTimeScale.hours)
		{
			adjTime = time*60*60;
		}
		else if (scale == ProductionTimeScale.days)
		{
			adjTime = time*60*60*24;
		}
		
		return adjTime;
	}
}
