/*
 * Defines the states, actions and transitions a tutorial step can have, and the serializable step
 * data that the tutorial manager reads and changes while running it.
 */
using UnityEngine;

public enum TutorialStepState
{
	pending,
	updating,
	complete
};

public enum TutorialAction
{
	info,
	selectUI,
	hideSkills,
	showSkill,
	doSkill,
	disableUIObject,
	waitForNotify,
	moveToCamp
};
public enum TutorialTransition
{
	end,
	immediate,
	timed
};

[System.Serializable]
public class TutorialStep
{
	public TutorialStepState stepState;
	public bool hasPopup;
	public LocalStrings.PopupTitleStrings title;
	public LocalStrings.PopupMainBodyStrings main;
	public LocalStrings.PopupFooterStrings footer;
	public TutorialAction action;	
	public TutorialTransition transition;
	/// <summary>
	/// Both waits are converted through DataHelper.GetScaledTime with their matching
	/// ProductionTimeScale before use.
	/// </summary>
	public float transitionTime = 5.0f;
	public SkillData skill;
	public bool enableSkill;
	public ProductionTimeScale transitionTimeScale;
	public float startDelay = 5.0f;
	public ProductionTimeScale startDelayScale;

	public bool useArrowOne;
	public Vector3 arrowOneLocation;
	public bool useArrowTwo;
	public Vector3 arrowTwoLocation;
	public bool useRingOne;
	public Vector3 ringOneLocation;

	/// <summary>
	/// Set in the inspector or filled at runtime from UICanvasObjectTracker or the skill's command
	/// button.
	/// </summary>
	public GameObject UIObjectTracker;
	public UICanvasObjectID UICanvasObjectTracker;

	public TutorialCommandCheck commandExpected;

	public TutorialEventNotify eventNotify; // waitForNotify
}
