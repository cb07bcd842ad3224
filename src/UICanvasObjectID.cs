/// <summary>
/// IDs for UI objects such as the ambush panel, its go button and cursors.
/// </summary>
public enum UICanvasObjectID { none, HuntingNotifyButton, HuntingChoicePanel, HumanAmbushTarget, AnimalTargetMarker, HumanAmbushSelectPanel, SkillsTab, AmbushPanelGoButton }
