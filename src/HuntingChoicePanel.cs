/*
 * Routes the four hunting choice buttons to the input manager, which is found once in Awake.
 * During a tutorial, each choice runs only if the tutorial allows that command.
 */
using UnityEngine;

public class HuntingChoicePanel : MonoBehaviour {

    private InputManager myInputManager;

    void Awake () {
        myInputManager = FindObjectOfType (typeof(InputManager)) as InputManager;
    }

    void Start () {
	
	}

    void Update () {
	
	}

    // is notified by "hunting_ambush_button" 
    public void SelectAmbush() {
        // Outside a tutorial, the choice goes straight through. In a tutorial, ambush both tells
        // the tutorial manager and carries out the choice.
        if (!GameManager.instance.GameIsDoingTutorial()) {
            myInputManager.HuntingChoiceAmbush();
        } else if (GameManager.instance.TutorialCommandAllowed(TutorialCommandCheck.ambush_choice)) {
            GameManager.instance.NotifyTutorialManagerExpectedCommand(TutorialCommandCheck.ambush_choice);
            myInputManager.HuntingChoiceAmbush();
        }
    }
    public void SelectAttack() {
        if (!GameManager.instance.GameIsDoingTutorial()) {
            myInputManager.HuntingChoiceAttack();
        } else if (GameManager.instance.TutorialCommandAllowed(TutorialCommandCheck.attack_choice)) {
            // In a tutorial, an allowed attack only notifies the tutorial manager; the input
            // manager is not called.
            GameManager.instance.NotifyTutorialManagerExpectedCommand(TutorialCommandCheck.attack_choice);
        }
    }
    public void SelectSearch() {
        if (!GameManager.instance.GameIsDoingTutorial()) {
            myInputManager.HuntingChoiceSearch();
        } else if (GameManager.instance.TutorialCommandAllowed(TutorialCommandCheck.keep_searching_choice)) {
            // As with attack, an allowed search in a tutorial only sends the notification.
            GameManager.instance.NotifyTutorialManagerExpectedCommand(TutorialCommandCheck.keep_searching_choice);
        }
    }
    public void SelectCancel() {
        if (!GameManager.instance.GameIsDoingTutorial()) {
            myInputManager.HuntingChoiceCancel();
        } else if (GameManager.instance.TutorialCommandAllowed(TutorialCommandCheck.cancel)) {
            myInputManager.HuntingChoiceCancel();
        }
    }
}
