using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// Help icon on a command button; it rises above the scrolling help text while that text is open.
/// </summary>
public class CommandButtonHelp : FPObject {

	public CommandButton myCommandButton;
	private bool updating = false;

	private SpriteRenderer mySpriteRenderer;

	void Start()
	{
		mySpriteRenderer = gameObject.GetComponent<SpriteRenderer>();
	}

	void Update()
	{
		// Drops back to sorting order 1 once the help has closed by itself, such as after its
		// countdown.
		if (updating)
		{
			if (!myCommandButton.HelpInfoObject.activeSelf)
			{
				//Done updating, change to lower sorting order
				mySpriteRenderer.sortingOrder = 1;
				updating = false;
			}
		}
	}
	
	public override void OnTouch(PointerEventData eventData)
	{
		if (myCommandButton)
		{
			myCommandButton.OnTapShowHelp();
			
			//drop this onto sortingOrder 5 when help info is open, to make sure scrolling text is visible
			if (mySpriteRenderer)
			{
				// This reads the state after OnTapShowHelp has switched it, so active means the
				// tap just opened the help.
				if (myCommandButton.HelpInfoObject.activeSelf)
				{
					//Open
					mySpriteRenderer.sortingOrder = 5;
					updating = true;
				}
				else
				{
					//Close
					mySpriteRenderer.sortingOrder = 1;
					updating = false;
				}
			}
		}
	}
}
