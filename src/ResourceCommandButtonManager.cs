using UnityEngine;

/// <summary>
/// Holder of a resource's command buttons: CommandMenu parents them under this object, and the
/// resource shows or hides them all together when it is touched.
/// </summary>
public class ResourceCommandButtonManager : MonoBehaviour {

	public bool isShowing = false;

	/// <summary>
	/// Buttons added before the first frame (a carcass, a baby) start hidden, so they show only once
	/// the resource is touched.
	/// </summary>
	void Start () {
		if (!isShowing) {
			GoInactive();
		}
	}

	public void GoActive() {
		isShowing = true;
		for (int i = 0; i < transform.childCount; i++) {
			CommandButton thisButton = transform.GetChild(i).gameObject.GetComponent<CommandButton>();
			if (thisButton) {
				thisButton.PropGoActive();
			}
		}
	}

	public void GoInactive() {
		isShowing = false;
		for (int i = 0; i < transform.childCount; i++) {
			CommandButton thisButton = transform.GetChild(i).gameObject.GetComponent<CommandButton>();
			if (thisButton) {
				thisButton.PropGoInactive();
			}
		}
	}

	/// <summary>
	/// Called right after a prop is built and its buttons are made, so the player sees at once
	/// what the new prop offers.
	/// </summary>
	public void SpawnGoActive() {
		GoActive();
	}
}
