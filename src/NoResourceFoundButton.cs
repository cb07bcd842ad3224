/*
 * UI button that forwards clicks to the game manager. It can play an assigned clip at the main
 * camera, and it swaps its image sprite to a skill's button sprite or a given sprite.
 */
using UnityEngine;
using UnityEngine.UI;

public class NoResourceFoundButton : MonoBehaviour {

	public AudioClip noResourceAudio;
	public Image missingResource;
	
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	public void ClickButton () {
		GameManager.instance.ClickNoResourceFound();
	}
	
	public void PlayNoSkillAudio () {
		// Playback is skipped when no clip is assigned, and the volume comes from the game
		// manager.
		if( noResourceAudio ) AudioSource.PlayClipAtPoint( noResourceAudio, Camera.main.transform.position, GameManager.instance.AudioVolume  );
	}
	
	public void SetMissingResourceBySkill ( SkillData thisSkill ) {
		missingResource.sprite = thisSkill.ButtonSprite;
	}

	public void SetMissingTool ( Sprite thisSprite ) {
		missingResource.sprite = thisSprite;
	}
}
