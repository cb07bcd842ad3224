/*
 * SetData fills one achievement row from the player's count in
 * GameManager.instance.achievementData, indexed by the achievement's id. It picks the lowest star
 * tier whose goal is not yet met and shows that tier's goal text, a progress slider and a "count /
 * goal" line. Stars below that tier are full and the rest are empty. Once every tier the
 * achievement has is met, the row shows the top goal with all its stars full and a localized
 * completion title, and hides the slider.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class AchievementCell : MonoBehaviour
{
	public Text achievementTitle;
	public Text achievementGoal;
	public Text achievementProgress;

	public Sprite emptyStar;
	public Sprite fullStar;

	public Image starOne;
	public Image starTwo;
	public Image starThree;

	public Slider progressSlider;

	void Start()
	{
	}
	void Update()
	{
	}
	/// <summary>
	/// A null achievement leaves the row untouched. Stars and the slider are only ever switched off
	/// here and never back on.
	/// </summary>
	public void SetData(Achievement thisAchieve)
	{
		if (thisAchieve != null)
		{
			achievementTitle.text = LocalStrings.GetAchievementTitleStringForCurrentLanguage(thisAchieve.achievementID);
			// Stars beyond totalStars are hidden first, so the IsActive checks below skip them.
			if (thisAchieve.totalStars == 1)
			{
				starTwo.gameObject.SetActive(false);
				starThree.gameObject.SetActive(false);
			}
			else if (thisAchieve.totalStars == 2)
			{
				starThree.gameObject.SetActive(false);
			}

			// Example with goals 10, 50 and 100 and three stars: a count of 30 fails this test and
			// passes the next. The goal then reads 50, the slider sits at 0.6 and the text is "30
			// / 50", with star one full.
			if (GameManager.instance.achievementData[(int)thisAchieve.achievementID] < thisAchieve.oneStarGoal)
			{
				achievementGoal.text = string.Format(LocalStrings.GetAchievementGoalStringForCurrentLanguage(thisAchieve.achievementID), thisAchieve.oneStarGoal);
				// Both sides are cast to float so that 3 of 10 gives 0.3 and not integer 0.
				progressSlider.normalizedValue = (float)GameManager.instance.achievementData[(int)thisAchieve.achievementID] / (float)thisAchieve.oneStarGoal;
				achievementProgress.text = GameManager.instance.achievementData[(int)thisAchieve.achievementID].ToString() + " / " + thisAchieve.oneStarGoal.ToString();
				starOne.sprite = emptyStar;
				if (starTwo.IsActive()) starTwo.sprite = emptyStar;
				if (starThree.IsActive()) starThree.sprite = emptyStar;

			}
			else if (thisAchieve.totalStars > 1 && (GameManager.instance.achievementData[(int)thisAchieve.achievementID] < thisAchieve.twoStarGoal))
			{
				achievementGoal.text = string.Format(LocalStrings.GetAchievementGoalStringForCurrentLanguage(thisAchieve.achievementID), thisAchieve.twoStarGoal);
				progressSlider.normalizedValue = (float)GameManager.instance.achievementData[(int)thisAchieve.achievementID] / (float)thisAchieve.twoStarGoal;
				achievementProgress.text = GameManager.instance.achievementData[(int)thisAchieve.achievementID].ToString() + " / " + thisAchieve.twoStarGoal.ToString();
				starOne.sprite = fullStar;
				starTwo.sprite = emptyStar;
				if (starThree.IsActive()) starThree.sprite = emptyStar;

			}
			else if (thisAchieve.totalStars > 2 && (GameManager.instance.achievementData[(int)thisAchieve.achievementID] < thisAchieve.threeStarGoal))
			{
				achievementGoal.text = string.Format(LocalStrings.GetAchievementGoalStringForCurrentLanguage(thisAchieve.achievementID), thisAchieve.threeStarGoal);
				progressSlider.normalizedValue = (float)GameManager.instance.achievementData[(int)thisAchieve.achievementID] / (float)thisAchieve.threeStarGoal;
				achievementProgress.text = GameManager.instance.achievementData[(int)thisAchieve.achievementID].ToString() + " / " + thisAchieve.threeStarGoal.ToString();
				starOne.sprite = fullStar;
				starTwo.sprite = fullStar;
				starThree.sprite = emptyStar;
			}
			else
			{
				//displaying achievement goal that has been reached
				if (thisAchieve.totalStars == 1)
				{
					achievementGoal.text = string.Format(LocalStrings.GetAchievementGoalStringForCurrentLanguage(thisAchieve.achievementID), thisAchieve.oneStarGoal);
					starOne.sprite = fullStar;
				}
				else if (thisAchieve.totalStars == 2)
				{
					achievementGoal.text = string.Format(LocalStrings.GetAchievementGoalStringForCurrentLanguage(thisAchieve.achievementID), thisAchieve.twoStarGoal);
					starOne.sprite = fullStar;
					starTwo.sprite = fullStar;
				}
				else
				{
					// Any totalStars other than 1 or 2 lands here and shows the three-star goal.
					achievementGoal.text = string.Format(LocalStrings.GetAchievementGoalStringForCurrentLanguage(thisAchieve.achievementID), thisAchieve.threeStarGoal);
					starOne.sprite = fullStar;
					starTwo.sprite = fullStar;
					starThree.sprite = fullStar;
				}
				achievementProgress.text = LocalStrings.GetPopupTitleStringForCurrentLanguage(LocalStrings.PopupTitleStrings.achievement_complete);
				// The slider is hidden because there is no further goal to fill toward.
				progressSlider.gameObject.SetActive(false);
			}
		}
	}

}
