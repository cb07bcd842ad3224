/*
 * Serializable settings for one achievement: goals and reward amounts for up to three stars, plus
 * the material or product rewarded, both defaulting to none.
 */
using UnityEngine;

[System.Serializable]
public class Achievement
{
	public LocalStrings.AchievementID achievementID;
	public int totalStars = 3;
	public int oneStarGoal;
	public int twoStarGoal;
	public int threeStarGoal;
	public bool hasReward = true;
	public int oneStarRewardAmount;
	public int twoStarRewardAmount;
	public int threeStarRewardAmount;

	public ResourceMaterial rewardMaterial = ResourceMaterial.none;
	public ProductsType rewardProduct = ProductsType.none;
}
