/*
 * Queues popup texts and shows them one at a time on this panel. Each of the three Set methods
 * builds a PanelText from localized IDs or raw strings, appends it to the queue, then calls
 * DoPanel. DoPanel displays the first queued entry only if the panel is inactive, so an entry
 * added while a popup is showing waits its turn. ClosePanel then shows and removes the next entry,
 * or hides the panel once the queue is empty.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;


public class HelpDudeInfoPopupPanel : MonoBehaviour {

	public Text TitleText;
	public Text MainBodyText;
	public Text FooterText;
	
	
	/// <summary>
	/// Entries waiting to be shown; the entry on screen has already been removed from it.
	/// </summary>
	private ArrayList textQueue = new ArrayList();

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	public void SetText(LocalStrings.PopupTitleStrings titleID, LocalStrings.PopupMainBodyStrings mainID, LocalStrings.PopupFooterStrings footerID)
	{
		PanelText thisPanel = new PanelText();
		thisPanel.title = LocalStrings.GetPopupTitleStringForCurrentLanguage(titleID);
		thisPanel.body = LocalStrings.GetPopupMainBodyStringForCurrentLanguage(mainID);
		thisPanel.footer = LocalStrings.GetPopupFooterStringForCurrentLanguage(footerID);
		textQueue.Add (thisPanel);
		DoPanel();
	}

	public void SetTextByMainBodyString(LocalStrings.PopupTitleStrings titleID, string mainString, LocalStrings.PopupFooterStrings footerID)
	{
		PanelText thisPanel = new PanelText();
		thisPanel.title = LocalStrings.GetPopupTitleStringForCurrentLanguage(titleID);
		thisPanel.body = mainString;
		thisPanel.footer = LocalStrings.GetPopupFooterStringForCurrentLanguage(footerID);
		textQueue.Add (thisPanel);
		DoPanel();
	}

	public void SetTextByStrings(string titleString, string mainString, string footerString){
		PanelText thisPanel = new PanelText();
		thisPanel.title = titleString;
		thisPanel.body = mainString;
		thisPanel.footer = footerString;
		textQueue.Add (thisPanel);
		DoPanel();
	}

	/// <summary>
	/// Needs at least one entry; it is only reached after an add or when ClosePanel finds Count
	/// above zero.
	/// </summary>
	private void UpdatePanelText(){
		// first in
		PanelText thisPanel = (PanelText)textQueue[0];
		TitleText.text = thisPanel.title;
		MainBodyText.text = thisPanel.body;
		FooterText.text = thisPanel.footer;
		// get rid of the panel we just did
		textQueue.RemoveAt(0);
	}

	private void DoPanel (){
		// Example: SetText(A) while hidden shows A and empties the queue; SetText(B) while A is up
		// only queues B; ClosePanel shows B; the next ClosePanel hides the panel.
		if (!gameObject.activeSelf) {
			gameObject.SetActive (true);
			UpdatePanelText();
		}
	}

	public void ClosePanel(){
		// if its the last one, turn off the panel
		if (textQueue.Count == 0){
			gameObject.SetActive(false);
		}else{
			// update to next one
			UpdatePanelText();
		}
	}
}
