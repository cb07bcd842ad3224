using UnityEngine;
using UnityEngine.UI;


public class CurrentGameTime : MonoBehaviour {
	
	public Text timeText;
	/// <summary>
	/// The version line shows this fixed string.
	/// </summary>
	private static string gameVersion = "1.0.0";
	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {//Renders per game frame
		
		// Builds the whole string every frame.
		timeText.text = "Year: "+GameManager.instance.GetCurrentGameYear().ToString()+"\n"+
			"Week: " + GameManager.instance.GetCurrentGameWeek().ToString()+"\n"+
			"Day: " + GameManager.instance.GetCurrentGameDay().ToString()+"\n"+
			"Hour: " + GameManager.instance.GetCurrentGameHour().ToString()+"\n"+
			"Level: " + Application.loadedLevelName + "\n"+
			"Season: " + GameManager.instance.GetCurrentSeason().ToString() + "\n" +
			"Version: " + gameVersion;
	}
	
}
