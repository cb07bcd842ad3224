using UnityEngine;

/// <summary>
/// Trigger for HumanAnimTestController: a human walking into it stops and plays AnimName.
/// </summary>
public class AnimCollider : MonoBehaviour {

	public string AnimName;
}
