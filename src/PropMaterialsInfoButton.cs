using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// Touch currently only logs; the command button reference is held for later use.
/// </summary>
public class PropMaterialsInfoButton : FPObject {

	public CommandButton myCommandButton;
	
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	public override void OnTouch( PointerEventData eventData ) {
		print( "prop materials" );
	}
}
