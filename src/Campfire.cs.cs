using UnityEngine;

public class Campfire : MonoBehaviour {

	public PropAnimator myAnimProp;
	public PropAnimator myLowAnimProp;
	public int fireOutFrame;
	public AudioSource fireAudio;
	private float counter;

	private float consumedAmount = 1f;
	
	private ProductionTimeScale TimeScale = ProductionTimeScale.hours;
	
	/// <summary>
	/// With the hours scale, the tick is 24 * 60 * 60 = 86400 scaled seconds.
	/// </summary>
	private float rate = 24f;
	private float adjustedTimeInterval;
	
	private FireState myState = FireState.Fire_Normal;

	
	// Use this for initialization
	void Start () 
	{
		//set up this fire consumer

		adjustedTimeInterval = DataHelper.GetScaledTime(rate, TimeScale);

		// Fuel per tick scales with tick length. A rate of 24 hours gives 24/24 = 1, so each tick
		// burns a whole FuelPerDay. A rate of 12 would burn half of it every 12 hours.
		consumedAmount = GameManager.instance.FuelPerDay / (24f/rate);


		//apply the current fire state
		if (myState == FireState.Fire_Out) 
		{
			FireGoesOut();
		} else if (myState == FireState.Fire_Low) {
			FireGoesLow();
		} else {
			RestartFire();
		}

		// determine sort layer and sort order
		Vector3 pos = Camera.main.WorldToViewportPoint(myAnimProp.gameObject.transform.position);
		// If the viewport y is NaN, the sorting order is left as it is. Lower on screen sorts in
		// front: y 0.25 gives (1 - 0.25) * 10000 = 7500.
		if (!float.IsNaN(pos.y)) 
		{
			//put the current animation on it's global layer
			if (myAnimProp.gameObject.renderer)
				myAnimProp.gameObject.renderer.sortingOrder = ((int)((1 - pos.y) * 10000));

			//put the alternate animation on it's globel layer
			if (myLowAnimProp.gameObject.renderer)
				myLowAnimProp.gameObject.renderer.sortingOrder = ((int)((1 - pos.y) * 10000));
		}


	
	}
	
	// Update is called once per frame
	void Update () 
	{
		//update the fire timer, on a certain interval we see how much fuel we have and consume some of it,
		//if we don't have enough the fire goes low
		counter += Time.deltaTime * GameManager.instance.gameTimeFactor;

		// The counter keeps growing during tutorial and pause, so the first check afterwards can
		// run at once. Out fires stop consuming, but low fires still do.
		if (counter > adjustedTimeInterval && myState != FireState.Fire_Out && !GameManager.instance.GameIsDoingTutorial() && !GameManager.instance.IsPaused()) 
		{
			float fuelTotal = GameManager.instance.GetMaterialsTotal(ResourceMaterial.fuel);
			fuelTotal += GameManager.instance.GetMaterialsTotal(ResourceMaterial.bone);
			counter = 0f;

			if ( fuelTotal< consumedAmount)
			{
				//fire goes low, use up what fuel is left
				GameManager.instance.UseMaterials(ResourceMaterial.fuel, fuelTotal);
				FireGoesLow();
			} else {
				//fire is fine, we are good
				GameManager.instance.UseMaterials(ResourceMaterial.fuel, consumedAmount);
			}
		}
	}




	public FireState GetFireState()
	{
		return myState;
	}



	/// <summary>
	/// Only stores the state. Start applies it to animation, audio and heat, so call this before
	/// Start runs.
	/// </summary>
	public void SetFireState(FireState thisState)
	{
		myState = thisState;
	}




	/// <summary>
	/// An out fire shows the normal animation frozen on fireOutFrame, not the low animation.
	/// </summary>
	public void FireGoesOut()
	{
		//enable normal fire animation
		myAnimProp.gameObject.SetActive(true);
		//disable low fire animation
		myLowAnimProp.gameObject.SetActive(false);

		myAnimProp.IsStatic = true;
		myAnimProp.SetAnimFrame(fireOutFrame);

		//change state
		if (fireAudio)
		{
			fireAudio.Stop();
		}
		myState = FireState.Fire_Out;

		//our heat requirements just went up
		GameManager.instance.HeatNeedsUpdate();
	}


	public void RestartFire()
	{
		myState = FireState.Fire_Normal;

		//re-enable normal fire animation
		myAnimProp.gameObject.SetActive(true);
		//re-disable low fire animation
		myLowAnimProp.gameObject.SetActive(false);

		myAnimProp.IsStatic = false;
		myAnimProp.SetAnimFrame(0);
		if (fireAudio) 
		{
			fireAudio.Play();
		}
		//our heat requirements just went down
		GameManager.instance.HeatNeedsUpdate();
	
	}

	public void FireGoesLow()
	{
		// Raised on every tick that finds too little fuel while low. Unlike the other two state
		// changes, this leaves audio playing and does not call HeatNeedsUpdate.
		GameManager.instance.DoGameEventPopup(GameEventNotify.low_fire);
		myState = FireState.Fire_Low;
		
		//disable normal fire animation
		myAnimProp.gameObject.SetActive(false);
		//enable low fire animation
		myLowAnimProp.gameObject.SetActive(true);

	}




}
