/*
 * Component with no fields or logic; its Start and Update are empty.
 */
using UnityEngine;

public class TargetMarkerTag : MonoBehaviour {
	
	void Start(){
	}
	
	void Update(){
	}
}
