/*
 * Radial menu button that is enabled or dimmed through SetButtonStatus. Touching an enabled Basic
 * button sends its command string up the hierarchy as ButtonActivate. Other skill classes instead
 * mark a skills window, placed at the screen centre, as shown and flag the input manager as busy
 * with GUI input.
 */
using UnityEngine;
using System.Collections;

public class RadialButton : MonoBehaviour {
	
	public string ButtonCommand;
	public SkillType ButtonSkillClass = SkillType.Basic;

	public ArrayList ButtonSkillList;
	
	private SpriteRenderer mySprite;
	private bool isEnabled;
	private bool showSkills;
	
	private Rect skillsWindowRect = new Rect( 0, 0, 120, 200);

	private InputManager myInputManager;
	
	void Awake(){
		ButtonSkillList = new System.Collections.ArrayList();
	}
	
	void Start(){
		myInputManager = ( InputManager ) FindObjectOfType( typeof( InputManager ) );
	}
	
	void Update(){
	}
	
	public void OnTouch(){
		// Touches on disabled buttons are ignored entirely.
		if( isEnabled ){
			if( ButtonSkillClass == SkillType.Basic ){
				gameObject.SendMessageUpwards( "ButtonActivate", ButtonCommand );
			} else {
				if( !showSkills ){
					skillsWindowRect.x = Screen.width * 0.5f;
					skillsWindowRect.y = Screen.height * 0.5f;
					showSkills = true;
					myInputManager.doingInputGUI = true;
				}
			}
		}
	}
	
	public void SetButtonStatus( bool enable ){
		isEnabled = enable; 
		// The renderer is looked up on each call, and objects without one only store the enabled
		// flag.
		mySprite = gameObject.GetComponent<SpriteRenderer>();
		if( mySprite ){
			Color thisColor = mySprite.color;
			if( isEnabled ){
				thisColor.a = 1;
			} else {
				// Disabled buttons are drawn at 30% opacity with their colour otherwise unchanged.
				thisColor.a = 0.3f;
			}
			mySprite.color = thisColor;
		}
		
	}
}
