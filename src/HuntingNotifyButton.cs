using UnityEngine;

public class HuntingNotifyButton : MonoBehaviour {

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}

    /// <summary>
    /// Notifies the tutorial after the click is handled, passing this button.
    /// </summary>
    public void ClickButton() {
        GameManager.instance.ClickHunterNotify ();
        GameManager.instance.NotifyTutorialManager (gameObject);
    }
}
