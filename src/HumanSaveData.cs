/*
 * Holds one human's saved state as a plain struct, including position and an array of per-skill
 * records with level, experience and remaining training and teaching days.
 */
using UnityEngine;

public class HumanSaveData
{
	public struct SkillSaveData
	{
		public string SkillPrefabName;
		public int SkillLevel;
		public int SkillExperience;
		public int TrainingDaysLeft;
		public int TeachingDaysLeft;
	}
	
	public struct HumanData
	{
		public string Name;
		public int sex;
		
		public int age;
		public int health;
		
		public int freezing;
		public int starving;
		public int diseased;
		
		public int myWeapon;
		
		// CHILD DATA
		public int carryingChild;
		public string carriedChildName;
		public int lastBirthingYear;
		public int birthDay;

		public float xPos;
		public float yPos;
		public float zPos;
		
		public SkillSaveData[] skillsArray;

	}
	
	public HumanData _iData;
}
