using UnityEngine;

/// <summary>
/// Prompt shown when no human has the needed skill.
/// </summary>
public class NoSkilledHumanButton : MonoBehaviour {

	public AudioClip noSkillAudio;
	
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	public void ClickButton () {
		GameManager.instance.ClickNoSkilledHuman();
	}
	
	public void PlayNoSkillAudio () {
		// Skipped when no clip is assigned; plays at the main camera position.
		if( noSkillAudio ) AudioSource.PlayClipAtPoint( noSkillAudio, Camera.main.transform.position, GameManager.instance.AudioVolume  );
	}
}
