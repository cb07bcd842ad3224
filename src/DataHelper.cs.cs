/*
 * Converts a time given in minutes, hours or days into seconds, and returns fixed storage figures
 * per material and per product. Campfire and ResourceConsumer call GetScaledTime once in Start to
 * set the interval that their Update counters must pass before they use up materials. The two
 * storage lookups are plain chains of equality tests and share no state.
 */
using UnityEngine;


/// <summary>
/// Marked serializable so Unity can show and save a material paired with a float count when this
/// type is used as a field.
/// </summary>
[System.Serializable]
public class NeededResource
{
	public ResourceMaterial material;
	public float count;

}


public class DataHelper {



	/////////////////////////////////////////////////////////////////////////////
	///  USED TO CALCULATE UPDATE TIMING FOR PRODUCIONS AND SUCH
	/////////////////////////////////////////////////////////////////////////////
	public static float GetScaledTime(float baseTime, ProductionTimeScale scale)
	{
		// Each branch assigns t, so baseTime is multiplied by 60 for each unit step above seconds.
		float t;	
	
		
		if ( scale == ProductionTimeScale.minutes)
		{
			t = baseTime * 60f;
		} else if ( scale == ProductionTimeScale.hours) {
			// Campfire passes 24 with hours, which gives 24 * 3600 = 86400. ResourceConsumer's
			// default of 1 with days also gives 86400.
			t = baseTime * 60f * 60f;
		} else if ( scale == ProductionTimeScale.days) {
			t = baseTime * 60f * 60f  * 24f;
		} else {
			// Any scale other than minutes, hours or days returns baseTime unchanged.
			t = baseTime;
		}

		return t;
	}



	public static float GetStorageForMaterial(ResourceMaterial thisResource)
	{
		// A material with no branch below returns this 0, which is also the value wood gets.
		float t = 0f; // bad! (proof against)

		if (thisResource == ResourceMaterial.axe)
			t = 1f;
		else if (thisResource == ResourceMaterial.bone)
			t = 1f;			
		else if (thisResource == ResourceMaterial.sinew)
			t = 1f;			
		else if (thisResource == ResourceMaterial.hide)
			t = 5f;
		else if (thisResource == ResourceMaterial.leather)
			t = 3f;
		else if (thisResource == ResourceMaterial.fur)
			t = 5f;
		else if (thisResource == ResourceMaterial.food_perishable)
			t = 0.5f;
		else if (thisResource == ResourceMaterial.food_preserved)
			t = 0.25f;
		else if (thisResource == ResourceMaterial.flint)
			t = 5f;
		else if (thisResource == ResourceMaterial.fuel)
			t = 1f;
		else if (thisResource == ResourceMaterial.wood)
			t = 0f;
		else if (thisResource == ResourceMaterial.medicine)
			t = 0.1f;
		else if (thisResource == ResourceMaterial.weavable)
			t = 0.5f;
		else if (thisResource == ResourceMaterial.fish)
			t = 1.0f;
		
		return t;
	}



	public static float GetStorageForProducts(ProductsType thisProduct)
	{
		// Food, hide_bag and bone_needle return 0, the same as any product with no branch.
		float t = 0f; // bad! (proof against)

		if (thisProduct == ProductsType.food)
			t = 0f;
		else if (thisProduct == ProductsType.hide_bag)
			t = 0f;
		else if (thisProduct == ProductsType.spear)
			t = 1f;
		else if (thisProduct == ProductsType.arrow)
			t = 0.5f;
		else if (thisProduct == ProductsType.flint_scraper)
			t = 0.25f;
		else if (thisProduct == ProductsType.flint_axe)
			t = 0.5f ;
		else if (thisProduct == ProductsType.flint_knife)
			t = 0.5f ;
		else if (thisProduct == ProductsType.sling)
			t = 0.25f ;
		else if (thisProduct == ProductsType.seine)
			t = 0.5f ;
		else if (thisProduct == ProductsType.bone_needle)
			t = 0f;
		else if (thisProduct == ProductsType.spear_thrower)
			t = 1f;
		else if (thisProduct == ProductsType.bow)
			t = 0.5f;
		
		return t;
	}

}
