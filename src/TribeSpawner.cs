/*
 * Creates tribe members from resource prefabs. A character prefab carries the HumanInfo data, and
 * a male or female body prefab is spawned for it, scaled by sex and age, and made its parent.
 * Callers name the character and pick a birthday, hand it to SpawnerSetupHuman, and only then
 * initialise its skills. Setup adds the controller to GameManager's tribe list unless asked not
 * to, in which case the human waits to be discovered.
 */
using UnityEngine;

public class TribeSpawner : MonoBehaviour 
{
	public GameObject[] Spawners;

	// Use this for initialization
	void Start () 
	{
	
	}
	
	// Update is called once per frame
	void Update () 
	{
	
	}
	
	/// <summary>
	/// Each object in Spawners supplies both the prefab name under Humans/characters/ and, through
	/// its local position, the offset from this spawner where that character appears.
	/// </summary>
	public void SpawnTribe()
	{
		if(Spawners.Length > 0)
		{
			for (int spawnerCount = 0; spawnerCount < Spawners.Length; spawnerCount++) 
			{
				string spawnString = "Humans/characters/" + Spawners[spawnerCount].name;
				
				GameObject newObject = Instantiate (Resources.Load (spawnString), Vector3.zero, Quaternion.identity) as GameObject;
				
				if(newObject)
				{
					HumanInfo thisInfo = newObject.GetComponent<HumanInfo>();
					if(thisInfo)
					{
						// if character name is not preset, then get one
						if(!thisInfo.keepCharacterName)
						{
							thisInfo.Name = HumanNames.GetNewName (thisInfo.sex);
						}
						
						// Random.Range with ints excludes the upper bound, so adding one makes
						// birthDay span 1 to DaysPerYear inclusive, e.g. 1 to 100 when DaysPerYear
						// is 100.
						int adVals = GameManager.DaysPerYear;
						adVals += 1;
						thisInfo.birthDay = Random.Range(1, adVals);
						TribeSpawner.SpawnerSetupHuman (thisInfo, this.gameObject.transform.position + Spawners[spawnerCount].transform.localPosition);
						thisInfo.InitCharacterSkills ();
					}
				}
			}
		}
	}
	
	static public void SpawnerSetupHuman(HumanInfo thisInfo, Vector3 spawnPosition, bool addToTribe = true)
	{
		if(thisInfo)
		{
			GameObject newObject;
			if (thisInfo.sex == Gender.male)
			{
				newObject = Instantiate(Resources.Load("Humans/MaleHuman"), spawnPosition, Quaternion.identity) as GameObject;
			}
			else
			{
				newObject = Instantiate(Resources.Load("Humans/FemaleHuman"), spawnPosition, Quaternion.identity) as GameObject;
			}
			
			if(newObject)
			{
				// Scale starts at 1 and is multiplied by 0.85 for females; under age 4 it becomes
				// 0 and the controller is marked as a baby, under 12 it is multiplied by 0.6,
				// under 18 by 0.8. A 10-year-old female gets 0.85 × 0.6 = 0.51, which multiplies
				// the prefab's own scale and is kept as baseScale.
				float newScale = 1.0f;
				
				HumanController thisController = newObject.GetComponent<HumanController>();
				if(thisController)
				{
					if(thisInfo.sex == Gender.female)
					{
						newScale *= 0.85f;			
					}
					
					if (thisInfo.age < 4)
					{
						newScale = 0.0f; // until age 4, they are a baby 
						thisController.isBaby = true;
					}
					else if(thisInfo.age < 12)
					{
						newScale *= 0.6f;
					}
					else if(thisInfo.age < 18)
					{
						newScale *= 0.8f;
					}
					
					newObject.transform.localScale *= newScale;
					thisController.baseScale = newScale;
					
					thisController.SetHumanInfo (thisInfo);
					
					// The HumanInfo object becomes a child of the spawned body, so it moves and is
					// destroyed with it.
					thisInfo.transform.SetParent(newObject.transform);
					// if they have been spawned, add to tribe
					if(addToTribe)
					{
						GameManager.instance.humanControllers.Add(thisController);
						GameManager.instance.UpdateAchievementTotal(LocalStrings.AchievementID.ACH_tribeSize);
					}
					else
					{
						thisController.DoWaitForDiscovery();
					}
				}
			}
		}
	}

	/// <summary>
	/// Applies the child factor (0.6, or 0.51 for females) by multiplying the body's current
	/// localScale, and records that factor as baseScale.
	/// </summary>
	static public void ScaleUpHumanBaby(HumanController thisController)
	{
		if(thisController)
		{
			float newScale = 1.0f;
			
			HumanInfo thisInfo = thisController.myHumanInfo;

			if(thisInfo.sex == Gender.female)
			{
				newScale *= 0.85f;			
			}			

			newScale *= 0.6f;

			thisController.gameObject.transform.localScale *= newScale;
			thisController.baseScale = newScale;
		}
	}

	/// <summary>
	/// Same body creation and scaling as SpawnerSetupHuman, but the human always joins the tribe,
	/// keeps a reference to the mother object, and the babies-born achievement is advanced by one.
	/// </summary>
	static public void SpawnerSetupHumanBaby(HumanInfo thisInfo, Vector3 spawnPosition, GameObject mother)
	{
		if(thisInfo)
		{
			GameObject newObject;
			if (thisInfo.sex == Gender.male)
			{
				newObject = Instantiate(Resources.Load("Humans/MaleHuman"), spawnPosition, Quaternion.identity) as GameObject;
			}
			else
			{
				newObject = Instantiate(Resources.Load("Humans/FemaleHuman"), spawnPosition, Quaternion.identity) as GameObject;
			}
			
			if(newObject)
			{
				float newScale = 1.0f;
				
				HumanController thisController = newObject.GetComponent<HumanController>();
				if(thisController)
				{
					if(thisInfo.sex == Gender.female)
					{
						newScale *= 0.85f;			
					}
					
					if (thisInfo.age < 4)
					{
						newScale = 0.0f; // until age 4, they are a baby 
						thisController.isBaby = true;
					}
					else if(thisInfo.age < 12)
					{
						newScale *= 0.6f;
					}
					else if(thisInfo.age < 18)
					{
						newScale *= 0.8f;
					}
					
					newObject.transform.localScale *= newScale;
					thisController.baseScale = newScale;
					
					thisController.SetHumanInfo (thisInfo);
					
					thisController.myMom = mother;
					
					thisInfo.transform.SetParent(newObject.transform);

					GameManager.instance.humanControllers.Add(thisController);
					GameManager.instance.UpdateAchievementTotal(LocalStrings.AchievementID.ACH_tribeSize);
					GameManager.instance.IncrementAchievement(LocalStrings.AchievementID.ACH_babiesBorn, 1);
				}
			}
		}
	}
	
	static public void SpawnerSpawnRandomHuman(Vector3 spawnPosition)
	{
		// Range(0, 10) yields 0 to 9, so 0 to 4 pick the male prefab and 5 to 9 the female one, an
		// even split.
		int newGender = Random.Range(0, 10);
		string spawnString;
		if(newGender < 5)
		{
			spawnString = "Humans/characters/OlderMale";
		}
		else
		{
			spawnString = "Humans/characters/OlderFemale";
		}
		
		GameObject newObject = Instantiate (Resources.Load (spawnString), Vector3.zero, Quaternion.identity) as GameObject;

		if(newObject)
		{
			HumanInfo thisInfo = newObject.GetComponent<HumanInfo>();
			if(thisInfo)
			{
				thisInfo.Name = HumanNames.GetNewName (thisInfo.sex);
				int adVals = GameManager.DaysPerYear;
				adVals += 1;
				thisInfo.birthDay = Random.Range(1, adVals);
				TribeSpawner.SpawnerSetupHuman (thisInfo, spawnPosition);
				thisInfo.InitCharacterSkills ();
			}
		}
	}
}
