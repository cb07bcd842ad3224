/// <summary>
/// One queued popup of HelpDudeInfoPopupPanel: its title, body and footer text.
/// </summary>
public class PanelText
{
	public string title;
	public string body;
	public string footer;
}
