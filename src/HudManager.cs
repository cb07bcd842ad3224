using UnityEngine;

/// <summary>
/// The HUD: stock gauges, cave-bonus icon, loading text and the HUD menu. Its buttons call
/// GameManager (pause, god mode, debug spawn) and InputManager (inventory, tribe) directly.
/// </summary>
public class HudManager : MonoBehaviour {

	// one gauge per GameStat
	public QuantityTracker perishableFoodTracker;
	public QuantityTracker preservedFoodTracker;
	public QuantityTracker rawFoodTracker;
	public QuantityTracker fuelTracker;
	public QuantityTracker storageTracker;

	public GameObject caveBonusIcon;
	public GameObject loadingText;
	// drop-down menu of the HUD (god mode, debug spawn); closed by a background tap
	public GameObject hudMenu;

	private float updateTimer;
	/// <summary>
	/// The gauges follow the stocks a few times per second rather than every frame.
	/// </summary>
	private float updateRate = 0.25f;

	void Start () {
		loadingText.SetActive(false);
		ResetHud();
		UpdateTrackers();
	}

	void Update () {
		updateTimer += Time.deltaTime;
		if (updateTimer > updateRate) {
			UpdateTrackers();
			updateTimer = 0.0f;
		}
	}

	private void UpdateTrackers() {
		UpdateTracker(perishableFoodTracker, GameStat.perishableFood);
		UpdateTracker(preservedFoodTracker, GameStat.preservedFood);
		UpdateTracker(rawFoodTracker, GameStat.rawFood);
		UpdateTracker(fuelTracker, GameStat.fuel);
		UpdateTracker(storageTracker, GameStat.storage);
	}

	private void UpdateTracker(QuantityTracker thisTracker, GameStat thisStat) {
		thisTracker.SetPercentage(GameManager.instance.GetTrackableStatPercentage(thisStat));
	}

	public void ShowCaveBonus(bool hasCaveBonus) {
		caveBonusIcon.SetActive(hasCaveBonus);
	}

	/// <summary>
	/// Closes the HUD's open menu; a tap on the background calls it.
	/// </summary>
	public void ResetHud() {
		hudMenu.SetActive(false);
	}

	// the HUD's menu button
	public void ToggleHudMenu() {
		hudMenu.SetActive(!hudMenu.activeSelf);
	}

	public void ShowLoadingText() {
		loadingText.SetActive(true);
	}
}
