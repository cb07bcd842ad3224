using UnityEngine;
using System.Collections;

/// <summary>
/// Owns the category buttons (hunt, build, craft, gather, tend) and the chain of skill command
/// buttons under each one, and runs a command through the prop, tool and skilled-human checks
/// before the human select panel opens.
/// </summary>
public class CommandMenu : MonoBehaviour {

	public GameObject HuntMenu;
	public GameObject BuildMenu;
	public GameObject CraftMenu;
	public GameObject GatherMenu;
	public GameObject TendMenu;
	/// <summary>
	/// Refilled by HandleCommand on every command, so it only ever holds the humans for the latest
	/// skill.
	/// </summary>
	public ArrayList skilledHumanControllers = new ArrayList (); // used for displaying humans that can do skill
	public ArrayList selectedHumanControllers = new ArrayList (); // used for displaying humans that can do skill

	private ArrayList MenuList;
	private GameManager myGameManager;
	private InputManager myInputManager;

	// used for displaying humans that can do skill
	public HumanSelectCell humanCell;
	public HumanSelectHuntingCell huntingCell;

	public float yOffset;
	public float xOffset;
	
	/// <summary>
	/// Only ever declared; each category's commands are reached through the nextButton chain from
	/// its category button instead.
	/// </summary>
	private ArrayList SkillButtons;
	private ArrayList Skills;
	public SkillData DeconstructSkill;
	public SkillData ChildcareSkill;
	private bool doingHumanSelect = false;

	private string thisCommandString;
	private SkillData thisCommandSkill;
	private SkillType thisCommandSkillType;
	private ResourceInfo thisCommandResource;

	// offsets for commands
	private float xButtonOffset = -1.05f;

	// for making buttons child scale the same
	private Vector3 menuButtonScale = Vector3.one;

	private GameObject LastTextObject;
	private GameObject LastPropButtonObject;
	
	private Camera myHudCamera;
	
	/// <summary>
	/// Finds the HUD camera by its object name, so renaming that camera leaves the menu where the
	/// scene placed it.
	/// </summary>
	void Awake () {
		
		myGameManager = GameManager.instance;
		foreach(Camera aCamera in Camera.allCameras)
		{
			if(aCamera.gameObject.name == "HudCamera")
			{
				myHudCamera = aCamera;
			}
		}
		
	}
	
	// Use this for initialization
	void Start () {
		//Find the camera for the Hud and set the command menu to be in
		//the upper right corner.
		if(myHudCamera)
		{
			Vector3 newPos = this.transform.position;//Set the new position
			Vector3 camPos = myHudCamera.transform.position;
			
			// For an orthographic camera this is half the visible width, so the menu sits on the
			// right edge plus xOffset; an aspect of 1.6 with size 5 puts the edge 8 units from the
			// camera centre.
			float horizontalOffsetFromCamCenter = myHudCamera.aspect * myHudCamera.orthographicSize;
			
			newPos.x = camPos.x + horizontalOffsetFromCamCenter + xOffset;
			newPos.y = camPos.y + yOffset;
			
			this.transform.position = newPos;
		}
		
		// Fetched in Start, so CancelCommand or HandleCommand called before Start would find
		// myInputManager unset.
		myInputManager = FindObjectOfType(typeof(InputManager)) as InputManager;

		// start with building menu
		if (MenuList == null)
		{
			MenuList = new ArrayList();
			AddMenus();
		}
		
		if (Skills == null)
		{
			Skills = new ArrayList();
			AddSkills();
		}
	}
	
	// Update is called once per frame
	void Update () {//Renders per game frame
		
		// Repeats the placement from Start every frame so the menu stays on the camera's right
		// edge after a camera move or aspect change.
		if(myHudCamera)
		{
			Vector3 newPos = this.transform.position;//Set the new position
			Vector3 camPos = myHudCamera.transform.position;
			
			float horizontalOffsetFromCamCenter = myHudCamera.aspect * myHudCamera.orthographicSize;
			
			newPos.x = camPos.x + horizontalOffsetFromCamCenter + xOffset;
			newPos.y = camPos.y + yOffset;
			
			this.transform.position = newPos;
		}
		
	}

	public bool IsDoingHumanSelect(){
		return doingHumanSelect;
	}

	public void CancelCommand() {
		CloseCategories();
		doingHumanSelect = false;
		myInputManager.doingInputGUI = false;
	}

	/// <summary>
	/// Every selected human runs the stored skill, and production materials are taken once per
	/// human, so choosing three humans uses the materials three times.
	/// </summary>
	public void HumanSelectGoCommand(ArrayList selectedHumans){
		myInputManager.doingInputGUI = false;
		for(int i=0; i<selectedHumans.Count; i++){
			// A list entry that is not a HumanController gives null here and throws on the DoSkill
			// call.
			HumanController thisHumanController = selectedHumans[i] as HumanController;
			thisHumanController.DoSkill(thisCommandSkill, thisCommandResource);
			if (thisCommandSkill.productionResource){
				GameManager.instance.UseMaterialsForSkill(thisCommandSkill);
			}

		}
		doingHumanSelect = false;
	}

	public void HumanHuntingSearchCommand(bool searchRight, ArrayList selectedHumans){
		myInputManager.doingInputGUI = false;
		for(int i=0; i<selectedHumans.Count; i++){
			HumanController thisHumanController = selectedHumans[i] as HumanController;
			thisHumanController.DoHuntingSearchSkill(searchRight, thisCommandSkill);
		}
		doingHumanSelect = false;
	}

	private void SetHumanSelected(HumanController thisHuman){
		selectedHumanControllers.Clear();
		selectedHumanControllers.Add(thisHuman);
	}

	private void ToggleHumanSelected(HumanController thisHuman){
		if (selectedHumanControllers.Contains (thisHuman)) {
			selectedHumanControllers.Remove (thisHuman);
		} else {
			selectedHumanControllers.Add (thisHuman);
		}
	}

	private bool IsHumanSelected(HumanController thisHuman){
		bool isSelected = false;
		if (selectedHumanControllers.Contains (thisHuman)) {
			isSelected = true;
		}
		return isSelected;
	}


	/// <summary>
	/// Opens one category and closes all the others; only commands whose objects are already active
	/// are opened, so skills that are hidden stay hidden.
	/// </summary>
	public void OpenCategory(SkillType skillClass){
		// for each category button
		for (int i = 0; i < MenuList.Count; i++) {
			CommandButton thisButton = MenuList[i] as CommandButton;
			// if its the thisSkill category
			if (thisButton.SkillCategory == skillClass){
				// update unlocks for build commands
				if (thisButton.SkillCategory == SkillType.Build){
					// Prop unlocks are refreshed just before the build commands open, so they show
					// the current unlock state.
					GameManager.instance.UpdatePropUnlocks();
				}
				// go through each command in its menu
				CommandButton thisCommandButton = thisButton.nextButton;
				while (thisCommandButton != null){
					// if its active, make sure its open
					if (thisCommandButton.gameObject.activeSelf){
						thisCommandButton.GoActive();
					}
					thisCommandButton = thisCommandButton.nextButton;
				}
			}else{
				// close category
				thisButton.CloseIfNeeded();
			}
		}
	}

	public void CloseCategory(SkillType skillClass){
		// turn off select mode
		if (doingHumanSelect){
			doingHumanSelect=false;
		}
		// for each category button
		for (int i = 0; i < MenuList.Count; i++) {
			CommandButton thisButton = MenuList[i] as CommandButton;
			// if its the thisSkill category
			if (thisButton.SkillCategory == skillClass){
				// go through each command in its menu
				CommandButton thisCommandButton = thisButton.nextButton;
				while (thisCommandButton != null){
					// if its active, make sure its closed
					if (thisCommandButton.gameObject.activeSelf){
						thisCommandButton.GoInactive();
					}
					thisCommandButton = thisCommandButton.nextButton;
				}
				// close category
				thisButton.CloseIfNeeded();
			}
		}
	}

	/// <summary>
	/// Closes every category button, and leaves its command buttons to CategoryButtonClose.
	/// </summary>
	public void CloseCategories(){
		for (int i = 0; i < MenuList.Count; i++) {
			CommandButton thisButton = MenuList[i] as CommandButton;
			thisButton.CategoryButtonClose();
		}
	}

	/// <summary>
	/// Checks a required prop, then a required tool, then whether any human has the skill; the
	/// first check that fails stops the command with its own popup.
	/// </summary>
	public void HandleCommand(SkillData thisSkill, ResourceInfo thisResource = null){
		//clear list from last time
		skilledHumanControllers.Clear(); // used for human select
		// Cleared before the checks, so a failed command also discards the previous selection.
		selectedHumanControllers.Clear(); // only one can be selected now

		// see if required prop exists
		if(thisSkill.requiredProp != PropsType.none){
			GameObject foundProp = null;
			// Fire is looked up through the cooking station search, not the general prop lookup.
			if(thisSkill.requiredProp == PropsType.prop_fire){
				foundProp = myGameManager.FindFireForCookingStation();
			} else if (thisSkill.requiredProp != PropsType.none){
				foundProp = myGameManager.FindPropType(thisSkill.requiredProp);
			}
			if (foundProp == null){
				//can not do this, tell the player that they are missing a prop
				doingHumanSelect = false;
				myInputManager.doingInputGUI = false;
				myInputManager.DoNoPropForSkill(thisSkill);
                return;
			}
			// a command from the category menu is done at the prop found
			if (thisResource == null){
				thisResource = foundProp.GetComponent<ResourceInfo>();
			}
		}

		// see if a required tool is in inventory and has decent durability
		if(thisSkill.requiredTool != ProductsType.none){
			// Needs at least one whole unit of the tool; a total such as 0.5 counts as having no
			// tool.
			if (myGameManager.GetProductsTotal(thisSkill.requiredTool) < 1.0f){
				//can not do this, tell the player that they are missing a tool
				doingHumanSelect = false;
				myInputManager.doingInputGUI = false;
				myInputManager.DoNoToolForSkill(thisSkill);
				return;
			}
		}

		// special case - if skill is training childcare, remove all humans that are carrying a child
		if (thisSkill.skillCommandName.Contains("childcare")) {
			// get a list and scrub through it
			ArrayList skilledHumans = new ArrayList ();
			myGameManager.GetHumanControllersForSkill(thisSkill, skilledHumans);
			foreach(HumanController thisHuman in skilledHumans){
				if (!thisHuman.myHumanInfo.carryingChild){
					// only allow humans that are not carrying a child to be picked as childcare
					skilledHumanControllers.Add(thisHuman);
				}
			}
		}else{
			// otherwise, grab all the human controllers that have the skill - used self to build a list
			myGameManager.GetHumanControllersForSkill(thisSkill, skilledHumanControllers);
		}

		// found 1 or more matching humans
		if (skilledHumanControllers.Count > 0){
			// turn on selector mode
			doingHumanSelect = true;
			myInputManager.doingInputGUI = true;
			// Skill and resource are stored here because the panel's go callback runs later and
			// reads them back.
			thisCommandSkill = thisSkill;
			thisCommandResource = thisResource;

			// show panel for each one type
			if(thisSkill.skillCommandName.Contains("scoutPanel")){
				myInputManager.ShowHuntingSearchPanel(true, skilledHumanControllers);
			}else if(thisSkill.skillCommandName.Contains("deconstruct")){
				myInputManager.ShowHumanSelectPanel(true, skilledHumanControllers, false);
			} else if (thisSkill.type == SkillType.Gather && thisResource == null){
				myInputManager.ShowHumanSelectPanel(true, skilledHumanControllers, true);
			} else if (thisSkill.MultiHumanSelect){
				myInputManager.ShowHumanSelectPanel(true, skilledHumanControllers, true);
			}else {
				myInputManager.ShowHumanSelectPanel(true, skilledHumanControllers, false);
			}
		} else {
			// cannot do this, no humans with the correct skill
			// turn off command mode
			doingHumanSelect = false;
			myInputManager.doingInputGUI = false;
			// if it is the child care one, tell player they need to have adult skilled
			if (thisSkill.skillCommandName == "childcare"){
				myGameManager.DoInfoPopup(LocalStrings.PopupTitleStrings.warning,
				                          LocalStrings.PopupMainBodyStrings.warning_train_childcare, 
				                          LocalStrings.PopupFooterStrings.empty);
			} else {
				// tell player they have to train a human to do this
				myInputManager.DoNoSkilledHuman();
			}
		}

		// Categories close whether or not the command went ahead.
		CloseCategories();
	}

	/// <summary>
	/// Loads every asset under the Resources folder "SkillData"; assets that are not GameObjects or
	/// have no SkillData are skipped, and only skills with showInCommandMenu get a button.
	/// </summary>
	private void AddSkills(){
		Object[] prefabSkills = Resources.LoadAll("SkillData");
		if (prefabSkills.Length > 0) {
			for (int i = 0; i < prefabSkills.Length; i++) {
				Skills.Add(prefabSkills[i]);
			}
			//for each skill, create a command button in the correct menu
			for (int i = 0; i < Skills.Count; i++) {
				GameObject skillObject = Skills[i] as GameObject;
				if (skillObject) {
					SkillData thisSkill = skillObject.GetComponent<SkillData>();
					if (thisSkill && thisSkill.showInCommandMenu) {
						AddSkillToMenu(thisSkill);
					}
				}
			}
		}
	}


	/// <summary>
	/// Adds a button for a skill onto a resource's command object, in a grid of three columns laid
	/// out from index.
	/// </summary>
	public void AddCommandButtonToResource(ResourceInfo resource, SkillData thisSkill, int index){
		if (resource != null){
			if (thisSkill != null){

				GameObject thisCommandObject = Instantiate(Resources.Load("UI/CommandButtonTemplate"), Vector3.zero, Quaternion.identity) as GameObject;
				if (thisCommandObject) {
					thisCommandObject.transform.SetParent(resource.CommandButtonObject.transform);
					thisCommandObject.transform.localScale = menuButtonScale;
					if (index == 0){
						thisCommandObject.transform.localPosition = resource.CommandButtonObject.transform.localPosition;
					}else{
					Vector3 thisOffset = resource.CommandButtonObject.transform.localPosition;
					// Index 0 is handled above; other multiples of 3 keep the centre column,
					// remaining even indexes go 1.5 to the right and odd ones 1.5 to the left.
					// Index 4 lands right in the second row, 5 lands left.
					if (index %3 == 0){
						thisOffset.x = thisOffset.x ;
					}else if (index %2 == 0){
						thisOffset.x += 1.5f;
					}else{
						thisOffset.x -= 1.5f;
					}
					// Rows step up by 2.0 for every three indexes; from index 12 on there is no
					// row step, so those buttons overlap the first row.
					if (index < 3){
						thisOffset.y = thisOffset.y ;
					}else if (index < 6){
						thisOffset.y += 2.0f;
					}else if (index < 9){
						thisOffset.y += 4.0f;
					} else if (index < 12){
						thisOffset.y += 6.0f;
					}
					thisCommandObject.transform.localPosition = thisOffset;
					}
					CommandButton thisCommand = thisCommandObject.GetComponent<CommandButton>();
					if (thisCommand) {
						thisCommand.myCommandMenu = this;
						SpriteRenderer renderer = thisCommand.renderer as SpriteRenderer;
						renderer.sprite = thisSkill.ButtonSprite;
						thisCommand.SkillCategory = thisSkill.type;
						thisCommand.skillString = thisSkill.skillCommandName;
						thisCommand.mySkill = thisSkill;
						thisCommand.helpText.text = LocalStrings.GetSkillHelpStringForCurrentLanguage(thisSkill.helpString);
						thisCommand.unlockText.text = LocalStrings.GetSkillUnlockStringForCurrentLanguage(thisSkill.unlockString);
						thisCommand.SetEnabled(true);
						thisCommand.myResourceInfo = resource;
					}
				}
			}
		}
	}

	/// <summary>
	/// Appends the skill's button to the end of its category's chain, and breaks after the first
	/// category whose type matches.
	/// </summary>
	private void AddSkillToMenu(SkillData thisSkill){
		// for each category button
		for (int i = 0; i < MenuList.Count; i++) {
			CommandButton thisButton = MenuList[i] as CommandButton;
			// if its the right category
			if (thisButton.SkillCategory == thisSkill.type){
				// create command button and add to tree
				GameObject thisCommandObject = Instantiate(Resources.Load("UI/CommandButtonTemplate"), Vector3.zero, Quaternion.identity) as GameObject;
				if (thisCommandObject) {
					thisCommandObject.transform.parent = thisButton.gameObject.transform;
					Vector3 thisOffset = thisButton.gameObject.transform.position;
					thisOffset.x += 1.5f;
					thisCommandObject.transform.position = thisOffset;
					thisCommandObject.transform.localScale = thisSkill.ButtonScale;
					CommandButton thisCommand = thisCommandObject.GetComponent<CommandButton>();
					if (thisCommand) {
						thisCommand.myCommandMenu = this;
						// add to the list
						if (thisButton.nextButton == null) {
							thisButton.nextButton = thisCommand;
							// update x position with this
							thisCommand.openPosition.x = thisSkill.menuOrder * xButtonOffset;
						}else{
							CommandButton nextButton = thisButton.nextButton;
							while (nextButton){
								if (nextButton.nextButton == null){
									nextButton.nextButton = thisCommand;
									// update x position with this
									thisCommand.openPosition.x = thisSkill.menuOrder * xButtonOffset;
									break;
								}
								nextButton = nextButton.nextButton;
							}
						}

						SpriteRenderer renderer = thisCommand.renderer as SpriteRenderer;
						renderer.sprite = thisSkill.ButtonSprite;
						thisCommand.SkillCategory = thisSkill.type;
						thisCommand.skillString = thisSkill.skillCommandName;
						thisCommand.mySkill = thisSkill;
						thisCommand.helpText.text = LocalStrings.GetSkillHelpStringForCurrentLanguage(thisSkill.helpString);
						thisCommand.unlockText.text = LocalStrings.GetSkillUnlockStringForCurrentLanguage(thisSkill.unlockString);
						// New command buttons start disabled; TurnOnCommandForSkill turns them on.
						thisCommand.SetEnabled(false);
						break;
					}
				}
			}
		}
	}
	private void AddMenus(){
		// the order that se push the display them
		if (HuntMenu != null){
			CommandButton thisButton = HuntMenu.GetComponent<CommandButton>();
			// Every resource command button takes the hunt menu's scale; with no hunt menu it
			// stays at Vector3.one.
			menuButtonScale = HuntMenu.transform.localScale;
			if (thisButton){
				MenuList.Add(thisButton);
			}
		}
		if (BuildMenu != null){
			CommandButton thisButton = BuildMenu.GetComponent<CommandButton>();
			if (thisButton){
				MenuList.Add(thisButton);
			}
		}
		if (CraftMenu != null){
			CommandButton thisButton = CraftMenu.GetComponent<CommandButton>();
			if (thisButton){
				MenuList.Add(thisButton);
			}
		}
		if (GatherMenu != null){
			CommandButton thisButton = GatherMenu.GetComponent<CommandButton>();
			if (thisButton){
				MenuList.Add(thisButton);
			}
		}
		if (TendMenu != null){
			CommandButton thisButton = TendMenu.GetComponent<CommandButton>();
			if (thisButton){
				MenuList.Add(thisButton);
			}
		}


	}

	/// <summary>
	/// Hides the help text shown last so that only one help text is visible at a time.
	/// </summary>
	public void DisplayingHelpText(GameObject thisTextObject){
		// if text obj
		if(LastTextObject && LastTextObject.activeSelf){
			LastTextObject.SetActive(false);
		}
		// set new text
		LastTextObject = thisTextObject;
	}

	/// <summary>
	/// Craft and tend menus are not touched here.
	/// </summary>
	public void ShowCommandMenu(bool show){
		if (show){
			if (HuntMenu){
				HuntMenu.SetActive(true);
			}
			if (BuildMenu){
				BuildMenu.SetActive(true);
			}
			if (GatherMenu){
				GatherMenu.SetActive(true);
			}
		}else{
			if (HuntMenu){
				HuntMenu.SetActive(false);
			}
			if (BuildMenu){
				BuildMenu.SetActive(false);
			}
			if (GatherMenu){
				GatherMenu.SetActive(false);
			}
		}
	}

	public ArrayList GetLearnableSkillsForType(SkillType thisType){
		ArrayList learnableSkills = new ArrayList();
		// check all skills
		foreach(Object thisObject in Skills){
			// as in AddSkills, an asset in the folder that is not a GameObject is passed over
			GameObject thisPrefab = thisObject as GameObject;
			SkillData thisSkill = thisPrefab ? thisPrefab.GetComponent<SkillData>() : null;
			// if we find a matching skill that can be lerned
			if (thisSkill && thisSkill.type == thisType && thisSkill.learnable){
				// add to the list
				learnableSkills.Add(thisSkill);
			}
		}
		return learnableSkills;
	}

	/// <summary>
	/// Disables every category and hides all of its commands; TurnOnCommandForSkill shows them
	/// again one at a time.
	/// </summary>
	public void HideAllCommands(){
		// for each category button
		for (int i = 0; i < MenuList.Count; i++) {
			CommandButton thisButton = MenuList[i] as CommandButton;
			thisButton.SetEnabled (false);
			// go through each command in its menu
			CommandButton thisCommandButton = thisButton.nextButton;
			while (thisCommandButton != null){
				thisCommandButton.GoInactive();
				thisCommandButton.gameObject.SetActive(false);
				thisCommandButton = thisCommandButton.nextButton;
			}
		}
	}

	/// <summary>
	/// Shows the command for one skill, closed, and enables its category even when enable is false.
	/// </summary>
	public void TurnOnCommandForSkill(SkillData thisSkill, bool enable){
		// for each category button
		for (int i = 0; i < MenuList.Count; i++) {
			CommandButton thisMenu = MenuList[i] as CommandButton;
			// if thisSkill's category
			if (thisMenu.SkillCategory == thisSkill.type){
				// go through each command in its menu
				CommandButton thisCommandButton = thisMenu.nextButton;
				while (thisCommandButton != null){
					// turn on matching skill
					if (thisCommandButton.mySkill == thisSkill){

						thisCommandButton.GoInactive();
						thisCommandButton.gameObject.SetActive(true);
						thisCommandButton.SetEnabled(enable);
						thisMenu.SetEnabled(true);
						break;
					}
					thisCommandButton = thisCommandButton.nextButton;
				}
			}
		}
	}

	/// <summary>
	/// Returns null when no button in the skill's category chain holds this skill.
	/// </summary>
	public GameObject FindCommandButtonForSkill(SkillData thisSkill){
		GameObject thisCommandObject = null;
		// for each category button
		for (int i = 0; i < MenuList.Count; i++) {
			CommandButton thisMenu = MenuList[i] as CommandButton;
			// if thisSkill's category
			if (thisMenu.SkillCategory == thisSkill.type){
				// go through each command in its menu
				CommandButton thisCommandButton = thisMenu.nextButton;
				while (thisCommandButton != null){
					// turn on matching skill
					if (thisCommandButton.mySkill == thisSkill){
						thisCommandObject = thisCommandButton.gameObject;
						break;
					}
					thisCommandButton = thisCommandButton.nextButton;
				}
			}
		}
		return thisCommandObject;
	}
}
