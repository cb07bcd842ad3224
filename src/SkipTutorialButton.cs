/*
 * Skip button that follows the main camera horizontally. Its first touch shows loading text, and
 * about a second later it stores the level and a zero travelling flag in PlayerPrefs and loads
 * firstLevel.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.EventSystems;

public class SkipTutorialButton : FPObject {

	private bool selected;
	private HudManager myHudManager;
	private Camera myCamera;
	public string firstLevel = "tundra_c2";

	// Use this for initialization
	void Start () {
		myHudManager = FindObjectOfType< HudManager > ();
		myCamera = Camera.main;
	}
	
	// Update is called once per frame
	void Update () {
		Vector3 thisPos = transform.position;
		thisPos.x = myCamera.transform.position.x;
		transform.position = thisPos;
	}

	public override void OnTouch (PointerEventData eventData)
	{
		// The selected flag latches so repeated touches cannot start more loads; if no HudManager
		// was found, nothing loads, yet the button stays latched.
		if( !selected ){
			selected = true;
			if( myHudManager ){
				myHudManager.ShowLoadingText();
				StartCoroutine( DelayedLevelLoad() );
			}
		}
	}
	
	private IEnumerator DelayedLevelLoad () {
		float timer = 1f;
		// The loop yields each frame until about one second of frame time has passed.
		while( timer >= 0 ){
			yield return 0;
			timer -= Time.deltaTime;
		}
		PlayerPrefs.SetString( "LastLoadedLevel", firstLevel );
		PlayerPrefs.SetInt( "Travelling", 0 );
		PlayerPrefs.Save();
		Application.LoadLevel( firstLevel );
	}
}
