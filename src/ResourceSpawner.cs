/*
 * Keeps one resource from resourcePrefabs at this spot and brings a new one back after it is
 * collected. Start picks a random prefab index unless InOrder is set, spawns the first resource
 * and converts RespawnInterval into seconds. A spawned ResourceInfo calls ResourceCollected when
 * it is finished, which arms a jittered countdown. Update runs that countdown down in game time
 * until SpawnResource fires again.
 */
using UnityEngine;

public class ResourceSpawner : MonoBehaviour 
{
	public ResourceInfo[] resourcePrefabs;
	public ProductionTimeScale TimeScale;
	public float RespawnInterval = 60;
	private float adjustedRespawnInterval = 60;
	public float RespawnCounter = 0;
	public bool InOrder = false;
	
	private bool Respawning;
	private ResourceInfo myResource;
	/// <summary>
	/// Index into resourcePrefabs; chosen at random once in Start unless InOrder is set, and reused
	/// for every respawn.
	/// </summary>
	private int index = 0;
	
	Vector3 savedScale;
	
	EditorMarker myMarker;
	SpriteRenderer myResourceSpriteRenderer;
	
	// Use this for initialization
	void Start () 
	{
		if (!InOrder)
		{	// Randomize the resource spawned
			index = Random.Range(0, resourcePrefabs.Length);
		}
		
		myMarker = gameObject.GetComponentInChildren<EditorMarker>();

		SpawnResource();
		
		adjustedRespawnInterval = SetAdjustedRespawnInterval();
	}
	
	// Update is called once per frame
	void Update () 
	{
		if (Respawning && (!GameManager.instance.IsPaused()))
		{
			RespawnCounter -= Time.deltaTime * GameManager.instance.gameTimeFactor;
			if (RespawnCounter < 0)
			{
				Respawning = false;
				SpawnResource();
			}
		}
	}
	
	void SpawnResource()
	{
		Vector3 viewPos = Camera.main.WorldToViewportPoint (transform.position);
		
		myResource = Instantiate(resourcePrefabs[index], transform.position, Quaternion.identity) as ResourceInfo;
		myResource.SetSpawner(this);
		
		myResourceSpriteRenderer = myResource.gameObject.GetComponent<SpriteRenderer>();
		// Marker scale and sorting are applied first, so the height shrink below scales the
		// marker's size rather than the prefab's.
		SetScaleAndSorting();
		if (myResourceSpriteRenderer)
		{
			if (myResourceSpriteRenderer.sortingLayerName != "trees")
			{
				savedScale = myResource.gameObject.transform.localScale;
				if (viewPos.y > 0.45f)
				{
					Vector3 newScale = savedScale;
					// Non-tree resources above viewport y 0.45 shrink by three times the excess: y
					// 0.55 gives a factor of 0.7.
					newScale = (1 - (viewPos.y - 0.45f) * 3) * savedScale;
					myResource.gameObject.transform.localScale = newScale;
				}
			}
			else
			{
				// Trees use the trees sorting layer and the same height-based draw order as
				// ResourceInfo.
				myResourceSpriteRenderer.sortingLayerName = "trees";
				if (float.IsNaN(viewPos.y) == false)
				{
					myResourceSpriteRenderer.sortingOrder = (int)((1 - viewPos.y) * 10000);
				}
			}
		}
		
		if (myResource.seasonalResource)
		{
			myResource.SetSpriteForSeason(GameManager.instance.GetCurrentSeason());
		}
	}
	
	public void SetScaleAndSorting()
	{
		if (myMarker)
		{
			myResource.gameObject.transform.localScale = myMarker.gameObject.transform.localScale;
			SpriteRenderer sR = myMarker.gameObject.GetComponent<SpriteRenderer>();
			if (sR && myResourceSpriteRenderer)
			{
				myResourceSpriteRenderer.sortingOrder = sR.sortingOrder;
				myResourceSpriteRenderer.sortingLayerID = sR.sortingLayerID;
				myResourceSpriteRenderer.sortingLayerName = sR.sortingLayerName;
			}
		}

	}
	
	public void ResourceCollected()
	{
		myResource = null;
		// Adds up to 10% jitter either way: an adjusted interval of 3600 gives a countdown between
		// 3240 and 3960.
		RespawnCounter = adjustedRespawnInterval - (adjustedRespawnInterval * Random.Range(-0.1f, 0.1f));
		Respawning = true;
	}
	
	/// <summary>
	/// Converts RespawnInterval from TimeScale units to seconds, so 2 hours becomes 7200; any other
	/// scale leaves the value unchanged.
	/// </summary>
	float SetAdjustedRespawnInterval ()
	{
		float adjustedInterval = RespawnInterval;
		if (TimeScale == ProductionTimeScale.seconds)
		{
			adjustedInterval = RespawnInterval;
		}
		else if (TimeScale == ProductionTimeScale.minutes)
		{
			adjustedInterval = RespawnInterval * 60;
		}
		else if (TimeScale == ProductionTimeScale.hours)
		{
			adjustedInterval = RespawnInterval * 60 * 60;
		}
		else if (TimeScale == ProductionTimeScale.days)
		{
			adjustedInterval = RespawnInterval * 60 * 60 * 24;
		}

		return adjustedInterval;
	}
}
