using UnityEngine;

/// <summary>
/// Draws consumedAmount of consumedResource each interval, with no stock check before the draw.
/// </summary>
public class ResourceConsumer : MonoBehaviour {

	public ResourceMaterial consumedResource;

	public float consumedAmount;


	public ProductionTimeScale TimeScale = ProductionTimeScale.days;

	public float rate = 1f;

	private float counter;
	private float adjustedTimeInterval;

	// Use this for initialization
	void Start () 
	{
		// The default of 1 day gives 86400 seconds.
		adjustedTimeInterval = DataHelper.GetScaledTime(rate, TimeScale);
	}
	
	// Update is called once per frame
	void Update () 
	{
		//slow this guy down to time scale
		counter += Time.deltaTime * GameManager.instance.gameTimeFactor;
		
		if (counter > adjustedTimeInterval)
		{
			// Resetting to zero drops any overshoot past the interval.
			counter = 0f;
			
			GameManager.instance.UseMaterials(consumedResource, consumedAmount);
		}
	}
}
