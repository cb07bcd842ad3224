/*
 * Consumes touches on the fog grid, only printing a debug message and doing nothing else.
 */
using UnityEngine;

public class MapFogGrid : FPObject {
	
	public MapFogGrid(){
	}
	
	private void Start(){
	}
	
	private void Update(){
	}
	
	public override void OnTouch( UnityEngine.EventSystems.PointerEventData eventData ) {
		print( "Eat input" );
	}
}
