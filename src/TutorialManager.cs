/*
 * Runs an ordered list of tutorial steps as a per-frame state machine. While pending, a step waits
 * out its scaled start delay. It is then started and checked every frame until its completion
 * condition holds, and after a scaled transition wait the next step is loaded; past the last step
 * the whole object is deactivated. Other game code reports input through UIObjectSelected,
 * ExpectedCommandNotify and ReceiveTutorialEvent, and asks through TutorialCheckCommand and
 * WaitingForTutorialEvent whether an action matches the current step. Arrow and ring markers are
 * placed around the step's tracked UI object and hidden when a step is cleaned up.
 */
using UnityEngine;

public class TutorialManager : MonoBehaviour {

	public TutorialStep[] steps;
	/// <summary>
	/// Index of the step to run; it is read in Start, so a value set in the inspector begins the
	/// tutorial at that step.
	/// </summary>
	public int currentStepIndex;

	private TutorialStep currentStep;

	/// <summary>
	/// One timer serves both the start delay and the transition wait, and it is zeroed each time
	/// either wait ends.
	/// </summary>
	private float currentTime;
	private float adjustedDelayTime;
	private float adjustedTransitionTime;

	public GameObject ArrowOne;
	public GameObject ArrowTwo;
	public GameObject RingOne;

	private GameObject lastUIObjectSelected;
	private TutorialCommandCheck lastExpectedCommand;
	private TutorialEventNotify lastEventReceived;

	// Use this for initialization
	void Start () 
	{
		// With no steps the manager stays unregistered and GameManager is never told a tutorial is
		// running.
		if(steps.Length > 0)
		{
			currentStep = steps[currentStepIndex];
			adjustedDelayTime = DataHelper.GetScaledTime(currentStep.startDelay, currentStep.startDelayScale);
			GameManager.instance.myTutorialManager = this;
			GameManager.instance.SetDoingTutorial (true);
		}
	}
	
	// Update is called once per frame
	void Update () 
	{
		if(steps.Length > 0)
		{
			// The three state checks run in sequence within one frame, so a step with no delay can
			// start, be updated and even advance in the same Update.
			if(currentStep != null && currentStep.stepState == TutorialStepState.pending)
			{
				if(adjustedDelayTime > 0.0f)
				{
					currentTime += Time.deltaTime;
					if(currentTime > adjustedDelayTime)
					{
						currentTime = 0.0f;
						adjustedDelayTime = 0.0f;
						StartTutorialStep();
					}
				}
				else
				{
					currentTime = 0.0f;
					adjustedDelayTime = 0.0f;
					StartTutorialStep();
				}
			}
			if(currentStep != null && currentStep.stepState == TutorialStepState.updating)
			{
				UpdateCurrentStep ();
			}
			if(currentStep != null && currentStep.stepState == TutorialStepState.complete)
			{
				// A zero transition time, which is what remains when a step's transition is end or
				// its action never computes one, advances on the first frame the step is complete.
				if(adjustedTransitionTime > 0.0f)
				{
					currentTime += Time.deltaTime;
					if(currentTime > adjustedTransitionTime)
					{
						currentTime = 0.0f;
						adjustedTransitionTime = 0.0f;
						currentStepIndex++;
						if(currentStepIndex < steps.Length)
						{
							currentStep = steps[currentStepIndex];
							adjustedDelayTime = DataHelper.GetScaledTime (currentStep.startDelay, currentStep.startDelayScale);
						}
						else
						{
							this.gameObject.SetActive(false);
						}
					}
				}
				else
				{
					currentTime = 0.0f;
					adjustedTransitionTime = 0.0f;
					currentStepIndex++;
					if(currentStepIndex < steps.Length)
					{
						currentStep = steps[currentStepIndex];
						adjustedDelayTime = DataHelper.GetScaledTime (currentStep.startDelay, currentStep.startDelayScale);
					}
					else
					{
						this.gameObject.SetActive(false);
					}
				}
			}
		}
	}

	private void StartTutorialStep()
	{
		if(currentStep != null)
		{
			currentStep.stepState = TutorialStepState.updating;

			// Steps waiting for a notification show their popup later, when the event or UI object
			// they wait for appears.
			if(currentStep.hasPopup && currentStep.action != TutorialAction.waitForNotify)
			{
				GameManager.instance.DoInfoPopup(currentStep.title, currentStep.main, currentStep.footer);
			}
			if ( currentStep.action == TutorialAction.hideSkills )
			{
				GameManager.instance.HideCommandMenuCommands();
			}
			else if ( currentStep.action == TutorialAction.showSkill )
			{
				GameManager.instance.ShowCommandMenuCommandForSkill(currentStep.skill, currentStep.enableSkill);
			}
			else if ( currentStep.action == TutorialAction.doSkill )
			{
				if(currentStep.skill.showInCommandMenu)
				{
					// The command button found here is what the player must select for the doSkill
					// step to complete.
					currentStep.UIObjectTracker = GameManager.instance.FindCommandButtonForSkill(currentStep.skill);
				}
			}
			else if(currentStep.action == TutorialAction.waitForNotify || currentStep.action == TutorialAction.selectUI || currentStep.action == TutorialAction.info)
			{
				CheckUIObjectTracking();
			}
			CheckMarkersActivation();
		}
	}

	private void UpdateCurrentStep()
	{
		if(currentStep.action == TutorialAction.info)
		{
			// check to see info has closed
			if(!GameManager.instance.InfoPopupDisplaying())
			{
				currentStep.stepState = TutorialStepState.complete;
				if(currentStep.hasPopup)
				{
					GameManager.instance.CloseInfoPopup();
				}
				if(currentStep.transition != TutorialTransition.end)
				{
					adjustedTransitionTime = DataHelper.GetScaledTime(currentStep.transitionTime, currentStep.transitionTimeScale);
				}
				CleanupCompletedStep();
			}
		}
		else if(currentStep.action == TutorialAction.hideSkills || currentStep.action == TutorialAction.showSkill)
		{
			currentStep.stepState = TutorialStepState.complete;
			if(currentStep.hasPopup)
			{
				GameManager.instance.CloseInfoPopup();
			}
			if(currentStep.transition != TutorialTransition.end)
			{
				adjustedTransitionTime = DataHelper.GetScaledTime(currentStep.transitionTime, currentStep.transitionTimeScale);
			}
			CleanupCompletedStep();
		}
		else if(currentStep.action == TutorialAction.doSkill)
		{
			// Completes when the last selected UI object is the tracked button; if no button was
			// found and nothing has been selected since cleanup, both are null and the step
			// completes at once.
			if(lastUIObjectSelected == currentStep.UIObjectTracker)
			{
				currentStep.stepState = TutorialStepState.complete;
				if(currentStep.hasPopup)
				{
					GameManager.instance.CloseInfoPopup();
				}
				if(currentStep.transition != TutorialTransition.end)
				{
					adjustedTransitionTime = DataHelper.GetScaledTime(currentStep.transitionTime, currentStep.transitionTimeScale);
				}
				CleanupCompletedStep();
			}
		}
		else if(currentStep.action == TutorialAction.selectUI)
		{
			// A step that expects a command completes when that command is reported; otherwise it
			// completes when its tracked UI object is selected.
			if(currentStep.commandExpected != TutorialCommandCheck.none)
			{
				if(lastExpectedCommand == currentStep.commandExpected)
				{
					currentStep.stepState = TutorialStepState.complete;
					if(currentStep.hasPopup)
					{
						GameManager.instance.CloseInfoPopup();
					}
					if(currentStep.transition != TutorialTransition.end)
					{
						adjustedTransitionTime = DataHelper.GetScaledTime(currentStep.transitionTime, currentStep.transitionTimeScale);
					}
					CleanupCompletedStep();
				}
			}
			else
			{
				if(lastUIObjectSelected == currentStep.UIObjectTracker)
				{
					currentStep.stepState = TutorialStepState.complete;
					if(currentStep.hasPopup)
					{
						GameManager.instance.CloseInfoPopup();
					}
					if(currentStep.transition != TutorialTransition.end)
					{
						adjustedTransitionTime = DataHelper.GetScaledTime(currentStep.transitionTime, currentStep.transitionTimeScale);
					}
					CleanupCompletedStep();
				}
			}
		}
		else if(currentStep.action == TutorialAction.waitForNotify)
		{
			if(currentStep.eventNotify != TutorialEventNotify.none)
			{
				// Once the event arrives, the step's action is rewritten to info, so from the next
				// check it completes when the popup is closed; markers held back while waiting are
				// placed now.
				if(lastEventReceived == currentStep.eventNotify)
				{
					// do info popup and stuff
					currentStep.action = TutorialAction.info;
					if(currentStep.hasPopup)
					{
						GameManager.instance.DoInfoPopup(currentStep.title, currentStep.main, currentStep.footer);
					}
					CheckMarkersActivation();
				}
			}
			else
			{
				// check if gameobject is active
				if(currentStep.UIObjectTracker && currentStep.UIObjectTracker.activeSelf)
				{
					// With no event to wait for, the step instead waits for its tracked object to
					// become active and then behaves as a selectUI step.
					currentStep.action = TutorialAction.selectUI;
					if(currentStep.hasPopup)
					{
						GameManager.instance.DoInfoPopup(currentStep.title, currentStep.main, currentStep.footer);
					}
					CheckMarkersActivation();
				}
			}
		}
		else if(currentStep.action == TutorialAction.moveToCamp)
		{
			// The camera is centred on the camp's x position and the step completes in the same
			// frame.
			GameManager.instance.CenterCameraOnXPos(GameManager.instance.GetCampLocation().x);

			currentStep.stepState = TutorialStepState.complete;
			CleanupCompletedStep();
		}
		else if(currentStep.action == TutorialAction.disableUIObject)
		{
			if(currentStep.UIObjectTracker)
			{
				currentStep.UIObjectTracker.SetActive(false);
			}
			currentStep.stepState = TutorialStepState.complete;
		}
	}

	/// <summary>
	/// Clearing the recorded selection, command and event stops input from one step from completing
	/// the next.
	/// </summary>
	public void CleanupCompletedStep()
	{
		lastUIObjectSelected = null;
		lastExpectedCommand = TutorialCommandCheck.none;
		lastEventReceived = TutorialEventNotify.none;

		ArrowOne.SetActive (false);
		ArrowTwo.SetActive (false);
		RingOne.SetActive (false);
	}

	public void UIObjectSelected(GameObject thisUIObject) 
	{
		lastUIObjectSelected = thisUIObject;
	}

	/// <summary>
	/// Each marker is placed at its offset from the tracked object's world position, or at that
	/// offset as an absolute position when nothing is tracked.
	/// </summary>
	public void CheckMarkersActivation()
	{
		if(currentStep.useArrowOne && currentStep.action != TutorialAction.waitForNotify)
		{
			ArrowOne.SetActive(true);
			if(currentStep.UIObjectTracker)
			{
				ArrowOne.transform.position = currentStep.UIObjectTracker.transform.position + currentStep.arrowOneLocation;
			}
			else
			{
				ArrowOne.transform.position = currentStep.arrowOneLocation;
			}
		}
		if(currentStep.useArrowTwo && currentStep.action != TutorialAction.waitForNotify)
		{
			ArrowTwo.SetActive(true);
			if(currentStep.UIObjectTracker)
			{
				ArrowTwo.transform.position = currentStep.UIObjectTracker.transform.position + currentStep.arrowTwoLocation;
			}
			else
			{
				ArrowTwo.transform.position = currentStep.arrowTwoLocation;
			}
		}
		if(currentStep.useRingOne && currentStep.action != TutorialAction.waitForNotify)
		{
			RingOne.SetActive (true);
			if(currentStep.UIObjectTracker)
			{
				RingOne.transform.position = currentStep.UIObjectTracker.transform.position + currentStep.ringOneLocation;
			}
			else
			{
				RingOne.transform.position = currentStep.ringOneLocation;
			}
		}
	}

	/// <summary>
	/// Resolves the step's canvas ID to a live object from GameManager; with none or an unmatched
	/// ID the tracker keeps its serialized value.
	/// </summary>
	public void CheckUIObjectTracking()
	{
		if(currentStep.UICanvasObjectTracker != UICanvasObjectID.none)
		{
			if(currentStep.UICanvasObjectTracker == UICanvasObjectID.HuntingNotifyButton)
			{
				currentStep.UIObjectTracker = GameManager.instance.GetHuntingNotifyButtonObject();
			}
			else if(currentStep.UICanvasObjectTracker == UICanvasObjectID.HuntingChoicePanel)
			{
				currentStep.UIObjectTracker = GameManager.instance.GetHuntingChoicePanelObject();
			}
			else if(currentStep.UICanvasObjectTracker == UICanvasObjectID.HumanAmbushTarget)
			{
				currentStep.UIObjectTracker = GameManager.instance.GetVisibleHumanAmbushTarget();
			}
			else if(currentStep.UICanvasObjectTracker == UICanvasObjectID.AnimalTargetMarker)
			{
				currentStep.UIObjectTracker = GameManager.instance.GetAnimalTargetMarker();
			}
			else if(currentStep.UICanvasObjectTracker == UICanvasObjectID.HumanAmbushSelectPanel)
			{
				currentStep.UIObjectTracker = GameManager.instance.GetHumanAmbushSelectPanel();
			}
			else if(currentStep.UICanvasObjectTracker == UICanvasObjectID.SkillsTab)
			{
				currentStep.UIObjectTracker = GameManager.instance.GetSkillsTab();
			}
			else if(currentStep.UICanvasObjectTracker == UICanvasObjectID.AmbushPanelGoButton)
			{
				currentStep.UIObjectTracker = GameManager.instance.GetAmbushPanelGoButton();
			}
		}
	}

	/// <summary>
	/// True only while the current step is updating and expects exactly this command.
	/// </summary>
	public bool TutorialCheckCommand(TutorialCommandCheck thisCommand)
	{
		bool retVal = false;
		if(currentStep.stepState == TutorialStepState.updating)
		{
			if(currentStep.commandExpected == thisCommand)
			{
				retVal = true;
			}
		}
		return retVal;
	}

	public void ExpectedCommandNotify(TutorialCommandCheck thisCommand)
	{
		lastExpectedCommand = thisCommand;
	}

	public void ReceiveTutorialEvent(TutorialEventNotify thisEvent)
	{
		lastEventReceived = thisEvent;
	}

	/// <summary>
	/// Checks only the action and the expected event, not the step state, so it also answers true
	/// while the step is still pending.
	/// </summary>
	public bool WaitingForTutorialEvent(TutorialEventNotify thisEvent)
	{
		if(currentStep != null && currentStep.action == TutorialAction.waitForNotify)
		{
			if(currentStep.eventNotify == thisEvent)
			{
				return true;
			}
		}
		return false;
	}

}
