using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// A destination on the world map. Touching it asks GameManager for the travel dialog; when the
/// player chooses to go, GotoLevel saves the game and loads the destination level.
/// </summary>
public class WorldMapButton : FPObject {

	public string levelName;
	public int travelDays;

	public override void OnTouch(PointerEventData eventData)
	{
		GameManager.instance.DoWorldMapTravelDialog(this, travelDays);
	}

	public void GotoLevel(int travelDays)
	{
		GameManager.instance.SaveGame();

		// The new level reads "Travelling" when it loads the tribe and charges the trip once.
		PlayerPrefs.SetString("LastLoadedLevel", levelName);
		PlayerPrefs.SetInt("Travelling", travelDays);
		PlayerPrefs.Save();
		Application.LoadLevel(levelName);
	}
}
