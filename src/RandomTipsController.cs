/*
 * Shows a random localized tip at start and replaces it roughly every 15 seconds of frame time,
 * resetting the counter after each swap.
 */
using UnityEngine;
using UnityEngine.UI;

public class RandomTipsController : MonoBehaviour {
	
	public Text tipText;
	
	private float updateCounter;
	private float updateRate = 15f;
	
	// Use this for initialization
	void Start () {
		if( tipText ){
			tipText.text = LocalStrings.GetRandomTipsStringForCurrentLanguage();
		}
	}
	
	// Update is called once per frame
	void Update () {
		updateCounter += Time.deltaTime;
		if( updateCounter > updateRate ){
			if( tipText ){
				tipText.text = LocalStrings.GetRandomTipsStringForCurrentLanguage();
			}
			updateCounter = 0;
		}
		
	}
}
