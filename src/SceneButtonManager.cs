/*
 * Keeps every registered SceneButton and enforces a single selection. ButtonSelected selects the
 * given button and deselects all others. GetSelectedButtonCameraNode returns the first selected
 * button's node, or null if none is selected.
 */
using UnityEngine;
using System.Collections;

public class SceneButtonManager : MonoBehaviour {
	
	public ArrayList mySceneButtons = new System.Collections.ArrayList();
	
	private SceneButton currentButton;
	
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	public void AddSceneButton( SceneButton thisButton ){
		mySceneButtons.Add( thisButton );
	}
	
	public void ButtonSelected( SceneButton thisButton ){
		if( currentButton != thisButton ){
			for( int pos = 0; pos < mySceneButtons.Count; pos++ ){
				// Entries are cast back from the untyped list, so only SceneButtons should be
				// added.
				SceneButton thisSceneButton = mySceneButtons[pos] as SceneButton;
				if( thisSceneButton != thisButton ){
					thisSceneButton.DeselectButton();
				} else {
					thisSceneButton.SelectButton();
				}
			}
		}
	}
	
	public CameraNode GetSelectedButtonCameraNode(){
		foreach( SceneButton thisButton in mySceneButtons ){
			if( thisButton.IsButtonSelected() ){
				return thisButton.myCameraNode;
			}
		}
		return null;
	}
}
