using UnityEngine;
using UnityEngine.UI;

public class GameScoreTracker : MonoBehaviour {

	public Text scoreText;
	private float updateTimer;
	/// <summary>
	/// At 0.25 s the text refreshes about four times per second rather than every frame.
	/// </summary>
	private float updateRate = 0.25f; // only update score text a few times per second
	// Use this for initialization
	void Start () {
		if (scoreText){
			scoreText.text = GameManager.instance.GetGameScore().ToString();
		}
	}
	
	// Update is called once per frame
	void Update () {
		updateTimer += Time.deltaTime;
		if (updateTimer > updateRate){
			// update score
			if (scoreText){
				scoreText.text = GameManager.instance.GetGameScore().ToString();
			}
			updateTimer = 0.0f;
		}
	}
}
