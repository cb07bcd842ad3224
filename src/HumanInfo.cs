using System.Collections; 
using UnityEngine;

/// <summary>
/// One entry per skill a human holds; level 0 means still training, and TrainingDaysLeft counts
/// down to level 1.
/// </summary>
public class SkillDataItem
{
	public SkillData thisSkill;
	public int skillLevel;
	public int skillExperience;
	public int TrainingDaysLeft;
	public int TeachingDaysLeft;
}

public class HumanInfo : MonoBehaviour 
{
	public string Name = "Pinorga";
	public bool keepCharacterName;
	public Gender sex;  
	public int age;
	public int health = 100;
	public bool freezing;
	public bool starving;
	public bool diseased;
	public bool injured;
	public bool ateRawFood;
	public bool carryingChild;
	public string carriedChildName;
	/// <summary>
	/// Starts at -5 so the first birthing-year comparison treats a new human as having had no
	/// recent birth.
	/// </summary>
	public int lastBirthingYear = -5;
	public int birthDay = 0;
	public WeaponType myWeapon = WeaponType.sling;
	public SkillData[] skills;

	[HideInInspector]
	public string HumanSpawnerID = string.Empty;		// Sets the ID if this character was spawned from a HumanSpawner

	public ArrayList SkillsList = new ArrayList();
	// Human Health
	private int maxHealth = 100;
	void Start () 
	{
		// Whatever health the prefab or inspector sets becomes the maximum, so the percentage is
		// relative to the starting health, not a fixed 100.
		maxHealth = health;
	}

	// Returns the Health percentage
	public float GetHealthPercentage()
	{
		// A starting health of 0 makes maxHealth 0, and this division then gives NaN or infinity
		// instead of a percentage.
		return (float)health / (float)maxHealth;
	}

	// Initializes the Skills on a Human Character
	public void InitCharacterSkills()
	{
		// An empty skills array adds nothing, not even Deconstruct, so a human with no listed
		// skills never gets Deconstruct here.
		if (skills.Length > 0)	// If there are any skills available to this character
		{
			for (int i = 0; i < skills.Length; i++)	// Add them to the List
			{
				AddNewSkill(skills[i], 1, 0, 0, 0);
			}
			// The Deconstruct skill applies to all humans from age 10
			if (age >= 10)
			{
				// This runs once per call, so calling InitCharacterSkills twice duplicates every
				// entry in SkillsList.
				AddNewSkill(GameManager.instance.GetDeconstructSkill(), 1, 0, 0, 0);
			}
		}
	}

	// Add a new skill to this Human
	public void AddNewSkill(SkillData newSkill, int skillLevel, int skillExperience, int trainingDays, int teachingDays)
	{
		SkillDataItem newItem = new SkillDataItem();
		if (newItem != null)
		{
			newItem.thisSkill = newSkill;
			newItem.skillLevel = skillLevel;
			newItem.skillExperience = skillExperience;
			newItem.TrainingDaysLeft = trainingDays;
			newItem.TeachingDaysLeft = teachingDays;
			// No check for an existing entry, so the same skill can appear twice; lookups below
			// stop at the first match, except GetSkillDaysTeachingLeft, which takes the last.
			SkillsList.Add(newItem);
		}
	}
	// Does this Human have this Skill?
	public bool HasSkill(SkillData thisSkill, int minimumLevel)
	{
		bool hasSkill = false;
		if (thisSkill != null && SkillsList.Count > 0)	// If a skill has been entered as well as having some in the list to search
		{
			foreach (SkillDataItem skillData in SkillsList)	// Check the list
			{
				if (skillData.thisSkill == thisSkill && skillData.skillLevel >= minimumLevel)
				{
					hasSkill = true;
					break;
				}
			}
		}
		return hasSkill;
	}
	// Does this character's skill list contain this skill?
	public bool CharacterHasSkill(SkillData thisSkill)
	{
		bool hasSkill = false;
		if (skills.Length > 0)
		{
			for (int i = 0; i < skills.Length; i++)
			{
				if (skills[i] == thisSkill)
				{
					hasSkill = true;
					break;
				}
			}
		}
		return hasSkill;
	}
	// Return this Skill
	public SkillData GetSkillData(SkillData thisSkill)
	{
		SkillData foundSkill = null;
		if (SkillsList.Count > 0)
		{
			foreach (SkillDataItem skillData in SkillsList)	
			{
				if (skillData.thisSkill == thisSkill)
				{
					foundSkill = skillData.thisSkill;
					break;
				}
			}
		}
		return foundSkill;
	}

	// Does this Human have this Skill Type?
	public bool HasSkillType(SkillType thisType)
	{
		bool hasSkill = false;
		if (SkillsList.Count > 0)
		{
			foreach (SkillDataItem skill in SkillsList)	
			{
				// A level of 0 means the skill is still in training, so it does not count yet.
				if (skill.thisSkill.type == thisType && skill.skillLevel > 0)	// Can only do this skill when its trained
				{
					hasSkill = true;
					break;
				}
			}
		}
		return hasSkill;
	}
	public bool HasWeaponSkill()
	{
		bool hasSkill = false;
		if (SkillsList.Count > 0)
		{
			foreach (SkillDataItem skill in SkillsList)	
			{
				if (skill.thisSkill.skillCommandName.Contains("attack") && skill.skillLevel > 0)	// Can only do this skill when its trained
				{
					hasSkill = true;
					break;
				}
			}
		}
		return hasSkill;
	}

	// Adds a skill to the list with training days set
	public void TrainNewSkill(SkillData thisSkill)
	{
		// Level 0 marks the entry as in training; DailyUpdate raises it to 1 when DaysToTrain runs
		// out. A DaysToTrain of 0 or less completes on the next daily tick.
		AddNewSkill(thisSkill, 0, 0, thisSkill.DaysToTrain, 0);	// No level, teaching or experience yet
	}

	// Gets the skill list for the button
	public void  GetSkillsForButton(RadialButton thisButton)
	{
		if (skills.Length > 0)
		{
			// The list is cleared only when skills is non-empty; with no skills the button keeps
			// its previous list.
			thisButton.ButtonSkillList.Clear();
			for (int i = 0; i < skills.Length; i++)	
			{
				if (skills[i].type == thisButton.ButtonSkillClass)
				{
					thisButton.ButtonSkillList.Add(skills[i]);
				}
			}
		}
	}
	
	public AgeLimits GetAgeGroup(int age)
	{
		if (age <= 3)
		{
			return AgeLimits.Baby;
		}
		else if (age <= 13)
		{
			// Ages 4 to 13 also return Baby.
			return AgeLimits.Baby;
		}
		else if (age <= 49)
		{
			return AgeLimits.Adult;
		}
		else
		{
			return AgeLimits.Senior;
		}
	}
	public void IncrementSkillExperience(SkillData thisSkill)
	{
		for (int i = 0; i < SkillsList.Count; i++)
		{
			SkillDataItem newItem = SkillsList[i] as SkillDataItem;
			
			if (newItem.thisSkill == thisSkill)
			{
				newItem.skillExperience+= thisSkill.skillCompletionExperience;
				// Level follows total experience, e.g. 250 experience gives level 2, and 900 gives
				// level 4.
				newItem.skillLevel = SetSkillLevelForExperience(newItem.skillExperience);

				// Score uses the new level, so completing a task at level 3 with 20 experience per
				// completion adds 60.
				GameManager.instance.AddToGameScore(thisSkill.skillCompletionExperience * newItem.skillLevel);
				break;
			}
		}
	}
	// Return this skill level
	public int GetSkillLevel(SkillData thisSkill)
	{
		int skillLevel = 0;
		foreach (SkillDataItem skillData in SkillsList)	
		{
			if (skillData.thisSkill == thisSkill)
			{
				skillLevel = skillData.skillLevel;
				break;
			}
		}
		return skillLevel;
	}
	// Return this skill's training days left
	public int GetSkillDaysTrainingLeft(SkillData thisSkill)
	{
		int daysLeft = 0;
		foreach (SkillDataItem skillData in SkillsList)	
		{
			if (skillData.thisSkill == thisSkill)
			{
				daysLeft = skillData.TrainingDaysLeft;
				break;
			}
		}
		return daysLeft;
	}
	// Returns whether any skills are currently being trained
	public bool IsTraining()
	{
		bool isTraining = false;
		foreach (SkillDataItem skillData in SkillsList)	
		{
			// Any untrained entry counts as training, whatever its TrainingDaysLeft.
			if (skillData.skillLevel == 0)	// No level yet
			{
 				isTraining = true;
				break;
			}
		}
		return isTraining;
	}
	public void SetTeaching(SkillData thisSkill)
	{
		for (int i = 0; i < SkillsList.Count; i++)
		{
			SkillDataItem newItem = SkillsList[i] as SkillDataItem;
			
			if (newItem.thisSkill == thisSkill)
			{
				newItem.TeachingDaysLeft = thisSkill.DaysToTrain;
				break;
			}
		}
	}
	// Returns whether any skills are currently being taught
	public bool IsTeaching()
	{
		bool isTeaching = false;
		foreach (SkillDataItem skillData in SkillsList)	
		{
			if (skillData.TeachingDaysLeft > 0)	
			{
				isTeaching = true;
				break;
			}
		}
		return isTeaching;
	}
	// Returns whether this skill is currently being taught
	public bool IsTeachingSkill(SkillData thisSkill)
	{
		bool isTeaching = false;
		foreach (SkillDataItem skillData in SkillsList)	
		{
			if (skillData.thisSkill == thisSkill && skillData.TeachingDaysLeft > 0)	
			{
				isTeaching = true;
				break;
			}
		}
		return isTeaching;
	}
	// Return this skill's teaching days left
	public int GetSkillDaysTeachingLeft(SkillData thisSkill)
	{
		int daysLeft = 0;
		foreach (SkillDataItem skillData in SkillsList)	
		{
			if (skillData.thisSkill == thisSkill)	
			{
				// There is no break here, so with duplicate entries the last match wins.
				daysLeft = skillData.TeachingDaysLeft;
			}
		}
		return daysLeft;
	}

	// Decrement the skill counters for training, teaching etc.
	public void DailyUpdate()
	{
		for (int i = 0; i < SkillsList.Count; i++)
		{
			SkillDataItem newItem = SkillsList[i] as SkillDataItem;
			
			// Training and teaching are exclusive for an entry: teaching days only tick down once
			// the skill has a level.
			if (newItem.skillLevel == 0)	// Not trained yet
			{
				// decrement the training
				newItem.TrainingDaysLeft--;
				if (newItem.TrainingDaysLeft <= 0)	// Completed Training
				{
 					newItem.skillLevel = 1;
				}
			}
			// decrement the teaching
			else if (newItem.TeachingDaysLeft > 0)
			{
				newItem.TeachingDaysLeft--;
			}
		}
	}

	// Set the skill level depending on experience points
	public int SetSkillLevelForExperience(int exp)
	{
		int skillLev = 0;		// No skill
		
		// Level 1 covers everything below 100, including 0 and negative values, so this never
		// returns 0 despite the initial value.
		if (exp < 100)		// Level One skill
		{
			skillLev = 1;
		}
		else if (exp < 300)		// Level Two skill
		{
			skillLev = 2;
		}
		else if (exp < 900)		// Level Three skill
		{
			skillLev = 3;
		}
		else if (exp < 1500)	// Level Four skill
		{
			skillLev = 4;
		}
		else	// Level Five skill
		{
			skillLev = 5;
		}
		return skillLev;
	}
}
