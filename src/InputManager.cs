/*
 * Manages the game's UI panels and a cursor used to pick a point in the scene. Awake finds the nav
 * bounds, command menu and UI canvas, and creates the canvas from Resources if none exists. Start
 * then finds each panel component, stores both the component and its GameObject, and hides the
 * panel. Other scripts open, fill and close panels through the public Show and Do methods, several
 * of which also hide the command menu or close its categories, and some start coroutines that hide
 * feedback panels after a few seconds. SetWorkSiteSelection starts a cursor selection: Update
 * moves the cursor to the pointer within the nav mesh, and ProcessInput sends the cursor position
 * to the stored human after a press and release.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class InputManager : MonoBehaviour
{

    /// <summary>
    /// While true, Update moves the cursor with the pointer and ProcessInput waits for a press and
    /// release. SetWorkSiteSelection sets it and FinishSelectingScene clears it.
    /// </summary>
    bool SelectingSceneWithCursor = false;
    /// <summary>
    /// Records that a press began during selection. Only a release that follows such a press ends
    /// the selection, so a release with no matching press is ignored.
    /// </summary>
    bool selectingSceneDown = false;
    /// <summary>
    /// Receives the chosen position through CursorCallback. It is set in SetWorkSiteSelection, and
    /// FinishSelectingScene calls it without a null check.
    /// </summary>
    HumanController HumanCallback;

    public Texture2D worksiteCursor;
    public Vector2 worksiteCursorOffset;
    public HumanController InputCaptureController;
    public GameObject SelectionCursor;
    public GameObject AnimalTargetMarker;

    /// <summary>
    /// While true, ProcessInput ignores all selection input and CanSwipe returns false. This class
    /// only reads it.
    /// </summary>
    public bool doingInputGUI;

    /// <summary>
    /// Every cursor position passes through its CheckNavExtents during selection. It is found in
    /// Awake and used without a null check.
    /// </summary>
    NavBounds myCursorBounds;
    Vector2 firstTouchStart;
    Vector2 secondTouchStart;

    GameObject myUICanvasObject;

    /// <summary>
    /// GatherInputPanels replaces each of these with the GameObject of the matching panel component
    /// whenever one is found. IsDisplayingPanel, ClosePanels and other methods read activeSelf on
    /// them directly, so each must be non-null by then.
    /// </summary>
    public GameObject huntingChoicePanel;
    public GameObject huntingSearchPanel;
    public GameObject humanSelectPanel;
    public GameObject humanAmbushSelectPanel;
    public GameObject huntingNotifyButton;
    public GameObject inventoryPanel;
    public GameObject noSkilledHumanButton;
    public GameObject noResourceFoundButton;
    public GameObject helpDudePanel;
    public GameObject tribePanel;
    public GameObject trainingPanel;
    public GameObject helpDudeInfoPopupPanel;
    public GameObject helpDudeTravelPanel;
    public GameObject achievementNotifyPanel;

    /// <summary>
    /// Panel components that pair with the GameObject fields above. Any of them can be null if the
    /// scene held no such component.
    /// </summary>
    HumanSelectPanel myHumanSelectPanel;
    HuntingSearchPanel myHuntingSearchPanel;
    HumanAmbushSelectPanel myHumanAmbushSelectPanel;
    HuntingNotifyButton myHuntingNotifyButton;
    HuntingChoicePanel myHuntingChoicePanel;
    InventoryPanel myInventoryPanel;
    NoSkilledHumanButton myNoSkilledHumanButton;
    NoResourceFoundButton myNoResourceFoundButton;
    HelpDudePanel myHelpDudePanel;
    CanvasController myUICanvas;
    TribePanel myTribePanel;
    TrainingPanel myTrainingPanel;
    HelpDudeInfoPopupPanel myHelpDudeInfoPopupPanel;
    HelpDudeTravelPanel myHelpDudeTravelPanel;
    AchievementNotifyPanel myAchievementNotifyPanel;

    GameManager myGameManager;
    CommandMenu myCommandMenu;

    /// <summary>
    /// When set, this object takes the place of SelectionCursor: it is moved, and its position is
    /// reported. This class never activates or deactivates it.
    /// </summary>
    GameObject SelectionCursorOverrideObject;

    // Use this for initialization
    void Awake()
    {
        // Awake runs before any Start, so a canvas created here is already in the scene when
        // GatherInputPanels searches for panels.
        myCursorBounds = FindObjectOfType(typeof(NavBounds)) as NavBounds;
        myCommandMenu = FindObjectOfType(typeof(CommandMenu)) as CommandMenu;
        myUICanvas = FindObjectOfType(typeof(CanvasController)) as CanvasController;
        if (myUICanvas)
        {
            myUICanvasObject = myUICanvas.gameObject;
        }
        else
        {
            // With no CanvasController in the scene, the UI/UICanvas prefab is created at the
            // origin. If loading fails, the as cast leaves both canvas fields null.
            myUICanvasObject = Instantiate(Resources.Load("UI/UICanvas"), Vector3.zero, Quaternion.identity) as GameObject;
            if (myUICanvasObject)
            {
                myUICanvas = myUICanvasObject.GetComponent<CanvasController>();
            }
        }
    }

    void Start ()
    {
        // Panels are gathered and hidden before anything else reads their state.
        GatherInputPanels();

        myGameManager = GameManager.instance;
        if (SelectionCursor != null)
        {
            SelectionCursor.SetActive(false);
        }

        // A new instance from Resources replaces any AnimalTargetMarker assigned in the Inspector.
        // It starts hidden.
        AnimalTargetMarker = Instantiate(Resources.Load("UI/AnimalTarget"), Vector3.zero, Quaternion.identity) as GameObject;
        if (AnimalTargetMarker)
        {
            AnimalTargetMarker.SetActive(false);
        }
    }

    /// <summary>
    /// Each block takes the first active component of one panel type, stores it and its GameObject,
    /// and hides the panel. FindObjectOfType skips inactive objects, so a panel already inactive in
    /// the scene is not found and its fields keep their Inspector values.
    /// </summary>
    void GatherInputPanels()
    {
        myHelpDudePanel = FindObjectOfType(typeof(HelpDudePanel)) as HelpDudePanel;
        if (myHelpDudePanel)
        {
            // The help panel is given a reference back to this manager.
            myHelpDudePanel.myInputManager = this;
            helpDudePanel = myHelpDudePanel.gameObject;
            helpDudePanel.SetActive(false);
        }

        myInventoryPanel = FindObjectOfType(typeof(InventoryPanel)) as InventoryPanel;
        if (myInventoryPanel)
        {
            inventoryPanel = myInventoryPanel.gameObject;
            // Unlike the other panels, the inventory panel is hidden through its own ClosePanel
            // rather than SetActive(false).
            myInventoryPanel.ClosePanel();
        }

        myHuntingChoicePanel = FindObjectOfType(typeof(HuntingChoicePanel)) as HuntingChoicePanel;
        if (myHuntingChoicePanel)
        {
            huntingChoicePanel = myHuntingChoicePanel.gameObject;
            huntingChoicePanel.SetActive(false);
        }

        myHuntingSearchPanel = FindObjectOfType(typeof(HuntingSearchPanel)) as HuntingSearchPanel;
        if (myHuntingSearchPanel)
        {
            huntingSearchPanel = myHuntingSearchPanel.gameObject;
            huntingSearchPanel.SetActive(false);
        }

        myNoSkilledHumanButton = FindObjectOfType(typeof(NoSkilledHumanButton)) as NoSkilledHumanButton;
        if (myNoSkilledHumanButton)
        {
            noSkilledHumanButton = myNoSkilledHumanButton.gameObject;
            noSkilledHumanButton.SetActive(false);
        }

        myNoResourceFoundButton = FindObjectOfType(typeof(NoResourceFoundButton)) as NoResourceFoundButton;
        if (myNoResourceFoundButton)
        {
            noResourceFoundButton = myNoResourceFoundButton.gameObject;
            noResourceFoundButton.SetActive(false);
        }

        myHuntingNotifyButton = FindObjectOfType(typeof(HuntingNotifyButton)) as HuntingNotifyButton;
        if (myHuntingNotifyButton)
        {
            huntingNotifyButton = myHuntingNotifyButton.gameObject;
            huntingNotifyButton.SetActive(false);
        }

        myHumanSelectPanel = FindObjectOfType(typeof(HumanSelectPanel)) as HumanSelectPanel;
        if (myHumanSelectPanel)
        {
            humanSelectPanel = myHumanSelectPanel.gameObject;
            humanSelectPanel.SetActive(false);
        }

        myHumanAmbushSelectPanel = FindObjectOfType(typeof(HumanAmbushSelectPanel)) as HumanAmbushSelectPanel;
        if (myHumanAmbushSelectPanel)
        {
            humanAmbushSelectPanel = myHumanAmbushSelectPanel.gameObject;
            humanAmbushSelectPanel.SetActive(false);
        }

        myTribePanel = FindObjectOfType(typeof(TribePanel)) as TribePanel;
        if (myTribePanel)
        {
            tribePanel = myTribePanel.gameObject;
            tribePanel.SetActive(false);
        }

        myTrainingPanel = FindObjectOfType(typeof(TrainingPanel)) as TrainingPanel;
        if (myTrainingPanel)
        {
            trainingPanel = myTrainingPanel.gameObject;
            trainingPanel.SetActive(false);
        }

        myHelpDudeInfoPopupPanel = FindObjectOfType(typeof(HelpDudeInfoPopupPanel)) as HelpDudeInfoPopupPanel;
        if (myHelpDudeInfoPopupPanel)
        {
            helpDudeInfoPopupPanel = myHelpDudeInfoPopupPanel.gameObject;
            helpDudeInfoPopupPanel.SetActive(false);
        }

        myHelpDudeTravelPanel = FindObjectOfType(typeof(HelpDudeTravelPanel)) as HelpDudeTravelPanel;
        if (myHelpDudeTravelPanel)
        {
            helpDudeTravelPanel = myHelpDudeTravelPanel.gameObject;
            helpDudeTravelPanel.SetActive(false);
        }

        myAchievementNotifyPanel = FindObjectOfType(typeof(AchievementNotifyPanel)) as AchievementNotifyPanel;
        if (myAchievementNotifyPanel)
        {
            achievementNotifyPanel = myAchievementNotifyPanel.gameObject;
            achievementNotifyPanel.SetActive(false);
        }
    }

    /// <summary>
    /// Returns true if any of the listed panels is active. The achievement notify panel is not in
    /// the list, so an achievement notification alone returns false. A null GameObject field throws
    /// here.
    /// </summary>
    public bool IsDisplayingPanel()
    {
        bool retVal = false;
        retVal = huntingChoicePanel.activeSelf || huntingSearchPanel.activeSelf || humanSelectPanel.activeSelf || humanAmbushSelectPanel.activeSelf ||
            huntingNotifyButton.activeSelf || inventoryPanel.activeSelf || noSkilledHumanButton.activeSelf || noResourceFoundButton.activeSelf ||
            helpDudePanel.activeSelf || tribePanel.activeSelf || trainingPanel.activeSelf || helpDudeInfoPopupPanel.activeSelf || helpDudeTravelPanel.activeSelf;
        return retVal;
    }

    /// <summary>
    /// Each active panel is closed through its own cancel, close or click handler rather than
    /// SetActive(false). Each check reads the GameObject but the call goes to the component, so
    /// both must belong to the same panel. The hunting notify button and the achievement panel are
    /// left as they are.
    /// </summary>
    public void ClosePanels()
    {
        if (huntingChoicePanel.activeSelf)
        {
            myHuntingChoicePanel.SelectCancel();
        }

        if (huntingSearchPanel.activeSelf)
        {
            myHuntingSearchPanel.SelectCancel();
        }

        if (humanSelectPanel.activeSelf)
        {
            myHumanSelectPanel.SelectCancel();
        }

        if (humanAmbushSelectPanel.activeSelf)
        {
            myHumanAmbushSelectPanel.SelectCancel();
        }

        if (inventoryPanel.activeSelf)
        {
            myInventoryPanel.ClosePanel();
        }

        if (noSkilledHumanButton.activeSelf)
        {
            myNoSkilledHumanButton.ClickButton();
        }

        if (noResourceFoundButton.activeSelf)
        {
            myNoResourceFoundButton.ClickButton();
        }

        if (helpDudePanel.activeSelf)
        {
            myHelpDudePanel.ClickCancel();
        }

        if (trainingPanel.activeSelf)
        {
            myTrainingPanel.SelectCancel();
        }

        if (tribePanel.activeSelf)
        {
            myTribePanel.ClosePanel();
        }

        if (helpDudeInfoPopupPanel.activeSelf)
        {
            myHelpDudeInfoPopupPanel.ClosePanel();
        }

        if (helpDudeTravelPanel.activeSelf)
        {
            myHelpDudeTravelPanel.SelectCancel();
        }
    }

    /// <summary>
    /// Works like ClosePanels but leaves the hunting choice, ambush select, info popup and travel
    /// panels open. The hunting search panel is still cancelled.
    /// </summary>
    public void CloseNonHuntingPanels()
    {
        if (huntingSearchPanel.activeSelf)
        {
            myHuntingSearchPanel.SelectCancel();
        }

        if (humanSelectPanel.activeSelf)
        {
            myHumanSelectPanel.SelectCancel();
        }

        if (inventoryPanel.activeSelf)
        {
            myInventoryPanel.ClosePanel();
        }

        if (noSkilledHumanButton.activeSelf)
        {
            myNoSkilledHumanButton.ClickButton();
        }

        if (noResourceFoundButton.activeSelf)
        {
            myNoResourceFoundButton.ClickButton();
        }

        if (helpDudePanel.activeSelf)
        {
            myHelpDudePanel.ClickCancel();
        }

        if (trainingPanel.activeSelf)
        {
            myTrainingPanel.SelectCancel();
        }

        if (tribePanel.activeSelf)
        {
            myTribePanel.ClosePanel();
        }
    }

    // Update is called once per frame
    void Update ()
    {
        // Input is handled before the cursor moves. A release therefore reports where the cursor
        // was placed in earlier frames, and the release frame's own pointer position is never
        // applied.
        ProcessInput();

        if (SelectingSceneWithCursor)
        {
            if (Application.isMobilePlatform)
            {
                // On mobile the cursor follows only the first touch, and only while it is moving.
                // A stationary touch leaves the cursor where it was.
                if (Input.touchCount > 0 && Input.touches[0].phase == TouchPhase.Moved)
                {
                    Vector3 TouchPos = Camera.main.ScreenToWorldPoint(Input.touches[0].position);
                    // z is fixed at 1 so the cursor sits at the same depth whatever the camera
                    // depth.
                    TouchPos.z = 1.0f;
                    TouchPos = myCursorBounds.CheckNavExtents(TouchPos);

                    // A point outside the nav mesh is dropped, so the cursor stays at its last
                    // valid position.
                    if (NavMesh2D.IsPointInNavMesh(TouchPos))  
                    {
                        if (SelectionCursorOverrideObject != null)
                        {
                            SelectionCursorOverrideObject.transform.position = TouchPos;
                        }
                        else
                        {
                            SelectionCursor.transform.position = TouchPos;
                        }
                    }
                }
            }
            else
            {
                // On desktop the cursor follows the mouse every frame, whether a button is held or
                // not.
                Vector3 MousePos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
                MousePos.z = 1.0f;
                MousePos = myCursorBounds.CheckNavExtents(MousePos);

                if (NavMesh2D.IsPointInNavMesh(MousePos))  
                {
                    if (SelectionCursorOverrideObject != null)
                    {
                        SelectionCursorOverrideObject.transform.position = MousePos;
                    }
                    else
                    {
                        SelectionCursor.transform.position = MousePos;
                    }
                }
            }
        }
    }

    void ProcessInput ()
    {
        // While doingInputGUI is true, presses and releases are ignored. A press already recorded
        // stays in selectingSceneDown, so a release after doingInputGUI turns false still ends the
        // selection.
        if (!doingInputGUI)
        {
            if (SelectingSceneWithCursor)
            {
                if (Application.isMobilePlatform)
                {
                    if ((!selectingSceneDown) && Input.touchCount > 0 && Input.touches[0].phase == TouchPhase.Began)
                    {
                        selectingSceneDown = true;
                    }

                    if ((selectingSceneDown) && Input.touchCount > 0 && Input.touches[0].phase == TouchPhase.Ended)
                    {
                        // The reported position is the cursor's transform, which Update last
                        // placed on the nav mesh, not the raw touch point.
                        Vector3 TouchPos = Camera.main.ScreenToWorldPoint(Input.touches[0].position);
                        Vector3 RayPos = TouchPos;
                        RayPos.z -= 30.0f;
                        if (SelectionCursorOverrideObject != null)
                        {
                            FinishSelectingScene(SelectionCursorOverrideObject.transform.position);
                        }
                        else
                        {
                            FinishSelectingScene(SelectionCursor.transform.position);
                        }
                    }
                }
                else
                {
                    if ((!selectingSceneDown) && Input.GetMouseButtonDown(0))
                    {
                        selectingSceneDown = true;
                    }

                    if ((selectingSceneDown) && Input.GetMouseButtonUp(0))
                    {
                        // As on mobile, the cursor's transform is reported rather than the mouse
                        // point.
                        Vector3 MousePos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
                        Vector3 RayPos = MousePos;
                        RayPos.z -= 30.0f;
                        if (SelectionCursorOverrideObject != null)
                        {
                            FinishSelectingScene(SelectionCursorOverrideObject.transform.position);
                        }
                        else
                        {
                            FinishSelectingScene(SelectionCursor.transform.position);
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Swiping is blocked during a cursor selection, during GUI input, or while the ambush select
    /// or tribe panel is open. Other open panels do not block it.
    /// </summary>
    public bool CanSwipe()
    {
        return (!SelectingSceneWithCursor && !doingInputGUI && !humanAmbushSelectPanel.activeSelf && !tribePanel.activeSelf);
    }

    /// <summary>
    /// The cursor starts at the camera's x and y with z set to 1. An override cursor is moved there
    /// but not activated, while the default cursor is shown. If this is called with a null override
    /// while an earlier override is still set, that earlier object goes on being moved and
    /// reported.
    /// </summary>
    public void SetWorkSiteSelection(HumanController thisHuman, GameObject OverrideCursor)
    {
        SelectingSceneWithCursor = true;
        Vector3 cameraPos = Camera.main.transform.position;
        cameraPos.z = 1.0f;

        if (OverrideCursor != null)
        {
            SelectionCursorOverrideObject = OverrideCursor;
            SelectionCursorOverrideObject.transform.position = cameraPos;
        }
        else
        {
            SelectionCursor.transform.position = cameraPos;

            SelectionCursor.SetActive(true);
        }

        HumanCallback = thisHuman;
    }

    /// <summary>
    /// The default cursor is hidden even when an override was used. The override is only forgotten,
    /// not hidden. selectingSceneDown is cleared last, after the human's callback has run.
    /// </summary>
    void FinishSelectingScene (Vector3 scenePosition)
    {
        SelectingSceneWithCursor = false;
        SelectionCursor.SetActive(false);
        SelectionCursorOverrideObject = null;
        HumanCallback.CursorCallback(scenePosition);
        selectingSceneDown = false;
    }

    /// <summary>
    /// Each hunting choice passes the decision to GameManager and then hides the choice panel.
    /// </summary>
    public void HuntingChoiceCancel()
    {
        myGameManager.CancelHunters();
        ShowHuntingChoicePanel(false);
    }

    public void HuntingChoiceSearch()
    {
        myGameManager.ContinueSearching();
        ShowHuntingChoicePanel(false);
    }

    public void HuntingChoiceAmbush()
    {
        myGameManager.SetupHuntingAmbush();
        ShowHuntingChoicePanel(false);
    }

    public void HuntingChoiceAttack()
    {
        myGameManager.DoHunterAttack();
        ShowHuntingChoicePanel(false);
    }

    /// <summary>
    /// The ambush Go and Cancel calls change no panels here.
    /// </summary>
    public void HuntingAmbushGo()
    {
        myGameManager.DoHuntingAmbush();
    }

    public void HuntingAmbushCancel()
    {
        myGameManager.CancelHuntingAmbush();
    }

    /// <summary>
    /// No null check: the hunting choice GameObject must be set.
    /// </summary>
    public void ShowHuntingChoicePanel (bool show)
    {
        huntingChoicePanel.SetActive(show);
    }

    /// <summary>
    /// Opening and closing go through TribePanel. Nothing happens if no tribe panel was found.
    /// </summary>
    public void ShowTribePanel (bool show)
    {
        if (show)
        {
            if (myTribePanel)
            {
                myTribePanel.OpenPanel();
            }
        }
        else
        {
            if (myTribePanel)
            {
                myTribePanel.ClosePanel();
            }
        }
    }

    /// <summary>
    /// Throws if no ambush select panel was found.
    /// </summary>
    public GameObject GetAmbushPanelGoButton()
    {
        return myHumanAmbushSelectPanel.GoButton.gameObject;
    }

    public GameObject GetSkillsTab ()
    {
        return myTribePanel.skillsTab.gameObject;
    }

    /// <summary>
    /// The GameObject is switched on or off even without a component. The list is built only when
    /// showing.
    /// </summary>
    public void ShowHuntingSearchPanel (bool show, ArrayList skilledHumans)
    {
        huntingSearchPanel.SetActive(show);
        if (myHuntingSearchPanel && show)
        {
            myHuntingSearchPanel.OnCreateList(skilledHumans);
        }
    }

    /// <summary>
    /// Does nothing without a component. Showing builds the list and hides the command menu, and
    /// hiding shows the command menu again.
    /// </summary>
    public void ShowHumanSelectPanel(bool show, ArrayList skilledHumans, bool multiSelect)
    {
        if (myHumanSelectPanel)
        {
            humanSelectPanel.SetActive(show);
            if (show)
            {
                myHumanSelectPanel.OnCreateList(skilledHumans, multiSelect);
                myCommandMenu.ShowCommandMenu(false);
            }
            else
            {
                myCommandMenu.ShowCommandMenu(true);
            }
        }
    }

    /// <summary>
    /// Unlike ShowHumanSelectPanel, the GameObject is switched before the component check. Hiding
    /// also destroys the list cells and shows the command menu.
    /// </summary>
    public void ShowHumanAmbushSelectPanel(bool show, ArrayList skilledHumans)
    {
        humanAmbushSelectPanel.SetActive(show);
        if (myHumanAmbushSelectPanel)
        {
            if (show)
            {
                myCommandMenu.ShowCommandMenu(false);
                myHumanAmbushSelectPanel.OnCreateList(skilledHumans);
            }
            else
            {
                myCommandMenu.ShowCommandMenu(true);
                myHumanAmbushSelectPanel.DestroyCells();
            }
        }
    }

    /// <summary>
    /// The activeSelf guard stops repeat calls from replaying the audio. No countdown is started,
    /// so the button stays until it is clicked or ClosePanels runs.
    /// </summary>
    public void DoNoSkilledHuman()
    {
        if (noSkilledHumanButton.activeSelf == false)
        {
            noSkilledHumanButton.SetActive(true);
            myNoSkilledHumanButton.PlayNoSkillAudio();
            myCommandMenu.CloseCategories();
        }
    }

    /// <summary>
    /// The guard ensures only one countdown runs per showing, and after about three seconds the
    /// countdown hides the button.
    /// </summary>
    public void DoNoResourceFound(SkillData thisSkill)
    {
        if (noResourceFoundButton.activeSelf == false)
        {
            noResourceFoundButton.SetActive(true);
            myNoResourceFoundButton.SetMissingResourceBySkill(thisSkill);
            myNoResourceFoundButton.PlayNoSkillAudio();
            StartCoroutine(DoNoResourceFoundCountdown());
            myCommandMenu.CloseCategories();
        }
    }

    /// <summary>
    /// Uses the same button as DoNoResourceFound, but shows the required tool's image, taken from
    /// the inventory panel.
    /// </summary>
    public void DoNoToolForSkill(SkillData thisSkill)
    {
        if (noResourceFoundButton.activeSelf == false)
        {
            noResourceFoundButton.SetActive(true);
            myNoResourceFoundButton.SetMissingTool(myInventoryPanel.GetProductImage(thisSkill.requiredTool));
            myNoResourceFoundButton.PlayNoSkillAudio();
            StartCoroutine(DoNoResourceFoundCountdown());
            myCommandMenu.CloseCategories();
        }
    }

    /// <summary>
    /// normalizedTime holds the seconds left, not a 0 to 1 value. Each yield waits one frame. At 60
    /// fps it drops by about 0.0167 a frame and goes below zero after about 181 frames, a little
    /// over three seconds.
    /// </summary>
    IEnumerator DoNoResourceFoundCountdown()
    {
        float duration = 3.0f;
        float normalizedTime = duration;
        while (normalizedTime >= 0.0f)
        {
            yield return 0;
            normalizedTime -= Time.deltaTime;
        }
        // Hiding is skipped if the button was destroyed during the wait.
        if (noResourceFoundButton)
        {
            noResourceFoundButton.SetActive(false);
            myCommandMenu.CloseCategories();
        }
    }

    /// <summary>
    /// Shows the help panel for a missing prop type, and a three-second countdown hides it again.
    /// Nothing happens while the panel is already showing.
    /// </summary>
    public void DoNotEnoughPropTypeFeedback(PropsType thisPropType, SkillType thisSkillType)
    {
        if (helpDudePanel.activeSelf == false)
        {
            helpDudePanel.SetActive(true);
            myHelpDudePanel.SetMissingResourceByPropType(thisPropType, thisSkillType);
            myHelpDudePanel.PlayNeedToBuildAudio();
            StartCoroutine(DoNotEnoughPropTypeFeedbackCountdown());
            myCommandMenu.CloseCategories();
        }
    }

    /// <summary>
    /// Images are reset before the panel is hidden, so the next feedback starts with empty slots.
    /// </summary>
    IEnumerator DoNotEnoughPropTypeFeedbackCountdown()
    {
        float duration = 3.0f;
        float normalizedTime = duration;
        while (normalizedTime >= 0.0f)
        {
            yield return 0;
            normalizedTime -= Time.deltaTime;
        }
        if (helpDudePanel)
        {
            myHelpDudePanel.ResetImages();
            helpDudePanel.SetActive(false);
        }
    }

    /// <summary>
    /// The same pattern as above, with the missing resource taken from the skill.
    /// </summary>
    public void DoNoPropForSkill(SkillData thisSkill)
    {
        if (helpDudePanel.activeSelf == false)
        {
            helpDudePanel.SetActive(true);
            myHelpDudePanel.SetMissingResource(thisSkill);
            myHelpDudePanel.PlayNeedToBuildAudio();
            StartCoroutine(DoNoPropForSkillCountdown());
            myCommandMenu.CloseCategories();
        }
    }

    IEnumerator DoNoPropForSkillCountdown()
    {
        float duration = 3.0f;
        float normalizedTime = duration;
        while (normalizedTime >= 0.0f)
        {
            yield return 0;
            normalizedTime -= Time.deltaTime;
        }
        if (helpDudePanel)
        {
            myHelpDudePanel.ResetImages();
            helpDudePanel.SetActive(false);
        }
    }

    /// <summary>
    /// Each material the GameManager reports as short fills the next slot, starting at 1. For
    /// example, needing 5 of one material while holding 2 puts 3 in slot 1, and the next short
    /// material goes in slot 2. If productionResource is null, the panel shows with no slots
    /// filled.
    /// </summary>
    public void DoNotEnoughMaterialsForSkill(SkillData thisSkill)
    {
        if (helpDudePanel.activeSelf == false)
        {
            helpDudePanel.SetActive(true);
            if (thisSkill.productionResource)
            {
                int numberOfMissingMaterialSlotsFilled = 1;
                int materialsShortCount = 0;
                foreach (NeededResource thisNeededItem in thisSkill.productionResource.resourceComponents)
                {
                    if (!GameManager.instance.HasEnoughMaterials(thisNeededItem))
                    {
                        materialsShortCount = (int) (thisNeededItem.count - GameManager.instance.GetMaterialsTotal(thisNeededItem.material));
                        // The shortfall is raised to at least 1, so a material reported as short
                        // always shows a count of one or more.
                        if (materialsShortCount < 1)
                        {
                            materialsShortCount = 1;
                        }
                        myHelpDudePanel.SetMissingMaterialBySlotAndQuantity(thisNeededItem.material, materialsShortCount, numberOfMissingMaterialSlotsFilled);
                        numberOfMissingMaterialSlotsFilled++;
                    }
                }
            }
            myHelpDudePanel.PlayNeedToBuildAudio();
            StartCoroutine(DoNotEnoughMaterialsForSkillCountdown());
            myCommandMenu.CloseCategories();
        }
    }

    IEnumerator DoNotEnoughMaterialsForSkillCountdown()
    {
        // This panel stays for five seconds rather than three.
        float duration = 5.0f;
        float normalizedTime = duration;
        while (normalizedTime >= 0.0f)
        {
            yield return 0;
            normalizedTime -= Time.deltaTime;
        }
        if (helpDudePanel)
        {
            myHelpDudePanel.ResetImages();
            helpDudePanel.SetActive(false);
        }
    }

    /// <summary>
    /// GameManager fills taughtHumans with humans for the skill, and the training panel is then
    /// built from that list and shown. The check is on the GameObject, but the component is the one
    /// used.
    /// </summary>
    public void DoTrainingPanel(HumanInfo thisHuman, SkillData thisSkill)
    {
        ArrayList taughtHumans = new ArrayList();
        if (trainingPanel)
        {
            GameManager.instance.GetHumanControllersForSkill(thisSkill, taughtHumans);
            myTrainingPanel.OnCreateList(taughtHumans, thisSkill, thisHuman);
            ShowTrainingPanel(true);
        }
    }

    public void ShowTrainingPanel (bool show)
    {
        if (trainingPanel)
        {
            trainingPanel.SetActive(show);
        }
    }
    /// <summary>
    /// Refreshes only while the tribe panel's skills view is active. myTribePanel must exist.
    /// </summary>
    public void TribePanelSkillsDailyUpdate ()
    {
        if (myTribePanel.skillsGameObject.activeSelf)
        {
            myTribePanel.DailyUpdate();
        }
    }

    /// <summary>
    /// Opening also closes the command menu's categories. Closing leaves the categories alone.
    /// </summary>
    public void ShowInventoryPanel (bool show)
    {
        if (show)
        {
            myInventoryPanel.OpenPanel();
            myCommandMenu.CloseCategories();
        }
        else
        {
            myInventoryPanel.ClosePanel();
        }
    }

    /// <summary>
    /// Skips the refresh while the inventory is hidden.
    /// </summary>
    public void UpdateInventoryPanel ()
    {
        if (inventoryPanel.activeSelf)
        {
            myInventoryPanel.UpdateInventory();
        }
    }

    /// <summary>
    /// The popup is hidden with SetActive(false), not through its own ClosePanel as in ClosePanels.
    /// </summary>
    public void CloseHelpDudeInfoPopupPanel()
    {
        if (myHelpDudeInfoPopupPanel)
        {
            if (helpDudeInfoPopupPanel.activeSelf)
            {
                helpDudeInfoPopupPanel.SetActive(false);
            }
        }
    }
    /// <summary>
    /// These three methods pass localized IDs, a raw main-body string, or all raw strings to the
    /// popup. Each does nothing if no popup was found.
    /// </summary>
    public void DoHelpDudeInfoPopupPanel(LocalStrings.PopupTitleStrings titleID, LocalStrings.PopupMainBodyStrings mainID, LocalStrings.PopupFooterStrings footerID)
    {
        if (myHelpDudeInfoPopupPanel)
        {
            myHelpDudeInfoPopupPanel.SetText(titleID, mainID, footerID);
        }
    }

    public void DoHelpDudeInfoPopupPanelByMainBodyString(LocalStrings.PopupTitleStrings titleID, string mainString, LocalStrings.PopupFooterStrings footerID)
    {
        if (myHelpDudeInfoPopupPanel)
        {
            myHelpDudeInfoPopupPanel.SetTextByMainBodyString(titleID, mainString, footerID);
        }
    }

    public void DoHelpDudeInfoPopupPanelByStrings(string titleString, string mainString, string footerString)
    {
        if (myHelpDudeInfoPopupPanel)
        {
            myHelpDudeInfoPopupPanel.SetTextByStrings (titleString, mainString, footerString);
        }
    }

    public void SetHelpDudeTravelPanelText(string thisText)
    {
        if (myHelpDudeTravelPanel)
        {
            myHelpDudeTravelPanel.SetMainBodyText(thisText);
        }
    }

    /// <summary>
    /// Opens or closes through the travel panel's own methods. Nothing happens if none was found.
    /// </summary>
    public void ShowHelpDudeTravelPanel(bool show)
    {
        if (show)
        {
            if (myHelpDudeTravelPanel)
            {
                myHelpDudeTravelPanel.OpenPanel();
            }
        }
        else
        {
            if (myHelpDudeTravelPanel)
            {
                myHelpDudeTravelPanel.ClosePanel();
            }
        }
    }

    public void DoAchievementNotify(Achievement thisAchieve, int numStars)
    {
        if (myAchievementNotifyPanel)
        {
            myAchievementNotifyPanel.OpenAchievementNotifyPanel(thisAchieve, numStars);
        }
    }

    /// <summary>
    /// Throws if no inventory panel was found.
    /// </summary>
    public Sprite GetInventoryMaterialSprite(ResourceMaterial id)
    {
        return myInventoryPanel.GetMaterialImage(id);
    }

    /// <summary>
    /// A tap on the background closes the non-hunting panels and the command menu categories.
    /// </summary>
    public void OnBackgroundTap()
    {
        CloseNonHuntingPanels();
        myCommandMenu.CloseCategories();
    }
}
