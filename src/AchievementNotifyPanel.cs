/*
 * Shows a timed popup for an achievement tier just reached. It fills the title, goal and reward
 * text for the tier chosen by numStars, shows that many stars, plays the award sound at the game's
 * volume, and hides itself after about six seconds. A call while the panel is still showing is
 * ignored, so another achievement reached in that time gets no popup.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;

public class AchievementNotifyPanel : MonoBehaviour
{
	public Image starOne;
	public Image starTwo;
	public Image starThree;
	public Text titleText;
	public Text achieveTitle;
	public Text achieveGoal;
	public Text achieveReward;

	public AudioClip awardSound;

	void Start()
	{
	}

	// Update is called once per frame
	void Update()
	{
	}
	public void OpenAchievementNotifyPanel(Achievement thisAchieve, int numStars)
	{
		if (!gameObject.activeSelf)
		{
			// The panel is activated before StartCoroutine below, because Unity cannot start a
			// coroutine on an inactive object.
			gameObject.SetActive(true);
			achieveTitle.text = LocalStrings.GetAchievementTitleStringForCurrentLanguage(thisAchieve.achievementID);
			// Only 3 and 2 pick those tiers. Any other numStars, such as 0 or 4, shows the
			// one-star reward, goal and single star.
			if (numStars == 3)
			{
				achieveReward.text = thisAchieve.threeStarRewardAmount.ToString() + " " + LocalStrings.GetAchievementRewardStringForCurrentLanguage(thisAchieve.achievementID);
				achieveGoal.text = string.Format(LocalStrings.GetAchievementGoalStringForCurrentLanguage(thisAchieve.achievementID), thisAchieve.threeStarGoal);
				starOne.gameObject.SetActive(true);
				starTwo.gameObject.SetActive(true);
				starThree.gameObject.SetActive(true);
			}
			else if (numStars == 2)
			{
				achieveReward.text = thisAchieve.twoStarRewardAmount.ToString() + " " + LocalStrings.GetAchievementRewardStringForCurrentLanguage(thisAchieve.achievementID);
				achieveGoal.text = string.Format(LocalStrings.GetAchievementGoalStringForCurrentLanguage(thisAchieve.achievementID), thisAchieve.twoStarGoal);
				starOne.gameObject.SetActive(true);
				starTwo.gameObject.SetActive(true);
				starThree.gameObject.SetActive(false);
			}
			else
			{
				achieveReward.text = thisAchieve.oneStarRewardAmount.ToString() + " " + LocalStrings.GetAchievementRewardStringForCurrentLanguage(thisAchieve.achievementID);
				achieveGoal.text = string.Format(LocalStrings.GetAchievementGoalStringForCurrentLanguage(thisAchieve.achievementID), thisAchieve.oneStarGoal);
				starOne.gameObject.SetActive(true);
				starTwo.gameObject.SetActive(false);
				starThree.gameObject.SetActive(false);
			}
			// The clip is optional. With none assigned, the popup is silent.
			if (awardSound)
			{
				AudioSource.PlayClipAtPoint(awardSound, gameObject.transform.position, GameManager.instance.AudioVolume);
			}
			StartCoroutine(CloseAchievementNotifyPanel());
		}
	}
	/// <summary>
	/// Each pass waits one frame and subtracts that frame's time, so the panel closes once a little
	/// over six seconds have gone by, at any frame rate.
	/// </summary>
	IEnumerator CloseAchievementNotifyPanel()
	{
		float timer = 6.0f;
		while (timer >= 0.0f)
		{
			yield return 0;
			timer -= Time.deltaTime;
		}
		// Going inactive clears the busy check in OpenAchievementNotifyPanel, so the next call can
		// open the panel again.
		gameObject.SetActive(false);
	}
}
