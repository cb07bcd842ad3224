/*
 * Describes a placeable game resource or prop: what it yields, how long production takes, what it
 * needs and how it looks in each season. Awake sets up an optional command-button manager and the
 * collider, and Start links that manager and turns depletion days into a perish time. Update then
 * counts that time down while the item is not in use and destroys the item when it runs out.
 * ResourceCompleted tells the owning ResourceSpawner so it can schedule a respawn, and
 * ResourceConstructed swaps the resource visual for the prop visual and registers the prop with
 * GameManager.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.EventSystems;
using System.Collections.Generic;

public class ResourceInfo : FPObject 
{
	public string AssetName;
	public float ProductionTime = 5;
	public ProductionTimeScale TimeScale = ProductionTimeScale.minutes;
	public float ResourceAmount = 1;
	public bool produceSitting = false;
	public ResourceClassType resourceClass;
	public ResourceMaterial[] ResourceType;
	public ProductsType productClass = ProductsType.none;
	public PropsType propsClass;
	public string specialCommand = "none";
	
	private ResourceSpawner mySpawner;
	
	[HideInInspector]
	public GameObject spawnedFromObject = null;
	
	[HideInInspector]
	public GameObject childObject = null;
	public bool inUse = false;
	public GameObject resourceObject = null;
	public GameObject propObject = null;
	public bool despawnAfterBuilding = false;
	public bool placedInLevel = false;
	
	public bool fireHasCooking = false;
	public GameObject cookingFireObject = null;	
	
	public NeededResource[] resourceComponents;
	public ToolType[] requiredTools;
	
	public TransportType transportMode;
	public float transportUnits = 1;
	
	public bool Perishable = false;
	public GameEventNotify GameNotify;
	/// <summary>
	/// Game-time seconds this item has sat unused; compared against perishTime each frame.
	/// </summary>
	private float perishCounter = 0;
	/// <summary>
	/// Stays 0 unless Start finds Perishable with positive depletionDays, which is the same
	/// condition Update checks before comparing against it.
	/// </summary>
	private float perishTime = 0;
	public int depletionDays = 0;
	public int depletionUses = 0;
	
	public Sprite summerSprite;
	public Sprite winterSprite;
	public Sprite springSprite;
	public Sprite fallSprite;
	public bool Fall = true;
	public bool Summer = true;
	public bool Winter = true;
	public bool Spring = true;
	public bool seasonalResource;
	
	private BoxCollider2D myBox;
	public bool KeepCollisionOn;
	
	private SpriteRenderer mySpriteRenderer;
		
	[HideInInspector]
	public GameObject CommandButtonObject;
	public SkillData[] CommandButtonSkills;
	private ResourceCommandButtonManager myButtonManager;
	public float ButtonOffset = 1;
	
	void Awake() 
	{
		myBox = gameObject.GetComponent<BoxCollider2D>();
		// With skills, a button manager is built from the Resources prefab and lifted ButtonOffset
		// units above this object; Start looks it up afterwards, which works because Awake runs
		// first.
		if (CommandButtonSkills.Length > 0)
		{
			if (CommandButtonObject == null)
			{
				CommandButtonObject = Instantiate(Resources.Load("ResourceInfo/SavedProps/ResourceCommandButtonManager"), Vector3.zero, Quaternion.identity) as GameObject;
				Vector3 offset = Vector3.zero;
				offset.y += ButtonOffset;
				
				CommandButtonObject.transform.SetParent(this.gameObject.transform);
				CommandButtonObject.transform.localPosition = offset;
			}
			else
			{
				// When a button object is already assigned, this object is registered as a prop
				// and its visual's draw order is set, instead of a new manager being created.
				if (propsClass != PropsType.none)
				{
					GameManager.instance.AddProp(this.gameObject);
				}
				
				if (propObject)
				{
					Vector3 viewPos = Camera.main.WorldToViewportPoint (propObject.transform.position);
					if (propObject.renderer && (!System.Single.IsNaN(viewPos.y)))
					{
						// Objects higher on screen draw behind lower ones: viewport y 0.25 gives
						// order 7500 and y 0.8 gives 2000. A NaN y is skipped so no order is
						// computed from it.
						propObject.renderer.sortingOrder = (int)((1 - viewPos.y) * 10000);
					}
				}
				else if (resourceObject)
				{
					Vector3 viewPos = Camera.main.WorldToViewportPoint (resourceObject.transform.position);
					if (resourceObject.renderer && (!System.Single.IsNaN(viewPos.y)))
					{
						resourceObject.renderer.sortingOrder = (int)((1 - viewPos.y) * 10000);
					}
				}
			}
			
		}
		else
		{
			// Without command skills the box collider is turned off unless KeepCollisionOn is set.
			if (myBox && (!KeepCollisionOn))
			{
				myBox.enabled = false;
			}
		}
		
		mySpriteRenderer = gameObject.GetComponent<SpriteRenderer>();
		
		if (Application.isPlaying && seasonalResource)
		{
			GameManager.instance.AddSeasonalResource(this);
		}
		
	}
	

	// Use this for initialization
	void Start () 
	{
		if (CommandButtonObject)
		{
			myButtonManager = CommandButtonObject.GetComponent<ResourceCommandButtonManager>();
		}
		
		if (Perishable && (depletionDays > 0))
		{
			perishTime = DataHelper.GetScaledTime(depletionDays, ProductionTimeScale.days);
		}
		
	}
	
	// Update is called once per frame
	void Update () 
	{
		if (!GameManager.instance.IsPaused())
		{
			if (Perishable && (depletionDays > 0) && (!inUse))
			{
				// Multiplied by gameTimeFactor so perishing follows game time; paused or in-use
				// items do not age.
				perishCounter += Time.deltaTime * GameManager.instance.gameTimeFactor;
				if (perishCounter >= perishTime)
				{
					if (GameNotify != GameEventNotify.none)
					{
						GameManager.instance.DoGameEventPopup(GameNotify);
					}
					
					// The object this was spawned from is removed together with this one.
					if (spawnedFromObject)
					{
						DestroyObject(spawnedFromObject);
					}
					DestroyObject(gameObject);
				}
			}
		}
	}
	
	/// <summary>
	/// Waits about three seconds of frame time, ignoring the pause state and gameTimeFactor, before
	/// destroying this object.
	/// </summary>
	IEnumerator DestroyCountdown()
	{
		float timer = 3;
		while (timer >= 0)
		{
			yield return null;
			timer -= Time.deltaTime;
		}
		DestroyObject(gameObject);
	}
	
	public override void OnTouch (PointerEventData eventData)
	{
		// A touch toggles the button panel, but touches are ignored while the item is in use or an
		// input panel is showing.
		if (myButtonManager && !inUse && (!GameManager.instance.InputPanelDisplaying()))
		{
			if (!myButtonManager.isShowing)
			{
				myButtonManager.GoActive();
			}
			else
			{
				myButtonManager.GoInactive();
			}
		}
	}
	
	public void UseCommandButton()
	{
		if (myButtonManager && myButtonManager.isShowing)
		{
			myButtonManager.GoInactive();
		}
	}
	
	public float GetProductionTime()
	{
		// Converts ProductionTime in TimeScale units through DataHelper, then divides by
		// gameTimeFactor so a faster game speed shortens the result.
		return (DataHelper.GetScaledTime(ProductionTime, TimeScale) / GameManager.instance.gameTimeFactor);
	}
	
	public void ResourceCompleted()
	{
		if (mySpawner)
		{
			// Lets the spawner start its respawn countdown before this object is destroyed.
			mySpawner.ResourceCollected();
		}
		
		DestroyObject(gameObject);
	}
	
	public void ResourceConstructed()
	{
		if (propObject)
		{
			propObject.SetActive(true);
			if (resourceObject)
			{
				resourceObject.SetActive(false);
			}
			
			Vector3 viewPos = Camera.main.WorldToViewportPoint (propObject.transform.position);
			if ((!System.Single.IsNaN(viewPos.y)) && propObject.renderer)
			{
				propObject.renderer.sortingOrder = (int)((1 - viewPos.y) * 10000);
			}
		}
		
		// Props that stay after building get command buttons and are registered with GameManager;
		// ones marked despawnAfterBuilding are removed after the countdown instead.
		if ((propsClass != PropsType.none) && (!despawnAfterBuilding))
		{
			GameManager.instance.CreateCommandButtons(this);
			myButtonManager.SpawnGoActive();
		
			GameManager.instance.AddProp(this.gameObject);
		}
		
		if (despawnAfterBuilding)
		{
			StartCoroutine(DestroyCountdown());
		}
	}
	
	public bool IsTypeOfResourceMaterial(ResourceMaterial thisMaterial)
	{
		bool isType = false;
		for (int i=0; i<ResourceType.Length; i++)
		{
			if (ResourceType[i] == thisMaterial)
			{
				isType = true;
				break;
			}
		}
		
		return isType;
	}
	
	public void SetSpawner(ResourceSpawner thisSpawner)
	{
		mySpawner = thisSpawner;
	} // SetSpawner
	
	public bool GetInUse()
	{
		return inUse;
	} // GetInUse
	
	public void SetInUse(bool use)
	{
		inUse = use;
	} // SetInUse
	
	public void SetSpriteForSeason(GameSeason thisSeason)
	{
		if (mySpriteRenderer)
		{
			if (thisSeason == GameSeason.Summer)
			{
				mySpriteRenderer.sprite = summerSprite;
			}
			else if (thisSeason == GameSeason.Fall)
			{
				// Fall, spring and winter fall back to the summer sprite when their own sprite is
				// unset; summer is assigned as is.
				if (fallSprite)
				{
					mySpriteRenderer.sprite = fallSprite;
				}
				else
				{
					mySpriteRenderer.sprite = summerSprite;
				}
			}
			else if (thisSeason == GameSeason.Spring)
			{
				if (springSprite)
				{
					mySpriteRenderer.sprite = springSprite;
				}
				else
				{
					mySpriteRenderer.sprite = summerSprite;
				}
			}
			else if (thisSeason == GameSeason.Winter)
			{
				if (winterSprite)
				{
					mySpriteRenderer.sprite = winterSprite;
				}
				else
				{
					mySpriteRenderer.sprite = summerSprite;
				}
			}
		}
	}
	
	public bool IsWeaponProduct()
	{
		if (productClass != ProductsType.none)
		{
			// Only arrow, bow, spear, spear_thrower and sling count as weapons.
			if ((productClass == ProductsType.arrow) || (productClass == ProductsType.bow) || (productClass == ProductsType.spear) || (productClass == ProductsType.spear_thrower) || (productClass == ProductsType.sling))
			{
				return true;
			}
		}
		
		return false;
	}
	
	public bool ValidSeason(GameSeason thisSeason)
	{
		if (thisSeason == GameSeason.Fall)
		{
			return Fall;
		}
		else if (thisSeason == GameSeason.Spring)
		{
			return Spring;
		}
		else if (thisSeason == GameSeason.Summer)
		{
			return Summer;
		}
		else
		{
			// Any season that is not fall, spring or summer uses the Winter flag.
			return Winter;
		}
	}
}
