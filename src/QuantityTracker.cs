/*
 * Drives a sibling PropAnimator's frame from a fill fraction.
 */
using UnityEngine;

public class QuantityTracker : MonoBehaviour {

	private PropAnimator myAnimator;
	
	void Awake(){
		myAnimator = GetComponent<PropAnimator>();
	}
	
	void Start(){
	}
	
	void Update(){
	}
	
	/// <summary>
	/// There are six frames: 0 or less gives 0, each quarter step adds one, and 1.0 or more gives
	/// 5; for example 0.6 gives frame 3.
	/// </summary>
	public void SetPercentage( float percentage )
	{
		if( percentage <= 0 )
		{
			myAnimator.SetAnimFrame(0);
		}
		else if( percentage < 0.25f )
		{
			myAnimator.SetAnimFrame(1);
		}
		else if( percentage < 0.5f )
		{
			myAnimator.SetAnimFrame(2);
		}
		else if( percentage < 0.75f )
		{
			myAnimator.SetAnimFrame(3);
		}
		else if( percentage < 1.0f )
		{
			myAnimator.SetAnimFrame(4);
		}
		else
		{
			myAnimator.SetAnimFrame(5);
		}
		
	}
}
