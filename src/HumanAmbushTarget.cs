using UnityEngine;

/// <summary>
/// Placement cursor of one hunter during ambush setup: where it stands is where that hunter will
/// wait. The player drags it (press on it, move, release); it only moves to walkable points.
/// </summary>
public class HumanAmbushTarget : MonoBehaviour {

	private HumanController myHuman;
	private NavBounds myNavBounds;
	// one cursor is dragged at a time, so cursors stacked on one spot can be pulled apart
	private static HumanAmbushTarget draggedTarget;

	void Awake() {
		myNavBounds = FindObjectOfType(typeof(NavBounds)) as NavBounds;
	}

	void Update () {
		Vector3 pointerPos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
		if (Input.GetMouseButtonDown(0) && draggedTarget == null) {
			Collider2D myCollider = gameObject.collider2D;
			if (myCollider && myCollider.OverlapPoint(pointerPos)) {
				draggedTarget = this;
			}
		}
		if (draggedTarget == this) {
			// like the work-site cursor: clamped to the nav extents, kept at the last walkable point
			if (myNavBounds) {
				pointerPos = myNavBounds.CheckNavExtents(pointerPos);
			}
			pointerPos.z = transform.position.z;
			if (NavMesh2D.IsPointInNavMesh(pointerPos)) {
				transform.position = pointerPos;
			}
			if (Input.GetMouseButtonUp(0)) {
				draggedTarget = null;
				// the tutorial waits for a cursor to be placed
				if (GameManager.instance.GameIsDoingTutorial()) {
					GameManager.instance.NotifyTutorialManager(gameObject);
				}
			}
		}
	}

	public void SetHuman(HumanController human) {
		myHuman = human;
	}

	/// <summary>
	/// Gives the hunter the spot where this cursor stands; the ambush panel calls it on go.
	/// </summary>
	public void SetAmbushLocation() {
		if (myHuman) {
			myHuman.SetAmbushLocation(transform.position);
		}
	}
}
