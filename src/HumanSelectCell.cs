using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One row of the human-select, hunting-search and training lists: the human it stands for, its
/// name and the toggle that picks it. The panels read the choice through the toggle.
/// </summary>
public class HumanSelectCell : MonoBehaviour {

	public HumanController myHuman;
	public Text humanName;
	public Toggle humanToggle;

	void Start() {
		Transform p = transform.parent;
		if (p) {
			gameObject.transform.localScale = p.localScale; // fixes broken scaling on startup
		}
	}

	/// <summary>
	/// Busy humans keep their row but cannot be picked: the toggle is turned off first, so a
	/// disabled row never counts as selected.
	/// </summary>
	public void DisableToggle() {
		if (humanToggle) {
			humanToggle.isOn = false;
			humanToggle.interactable = false;
		}
	}
}
