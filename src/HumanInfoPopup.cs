using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Popup over one human (the "UI/HumanInfoCanvas" prefab, one per human): its name, age and
/// health. It follows the human's info location and hides itself a few seconds after it shows;
/// touching the human shows or hides it.
/// </summary>
public class HumanInfoPopup : MonoBehaviour {

	public Text humanName;
	public Text humanAge;
	public Slider healthSlider;

	private HumanController myHuman;
	private GameObject myInfoLocation;

	private float showTimer;
	/// <summary>
	/// Seconds the popup stays up once shown.
	/// </summary>
	private float showTime = 3.0f;

	void Update () {
		if (myInfoLocation) {
			transform.position = myInfoLocation.transform.position;
		}
		showTimer -= Time.deltaTime;
		if (showTimer <= 0.0f) {
			gameObject.SetActive(false);
		}
	}

	// ShowCanvas fills in the texts
	public void SetPopupHumanInfo(HumanController human, GameObject infoLocation) {
		myHuman = human;
		myInfoLocation = infoLocation;
	}

	/// <summary>
	/// Showing refreshes the name, age and health, since age and health change over time.
	/// </summary>
	public void ShowCanvas(bool show) {
		gameObject.SetActive(show);
		if (show) {
			showTimer = showTime;
			UpdateInfo();
		}
	}

	public void SetHealthPercentage(float percentage) {
		healthSlider.normalizedValue = percentage;
	}

	private void UpdateInfo() {
		if (myHuman && myHuman.myHumanInfo) {
			HumanInfo info = myHuman.myHumanInfo;
			humanName.text = info.Name;
			humanAge.text = "Age: " + info.age.ToString();
			SetHealthPercentage(info.GetHealthPercentage());
		}
	}
}
