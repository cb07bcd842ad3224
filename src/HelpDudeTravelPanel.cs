using UnityEngine;
using UnityEngine.UI;

public class HelpDudeTravelPanel : MonoBehaviour {
    
    public Text mainBodyText;

    
    // Start is called before the first frame update
    private void Start () {
	
    }

    // Update is called once per frame
    private void Update () {
	
    }

    public void SetMainBodyText ( string thisString ) {
	// Unity's bool check is false for unassigned or destroyed Text, so the message is then
	// silently dropped.
	if ( mainBodyText ) {
	    mainBodyText.text = thisString;
	}
    }

    public void SelectGo () {
	GameManager.instance.HelpDudeTravelPanelGo();
    }

    public void SelectCancel () {
	GameManager.instance.HelpDudeTravelPanelCancel();
    }

    public void OpenPanel () {
	gameObject.SetActive( true );
    }

    /// <summary>
    /// Deactivating also stops this component's Update until OpenPanel runs.
    /// </summary>
    public void ClosePanel () {
	gameObject.SetActive( false );
    }

}
