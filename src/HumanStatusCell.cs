/*
 * Holds the text fields and condition objects for one human's status row, and copies its parent's
 * scale on Start.
 */
using UnityEngine;
using UnityEngine.UI;

public class HumanStatusCell : MonoBehaviour {

    public Text humanName;
	public Text health;
	public Text age;
	public Text sex;

    public GameObject Freezing, Diseased, Starving;

    void Start() {
        Transform p = transform.parent;
        if (p) {
            gameObject.transform.localScale = p.localScale; // fixes broken scaling on startup
        }
    }

    void Update () {
	
	}
}
