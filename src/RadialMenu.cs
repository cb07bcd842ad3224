/*
 * Keeps the menu upright while its parent rotates, relays button commands upward as DoCommand, and
 * enables each button according to a human's skills.
 */
using UnityEngine;

public class RadialMenu : MonoBehaviour {

	public GameObject[] Buttons;
	public TextMesh myNameTextMesh;
	
	private Quaternion savedRotation;

	void Start () {
		// Captured once so Update can restore it every frame.
		savedRotation = transform.rotation;
	}
	
	void Update () {
		transform.rotation = savedRotation;		//Kill the spin as my parent rotates
	}
	
	public void ButtonActivate ( string ButtonCommand ){
		print( "A button called me with: " + ButtonCommand );
		gameObject.SendMessageUpwards( "DoCommand", ButtonCommand );
	}
	
	/// <summary>
	/// Basic buttons are always enabled. Others are enabled only if the human has that skill type,
	/// and the human is then handed the button. Entries without a RadialButton are skipped.
	/// </summary>
	public void SetButtonStatus ( HumanInfo thisHumanInfo ){
		
		for( int pos = 0; pos < Buttons.Length; pos++ ){
		   	RadialButton thisButton = Buttons[pos].GetComponent<RadialButton>();
		   	if( thisButton ){
		   		if( thisButton.ButtonSkillClass == SkillType.Basic ){
		   			thisButton.SetButtonStatus( true );
		   		} else if( thisHumanInfo.HasSkillType( thisButton.ButtonSkillClass ) ){
		   			thisButton.SetButtonStatus( true );
		   			
		   			thisHumanInfo.GetSkillsForButton( thisButton );
		   		} else {
		   			thisButton.SetButtonStatus( false );
		   		}
		   	}
		}
		
	}
}
