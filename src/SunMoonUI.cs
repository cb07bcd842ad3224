/*
 * Shows sun and full-moon icons by game hour and rotates the dayNight object 15 degrees per hour.
 * It checks the hour about once a second and redraws only when the hour changes. The smaller moon
 * phases are hidden at Start.
 */
using UnityEngine;

public class SunMoonUI : MonoBehaviour {

	public GameObject sun;
	public GameObject quarterMoon;
	public GameObject halfMoon;
	public GameObject threeQuarterMoon;
	public GameObject fullMoon;
	public GameObject dayNight;
	public int sunrise = 6;
	public int sunset = 19;
	public int moonrise = 17;
	public int moonset = 7;
	
	private int currentHour = -1;
	/// <summary>
	/// Because it starts equal to updateRate, the first frame's added delta passes the check at
	/// once.
	/// </summary>
	private float updateTime = 1;
	private float updateRate = 1;

	// Use this for initialization
	void Start () {
		currentHour = GameManager.instance.GetCurrentGameHour();
		if( currentHour < sunrise || currentHour > sunset ){
			sun.SetActive( false );
		}
		// The moon window wraps past midnight. With 17 and 7, hour 12 hides the moon, while hours
		// 22 and 3 leave it shown.
		if( currentHour < moonrise && currentHour > moonset ){
			fullMoon.SetActive( false );
		}
		quarterMoon.SetActive( false );
		halfMoon.SetActive( false );
		threeQuarterMoon.SetActive( false );
		UpdateBody();
	}
	
	// Update is called once per frame
	void Update () {
		updateTime += Time.deltaTime;
		if( updateTime > updateRate ){
			int thisHour = GameManager.instance.GetCurrentGameHour();
			if( currentHour != thisHour ){ //if the hour changed, update stuff
				currentHour = thisHour;
				if( currentHour < sunrise || currentHour > sunset ){
					sun.SetActive( false );
				} else {
					sun.SetActive( true );
				}
				if( currentHour >= moonrise || currentHour <= moonset ){
					fullMoon.SetActive( true );
				} else {
					fullMoon.SetActive( false );
				}
				UpdateBody();
			}
			updateTime = 0;
		}
	}
	
	private void UpdateBody(){
		// The rotation is clockwise at 15 degrees per hour, so hour 6 gives -90 and hour 12 gives
		// -180.
		float rotation = currentHour * -15;
		dayNight.transform.rotation = Quaternion.Euler( new Vector3(0, 0, rotation) );
	}
}
