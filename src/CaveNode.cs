/*
 * Marks a cave that is discovered by the first living tribe member to touch its trigger, which
 * shows a popup and adds one to the caves-found achievement. It registers with GameManager on
 * Start and treats a stored value of 5 under the level's name as already discovered.
 */
using UnityEngine;

public class CaveNode : MonoBehaviour {

	private bool caveDiscovered;
	public BoxCollider2D myCollider;
	
	// Use this for initialization
	void Start () {
		GameManager.instance.RegisterCaveNode(this);
		
		if (PlayerPrefs.HasKey(Application.loadedLevelName))
		{
			if (PlayerPrefs.GetInt(Application.loadedLevelName) == 5)	
			{
				caveDiscovered = true;
			}
		}
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	void OnTriggerEnter2D(Collider2D other)
	{
		if (!caveDiscovered)
		{
			HumanController thishuman = other.gameObject.GetComponentInChildren<HumanController>();
			if (thishuman != null)
			{
				if (thishuman.myHumanInfo.health > 0)
				{
					if (GameManager.instance.IsInTribe(thishuman))
					{
						 GameManager.instance.DoInfoPopup(LocalStrings.PopupTitleStrings.discover, LocalStrings.PopupMainBodyStrings.discover_cave, LocalStrings.PopupFooterStrings.footer_cave);

						caveDiscovered = true;
						GameManager.instance.IncrementAchievement(LocalStrings.AchievementID.ACH_cavesFound,1);
					}
				}
			}
		}
	}
	
	/// <summary>
	/// Tests only the object's position, as a point, against myCollider; returns false when there
	/// is no collider.
	/// </summary>
	public bool ObjectInBounds(GameObject thisObject)
	{
		bool found = false;
		if (myCollider)
		{
			if (myCollider.OverlapPoint(thisObject.transform.position))
			{
				found = true;
			}
		}
		
		return found;
	}
	
	public bool IsDiscovered()
	{
		return caveDiscovered;
	}

}
