using System.Collections.Generic;
using System.Xml.Serialization;
using System;
using UnityEngine; 

public class HumanSpawner : MonoBehaviour 
{
	private bool hasChecked = false;
	public bool checkAgeRange;
	public bool checkPopulation;
	public bool checkGender;
	public Gender sex;
	public bool checkSkills;
	public SkillData[] skills;
	public int ageLower = 10;
	public int ageUpper = 25;
	public int populationLessThan = 12;
	public int sexTotalLessThan = 3;
	public int skilledHumansLessThan = 1;
	public GameObject[] characters;
	public bool spawnInstant = true;
	public bool generateName = true;
	void Start () 
	{
	
	}

	void Update () 
	{
		// One off check to see if anything in the criteria matches
		if (!hasChecked)
		{
			// Only spawn once in the game through PlayerPrefs (0 for not yet spawned)
			CheckCriteria();
			hasChecked = true;
		}
	}
	// Checks various Criteria to do with characters, gender, age; then spawns one in if there aren't enough.
	private void CheckCriteria()
	{
		string title = Application.loadedLevelName;
		string titleToMatch = title + this.GetInstanceID().ToString();

		// HumanController writes this key when the spawned human is discovered, so a found
		// human is not spawned again.
		if (PlayerPrefs.GetInt(titleToMatch) == 0)	// Only do this if it hasn't been spawned already
		{
			if (spawnInstant)	// Just spawn a character without having to do the Criteria Checks
			{
				// spawnInstant skips every criterion and spawns one random entry from characters.
				SpawnHuman();
			}
			else
			{
				// AgeRange
				if (checkAgeRange)
				{
					int startTotal = 0;
					// Count how many Characters (in the range) are already in the game
					foreach (HumanController humanController in GameManager.instance.humanControllers)
					{
						// Both bounds are inclusive, e.g. 10 to 25 counts ages 10 and 25.
						if (humanController.myHumanInfo.age >= ageLower && humanController.myHumanInfo.age <= ageUpper)
						{
							startTotal++;
						}
					}
					// Spawn character as none in the Age range
					if (startTotal == 0)
					{
						SpawnHumanByAgeRange();
						// Each criterion returns after spawning, so at most one human is spawned
						// per check, with age range taking priority over population, gender and
						// skills.
						return;
					}
				}
				// Population - any human in the list
				if (checkPopulation && GameManager.instance.humanControllers.Count < populationLessThan)
				{
					SpawnHuman();			// Spawn any
					return;
				}
				// Gender
				if (checkGender)
				{
					int sexTotal = 0;
					//Count how many of this Gender are already in the game
					foreach (HumanController humanController in GameManager.instance.humanControllers)
					{
						if (humanController.myHumanInfo.sex == sex)
						{
							sexTotal++;
						}
					}
					if (sexTotal < sexTotalLessThan)
					{
						SpawnHumanGender();
						return;
					}
				}
				// Skills
				if (checkSkills && skills.Length > 0)
				{
					foreach (SkillData skill in skills)
					{
						int skillTotal = 0;
					
						//Count how many of this Skill Type are already in the game
						foreach (HumanController humanController in GameManager.instance.humanControllers)
						{
							// Counts only trained skills (level 1 or above), so humans still in
							// training do not satisfy the requirement.
							if (humanController.myHumanInfo.HasSkill(skill, 1))
							{				
								skillTotal++;
							}
						}
						if (skillTotal < skilledHumansLessThan)
						{
							// Stops at the first skill under its threshold; later skills in the
							// array are checked on no later pass because hasChecked stays true.
							SpawnHumanForSkill(skill);
							return;
						}
					}
				}
			}
		}	
	}
	private void SpawnHuman()
	{
		if (characters.Length > 0)	// Just pick any in the List
		{
			if (characters.Length == 1)
			{
				SpawnCharacter(characters[0]);
				return;
			}
			else
			{
				int randomCharacter = UnityEngine.Random.Range(0, characters.Length);
				SpawnCharacter(characters[randomCharacter]);
				return;		
			}
		}	
	}

	// Check this list for a character in the Age Range
	private void SpawnHumanByAgeRange()
	{
		if (characters.Length > 0)
		{
			foreach (GameObject thisHuman in characters)
			{
				HumanInfo newInfo = thisHuman.GetComponent<HumanInfo>();
				if (newInfo)
				{
					if (newInfo.age >= ageLower && newInfo.age <= ageUpper)
					{
						SpawnCharacter(thisHuman);
						return;
					}
				}
			}	
		}	
	}
	// Check this list for a character in the required gender
	private void SpawnHumanGender()
	{
		if (characters.Length > 0)
		{
			foreach (GameObject thisHuman in characters)
			{
				HumanInfo newInfo = thisHuman.GetComponent<HumanInfo>();
				if (newInfo)
				{
					if (newInfo.sex == sex)
					{
						SpawnCharacter(thisHuman);
						return;
					}
				}
			}	
		}	
	}
	// Check this list for a character that has this specific skill
	private void SpawnHumanForSkill(SkillData skill)
	{
		if (characters.Length > 0)
		{
			foreach (GameObject thisHuman in characters)
			{
				HumanInfo newInfo = thisHuman.GetComponent<HumanInfo>();
				if (newInfo)
				{
					if (newInfo.CharacterHasSkill(skill))
					{
						SpawnCharacter(thisHuman);
						return;
					}
				}
			}	
		}	
	}

	// Load this Human from the Resources folder directly into the scene, set it up with its Tribe and its skills
	private void SpawnCharacter(GameObject thisHuman)
	{
		// The prefab must exist under a Resources folder at this path with the same name as the
		// array entry; otherwise Load returns null.
		string ResourceAddress = "Humans/characters/" + thisHuman.name;				
		GameObject newHuman = Instantiate(Resources.Load(ResourceAddress), Vector3.zero, Quaternion.identity) as GameObject;
		if (newHuman)
		{
			HumanInfo newInfo = newHuman.GetComponent<HumanInfo>();
			if (newInfo)
			{
				if (generateName)	// Get a new name for this Human
				{
					newInfo.Name = HumanNames.GetNewName(newInfo.sex);
				}
				// Random.Range with int bounds excludes the maximum, so adding one makes birthDay
				// run from 1 to DaysPerYear inclusive.
				int daysInYear = GameManager.DaysPerYear + 1;
				// Set a random birthDay for this Human
				newInfo.birthDay = UnityEngine.Random.Range(1, daysInYear);
				TribeSpawner.SpawnerSetupHuman(newInfo, this.gameObject.transform.position, false);
				// Skills are initialised after setup, so the Deconstruct check uses the age as it
				// stands after SpawnerSetupHuman.
				newInfo.InitCharacterSkills();
				
				// Set the Spawner ID on this Human
				string title = Application.loadedLevelName;
				string titleToMatch = title + this.GetInstanceID().ToString();
				// Records the same key used in CheckCriteria, linking the human to the spawner
				// that created it.
				newInfo.HumanSpawnerID = titleToMatch;
			}
		}
	}
}
