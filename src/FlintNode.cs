/*
 * Shows the first-flint event popup once when any living human enters the trigger, unless the
 * saved first_flint_trigger value is nonzero; a missing key reads as 0.
 */
using UnityEngine;

public class FlintNode : MonoBehaviour {

	private bool flintDiscovered;
	public BoxCollider2D myCollider;
	
	// Use this for initialization
	void Start () {
		if (PlayerPrefs.GetInt("first_flint_trigger") == 0)
		{
			flintDiscovered = false;
		}
		else
		{
			flintDiscovered = true;
		}
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	void OnTriggerEnter2D(Collider2D other)
	{
		if (!flintDiscovered)
		{
			HumanController thishuman = other.gameObject.GetComponentInChildren<HumanController>();
			if (thishuman != null)
			{
				if (thishuman.myHumanInfo.health > 0)
				{
					GameManager.instance.DoGameEventPopup(GameEventNotify.first_flint);
					flintDiscovered = true;
				}
			}
		}
	}
}
