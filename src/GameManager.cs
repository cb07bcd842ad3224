/*
 * Runs one persistent game controller for a tribe-survival level. A frame-driven clock advances
 * hours, days, weeks, seasons and years, and each day change culls dead humans and drives the
 * daily and weekly upkeep of food, fuel, heat, shelter, disease, freezing and spoilage. Stockpiles
 * live in float arrays indexed by enum casts, and each stock change recomputes a storage ratio and
 * may unlock props. Start restores counters from PlayerPrefs, humans from a shared XML save and
 * props from a per-level XML save, and OnApplicationQuit writes all three back. Hunting, tutorial,
 * popup and command-menu requests are relayed to scene components that Start looks up, so those
 * lookups must succeed before the relays are used.
 */
using UnityEngine;
using System.Collections;
using System.IO;
using UnityEngine.UI;
using System;
using System.Collections.Generic;

/// <summary>
/// Central singleton that owns the game clock, stockpiles, tribe and prop lists, and save/load. Each
/// level's copy takes over from the last one, so state saved before a level change is read again in
/// the new level's Start.
/// </summary>
public class GameManager : MonoBehaviour {
	
	/// <summary>
	/// Backing field for the instance property; Awake replaces it with the newest level's copy, so
	/// it points at the manager of the current scene.
	/// </summary>
	private static GameManager _instance;
	/// <summary>
	/// Calendar constants: a week is 3 days, DaysPerMonth is 12 days (four weeks), and a year is
	/// 156 days, which is 52 weeks of 3 days; GameUpdate wraps the day counter after day 156.
	/// </summary>
	private static int DaysPerWeek = 3;
	private static int DaysPerMonth = 12;
	public static int DaysPerYear = 156;
	
	/// <summary>
	/// First-time notice flags, one per flagged case in DoGameEventPopup; each is written to
	/// PlayerPrefs as 0 or 1 both when it fires and in SaveGameData, and LoadGameData restores it.
	/// </summary>
	private bool first_dangerous_animal_trigger;
	private bool first_fall_trigger;
	private bool first_flint_trigger;
	private bool first_hunt_trigger;
	private bool first_summer_trigger;
	private bool first_low_fire_trigger;
	private bool first_animal_rotted;
	
	/// <summary>
	/// Default calendar used when PlayerPrefs holds no saved values; day 61 falls in the spring
	/// band (days 33 to 71) of CheckSeason, and hours run from 1 to 24.
	/// </summary>
	private int currentWeek = 20;
	private int currentYear = 1;
	private int currentDay = 61;
	private int currentHour = 9;
	private GameSeason currentSeason = GameSeason.Spring;
	
	/// <summary>
	/// Accumulates scaled game seconds, and one game hour passes at 3600. With the default factor
	/// of 52 an hour takes 3600 / 52 ≈ 69 real seconds, so a 24-hour day takes about 27.7 real
	/// minutes; Start may replace the factor from the GameSpeed preference.
	/// </summary>
	private float gameTimeCounter = 0;
	public float gameTimeFactor = 52; 	// real time to game time factor
	
	// gamePaused needed to stop time counters
	private bool pauseGame = false;
	
	/// <summary>
	/// Flipped by ToggleGodMode and read back through GetGodMode.
	/// </summary>
	private bool godMode;
	
	// level specific, camera node setup
	private static CameraNode[] cameraNodes;
	
	/// <summary>
	/// Found in Awake, so the camera calls in DoFirstUpdate, LoadHumans and SetCampLocation depend
	/// on a CameraController being present in the loaded scene.
	/// </summary>
	private CameraController myCameraController;
	
	/// <summary>
	/// Set only while DayPassedMidnight walks the matching dead list, so HumanDied can route a
	/// death raised during that walk to the other list instead of changing the list being
	/// enumerated.
	/// </summary>
	private bool cullDeadHumansA = false;
	private bool cullDeadHumansB = false;

	private InputManager myInputManager;
	private CommandMenu myCommandMenu;
	private HudManager myHudManager;
	
	/// <summary>
	/// Remembered by DoWorldMapTravelDialog so HelpDudeTravelPanelGo can send the player to that
	/// button's level; travelDays is also read from the Travelling preference in LoadHumans and
	/// charged in DoFirstUpdate when above zero.
	/// </summary>
	private WorldMapButton requestingTravelButton;
	private int travelDays;

	// health probabilities
	public float RawFoodDiseaseChance = 0.05f;
	/// <summary>
	/// Weekly disease tuning: CheckForDiseaseFromShelter starts from LowShelterdDiseaseChance and
	/// adds the starving and injured penalties, with injured meaning health below
	/// InjuredDiseaseChanceThreshhold; RawFoodDiseaseChance is the flat roll for humans who ate raw
	/// food.
	/// </summary>
	public float LowShelterdDiseaseChance = 0.02f;
	public float StarvingDiseaseChancePenalty = 0.01f;
	public float InjuredDiseaseChancePenalty = 0.01f;
	public int InjuredDiseaseChanceThreshhold = 50;
	public int DiseaseDamage = 3;
	public int FreezingDamage = 5;

	// camera position for hunter notification
	private float hunterNotifyCameraX;
	
	// lists of objects in game
	public ArrayList humanControllers = new ArrayList();
	/// <summary>
	/// Tribe and animal registries. Humans leave only at midnight through the dead lists; animals
	/// are added without duplicates and leave through RemoveAnimalController.
	/// </summary>
	public ArrayList animalControllers = new ArrayList();
	
	// for repeat animal attacks, need to wait until frame is over to remove humans from list
	private ArrayList deadHumansA = new ArrayList();
	private ArrayList deadHumansB = new ArrayList();
	
	// game stats
	private float dailyFood;
	/// <summary>
	/// Fuel burned per day: ConsumeDaysOfFuel charges travelDays × FuelPerDay, and
	/// GetFuelPercentage aims for a month of it for each needed fire.
	/// </summary>
	public float FuelPerDay = 3;
	/// <summary>
	/// Ratios clamped to at most 1: shelterPercentage is tents over tents needed and heatPercentage
	/// is burning fires over fires needed, refreshed by UpdateShelter and UpdateHeat.
	/// </summary>
	private float shelterPercentage;
	private float heatPercentage;
	/// <summary>
	/// Holds the result of UpdateStoragePercentage; it can exceed 1, and DoTravellingStorageCost
	/// scales stock down only when it is below 1.
	/// </summary>
	private float storagePercentage;
	/// <summary>
	/// Last fires-needed count stored by GetFiresInfo, read by GetFuelPercentage.
	/// </summary>
	private float totalFires;		// based on tribe size
	
	public float AudioVolume = 1.0f;
	public float MusicVolume = 1.0f;
	
	/// <summary>
	/// Two-step freezing: the first under-heated week sets this and only warns, and the next
	/// under-heated week freezes humans and clears it again, so freezing hits at most every other
	/// week while heat stays short.
	/// </summary>
	private bool freezingFirstWarning = false;
	
	/// <summary>
	/// World position, with z zeroed, of a camera node near the camp; Start sets it from the
	/// starting camera position and SetCampLocation moves it when a tent is loaded. Babies spawn
	/// around it and the camera snaps to its x on the first update.
	/// </summary>
	private Vector3 campLocation = Vector3.zero;

	// weapon use counters, a weapon is used up when its counter reaches its max
	[HideInInspector] public int arrowUses = 0;
	/// <summary>
	/// Saved and restored through PlayerPrefs; UseWeapon consumes one product each time a counter
	/// reaches its max and then resets it.
	/// </summary>
	[HideInInspector] public int bowUses = 0;
	[HideInInspector] public int spearUses = 0;
	[HideInInspector] public int spearThrowerUses = 0;
		
	// resources the player has stored
	public float[] materials = new float[22];
	
	// products the player has gathered/made
	public float[] products = new float[12];
	
	// achievements
	public int[] achievementData = new int[14];

	/// <summary>
	/// Uses per item before UseWeapon removes one from products; with these values the fifth arrow
	/// use consumes one arrow and the tenth spear use one spear.
	/// </summary>
	public int arrowUsesMax = 5;
	public int bowUsesMax = 500;
	public int spearUsesMax = 10;
	public int spearThrowerUsesMax = 7;
	
	// one per propType
	public int[] propStatus = new int[11];

	// gotta save all these props in the game on QuitApplication
	public ArrayList gameProps = new ArrayList();
	
	// objects that need a sprite change based on the time of year
	public ArrayList seasonalObjects = new ArrayList();
	/// <summary>
	/// SeasonalObject and ResourceInfo entries whose sprites UpdateSeason sets for the current
	/// season at Start and at each season change.
	/// </summary>
	public ArrayList seasonalResources = new ArrayList();
	
	// cave specific
	public bool levelCaveBonus = false;
	/// <summary>
	/// Registered by RegisterCaveNode. When any tent lies inside it, CheckCaveBonus sets
	/// levelCaveBonus, which halves the fires and shelters needed.
	/// </summary>
	public CaveNode levelCaveNode;
	
	// used for ambushing, only stores this list during ambush setup
	private ArrayList HuntingParty = new ArrayList();
	
	/// <summary>
	/// Persisted under the GameScore key; AddToGameScore adds to it.
	/// </summary>
	private int gameScore = 0;
	
	// used during ambush setup to sync up the humans getting to their ambush spots
	private int AmbushHuntersWaiting = 0;
	
	// set when camera traversal is working
	private bool firstUpdateNeeded = true;
	
	// just for kicks
	private DateTime GameStarted;
	
	// tutorial meat and potatoes
	private bool doingTutorial = false;
	/// <summary>
	/// Reached through null-checked tutorial relays, except in RemoveProp, which calls it whenever
	/// doingTutorial is true.
	/// </summary>
	public TutorialManager myTutorialManager;

	// just a bank of achievements for the HUD to sort through
	public Achievement[] achievements;

	
	//+++ Unity Methods
	
	// enforcing singleton pattern
	public static GameManager instance
	{
		// Falls back to searching the scene when Awake has not run yet, and marks the found object
		// to survive level loads.
		get {
			if(_instance == null) {
				_instance = FindObjectOfType<GameManager>();
				DontDestroyOnLoad(_instance.gameObject);   // forces instance to be for many scenes, even at home
			}
			return _instance;
		}
	}

	//+++ Unity Methods

	void Awake() 
	{
		// The first instance claims the singleton and is kept through the next scene load. The
		// GameManager of the newly loaded level destroys it and takes over, so its own Start loads
		// the saved game for that level. Both find the camera controller of the scene being loaded.
		if (_instance == null) {
			
			_instance = this;
			myCameraController = FindObjectOfType<CameraController>();
			doingTutorial = false;
			
			DontDestroyOnLoad(gameObject);
		}
		else {
			myCameraController = FindObjectOfType<CameraController>();
			doingTutorial = false;
			
			if(this != _instance) {		// the last level's instance: this level's copy takes over
				Destroy(_instance.gameObject);
				_instance = this;
				DontDestroyOnLoad(gameObject);
			}
		}
	}
	
	/// <summary>
	/// Pauses first so GameUpdate stops advancing time while state is written, then saves counters,
	/// props and humans.
	/// </summary>
	void OnApplicationQuit() 
	{
		pauseGame = true;
		print("Saving Game");
		SaveGame();
		print("Save Game complete");
	}
	
	//? Called after all objects are initialized, safer for dependencies between them
	void Start () 
	{
		// Order matters: PlayerPrefs counters load before CheckLevelsVisited and before the
		// calendar drives CheckSeason; the camp location is set before LoadProps so a loaded tent
		// can move it; humans load before SetDailyFoodAmount sums their needs; and UpdateShelter
		// and UpdateHeat run after LoadProps so they count the restored tents and fires.
		float startTime = Time.realtimeSinceStartup;
		
		LoadGameData();
		
		cameraNodes = FindObjectsOfType(typeof(CameraNode)) as CameraNode[];
		myInputManager = FindObjectOfType(typeof(InputManager)) as InputManager;
		myCommandMenu = FindObjectOfType (typeof(CommandMenu)) as CommandMenu;
		myHudManager = FindObjectOfType(typeof(HudManager)) as HudManager;
		
		// Runs before any save of this level in the session, so a missing level XML file counts as
		// a first visit.
		CheckLevelsVisited();
		
		Vector3 cameraPos = myCameraController.GetStartingCameraPosition();
		cameraPos.z = 0;
		campLocation = cameraPos;
		
		storagePercentage = UpdateStoragePercentage();

		LoadHumans();
		LoadProps();

		dailyFood = SetDailyFoodAmount();
		
		// Stored preferences override the inspector defaults; missing keys leave the defaults in
		// place.
		if(PlayerPrefs.HasKey("AudioVolume")) {
			AudioVolume = PlayerPrefs.GetFloat("AudioVolume");
		}
		if(PlayerPrefs.HasKey("MusicVolume")) {
			MusicVolume = PlayerPrefs.GetFloat("MusicVolume");
		}
		if(PlayerPrefs.HasKey("GameSpeed")) {
			gameTimeFactor = PlayerPrefs.GetFloat("GameSpeed");
		}
		
		currentSeason = CheckSeason();
		UpdateSeason();
		
		UpdateShelter();
		UpdateHeat();
		
		print("GameManager start");
		print(Time.realtimeSinceStartup - startTime);
	}
	
	// Update is called once per frame
	void Update () 
	{
		GameUpdate();
	}
	//--- Unity Methods
	
	//-- Game handling methods
	
	/// <summary>
	/// Does the first update.
	/// </summary>
	private void DoFirstUpdate() 
	{
		// Runs on the first unpaused frame instead of in Start, after humans and stock are loaded.
		// Travel costs are charged only for a positive travelDays; LoadHumans leaves it at 0 with
		// no Travelling key and at -1 once a trip has been used up.
		if(travelDays > 0) {
			DoTravellingFoodFuelCost();
			DoTravellingStorageCost();
		}
		// RegisterCaveNode does not recompute the bonus itself, so this call picks up a cave node
		// registered after the props were added.
		myCameraController.snapToXPos(campLocation.x);
		CheckCaveBonus();

	}
	
	/// <summary>
	/// Game Update method called once a frame, checks for day change, yearly check, and time stuff
	/// </summary>
	private void GameUpdate() 
	{
		
		// Pausing halts the clock and also holds back DoFirstUpdate.
		if(!pauseGame) {
			if(firstUpdateNeeded) {
				DoFirstUpdate();
				firstUpdateNeeded = false;
			}

			// Only one hour can pass per frame, and the counter is reset to 0 rather than reduced
			// by 3600, so time beyond the hour in that frame is dropped.
			gameTimeCounter += Time.deltaTime * gameTimeFactor;
			if(gameTimeCounter >= 3600) {		// it passed an hour of game
				
				currentHour++;
				// Hours count 1 to 24; reaching 25 rolls to the next day, and the hour is set back
				// to 1 at the end of this block.
				if(currentHour >= 25) {			// it passed a day of game
					
					// The day is incremented before DayPassedMidnight, so the weekly check there
					// sees the new day; on the year rollover it sees 157, which is not a multiple
					// of 3.
					currentDay++;
					DayPassedMidnight();
				
					// Week = (day - 1) / 3 + 1 with integer division: day 7 gives 6 / 3 + 1 = 3,
					// day 4 gives 2, and days 1 to 3 take the else branch as week 1.
					if(currentDay >= (DaysPerWeek + 1)) {		// need to start new WEEK here
						currentWeek = ((currentDay - 1) / DaysPerWeek + 1);
					}
					else {
						currentWeek = 1;
					}
					
					// Day 157 wraps to day 1 of the next year.
					if(currentDay >= (DaysPerYear + 1)) {
						currentDay = 1;
						currentWeek = 1;
						currentYear++;
						YearlyCheck();
					}
                
                	// The season is recomputed from the day every game day. The first-summer and
                	// first-fall notices show only once because DoGameEventPopup checks their
                	// persisted flags, while DoSeasonPopup shows at every change.
                	GameSeason newSeason = CheckSeason();
	                if(newSeason != currentSeason) {
						currentSeason = newSeason;
						if(currentSeason == GameSeason.Summer) {
							DoGameEventPopup(GameEventNotify.first_summer);
						}
						else if(currentSeason == GameSeason.Fall) {
							DoGameEventPopup(GameEventNotify.first_fall);
						}
						DoSeasonPopup();
						UpdateSeason();
					}
					
					currentHour = 1;
				}
				
				gameTimeCounter = 0;
			}
			
		}
		
	}
	
	public bool IsPaused() {
		return pauseGame;
	}
	
	/// <summary>
	/// Toggles pause, except that unpausing is refused while the ambush target panel is open;
	/// DoHuntingAmbush and CancelHuntingAmbush clear the pause on that path.
	/// </summary>
	public void PauseGameHudCommand() {
		if(!pauseGame) {
			pauseGame = true;
		}
		else {
			if(!myInputManager.humanAmbushSelectPanel.activeSelf) {
				pauseGame = false;
			}
		}
	}
	
	public void PauseGame() {
		if(!pauseGame) {
			pauseGame = true;
		}
	}
	
	// achievements, keep track of what levels you've discovered
	public void CheckLevelsVisited() {
		
		// The first level, sceneOne, never counts. For other levels, the absence of the level's
		// prop file under persistentDataPath/Data counts as a first visit and raises the
		// levels-visited achievement, plus a second achievement for the a13_lascaux scene.
		if(Application.loadedLevelName != "sceneOne") {
		
			string identifier = Application.loadedLevelName;
			string fileName = Application.persistentDataPath+"//Data//"+ identifier +".xml";
			
			if(!File.Exists(fileName)) {
				IncrementAchievement(LocalStrings.AchievementID.ACH_levelsVisited, 1);
				
				if(Application.loadedLevelName == "a13_lascaux") {
					IncrementAchievement(LocalStrings.AchievementID.ACH_visitLascaux, 1);
				}
			}
		}
	}

	/// <summary>
	/// Maps the day to a season in 39-day bands: days 1 to 32 winter, 33 to 71 spring, 72 to 110
	/// summer, 111 to 149 fall, and 150 to 156 winter again, so winter spans the turn of the year.
	/// </summary>
	public GameSeason CheckSeason() 
	{
		GameSeason season = GameSeason.Summer;
		
		if(currentDay < 33) {
			season = GameSeason.Winter;
		}
		else if(currentDay < 72) {
			season = GameSeason.Spring;
		}
		else if(currentDay < 111) {
			season = GameSeason.Summer;
		}
		else if(currentDay < 150) {
			season = GameSeason.Fall;
		}
		else {
			season = GameSeason.Winter;
		}
		return season;
	}
	
	
	/// <summary>
	/// GameUpdate calls this only when the season changes, so one info popup is shown per new
	/// season.
	/// </summary>
	void DoSeasonPopup() 
	{
		if(currentSeason == GameSeason.Fall) {
			DoInfoPopup(LocalStrings.PopupTitleStrings.info, LocalStrings.PopupMainBodyStrings.info_fall_season, LocalStrings.PopupFooterStrings.empty);
		}
		else if(currentSeason == GameSeason.Spring) {
			DoInfoPopup(LocalStrings.PopupTitleStrings.info, LocalStrings.PopupMainBodyStrings.info_spring_season, LocalStrings.PopupFooterStrings.empty);				
		}
		else if(currentSeason == GameSeason.Summer) {
			DoInfoPopup(LocalStrings.PopupTitleStrings.info, LocalStrings.PopupMainBodyStrings.info_summer_season, LocalStrings.PopupFooterStrings.empty);
		}
		else if(currentSeason == GameSeason.Winter) {
			DoInfoPopup(LocalStrings.PopupTitleStrings.info, LocalStrings.PopupMainBodyStrings.info_winter_season, LocalStrings.PopupFooterStrings.empty);
		}
	}
	
	/// <summary>
	/// serializes the user data that needs persisting through a session
	/// </summary>
	public void SaveGame() 
	{
		// The three writers are independent: counters go to PlayerPrefs, props to the level's XML
		// file and humans to the shared humanData file.
		SaveGameData();
		SaveProps();
		SaveHumans();
	}
	
	public void SaveGameData() 
	{
		// materials
		for(int i = 0; i < materials.Length; i++) {
			// Keys are the enum member name of each index; an index with no named member converts
			// to its digits, so the array sizes and the enums must stay in step for LoadGameData
			// to read the same keys.
			PlayerPrefs.SetFloat( ((ResourceMaterial)i).ToString(), materials[i] );
		}
		
		// products
		for(int i = 0; i < products.Length; i++) {
			PlayerPrefs.SetFloat( ((ProductsType)i).ToString(), products[i] );
		}		

		// props
		for(int i = 0; i < propStatus.Length; i++) {
			PlayerPrefs.SetInt( ((PropsType)i).ToString(), propStatus[i] );
		}		
		
		// achievements
		for(int i = 0; i < achievementData.Length; i++) {
			PlayerPrefs.SetInt( ((LocalStrings.AchievementID)i).ToString(), achievementData[i] );
		}

			
		PlayerPrefs.SetInt("CurrentWeek", currentWeek);
		PlayerPrefs.SetInt("CurrentYear", currentYear);
		PlayerPrefs.SetInt("CurrentDay", currentDay);
		PlayerPrefs.SetInt("CurrentHour", currentHour);
		
		PlayerPrefs.SetInt("GameScore", gameScore);
		
		PlayerPrefs.SetInt("ArrowUses", arrowUses);
		PlayerPrefs.SetInt("BowUses", bowUses);
		PlayerPrefs.SetInt("SpearUses", spearUses);
		PlayerPrefs.SetInt("SpearThrowerUses", spearThrowerUses);
		
		// Writes a per-level int under the scene name: 5 when the level's cave node is discovered,
		// 1 when it has one that is not, and 0 without a cave node.
		if(levelCaveNode != null) {
			if(levelCaveNode.IsDiscovered()) {
				PlayerPrefs.SetInt(Application.loadedLevelName, 5);
			}
			else {
				PlayerPrefs.SetInt(Application.loadedLevelName, 1);
			}
		}
		else {		
			PlayerPrefs.SetInt(Application.loadedLevelName, 0);
		}

		// kinda a hack...
		if(first_dangerous_animal_trigger) {
			PlayerPrefs.SetInt("first_dangerous_animal_trigger", 1);
		}
		else {
			PlayerPrefs.SetInt("first_dangerous_animal_trigger", 0);
		}
		
		if(first_fall_trigger) {
			PlayerPrefs.SetInt("first_fall_trigger", 1);
		}
		else {
			PlayerPrefs.SetInt("first_fall_trigger", 0);
		}		
		
		if(first_flint_trigger) {
			PlayerPrefs.SetInt("first_flint_trigger", 1);
		}
		else {
			PlayerPrefs.SetInt("first_flint_trigger", 0);
		}		
		
		if(first_hunt_trigger) {
			PlayerPrefs.SetInt("first_hunt_trigger", 1);
		}
		else {
			PlayerPrefs.SetInt("first_hunt_trigger", 0);
		}		
		
		if(first_summer_trigger) {
			PlayerPrefs.SetInt("first_summer_trigger", 1);
		}
		else {
			PlayerPrefs.SetInt("first_summer_trigger", 0);
		}
		
		if(first_low_fire_trigger) {
			PlayerPrefs.SetInt("first_low_fire_trigger", 1);
		}
		else {
			PlayerPrefs.SetInt("first_low_fire_trigger", 0);
		}
		
		if(first_animal_rotted) {
			PlayerPrefs.SetInt("first_animal_rotted", 1);
		}
		else {
			PlayerPrefs.SetInt("first_animal_rotted", 0);
		}
		
		// PlayerPrefs.Save writes the values to disk now rather than waiting for the application
		// to quit.
		PlayerPrefs.Save();
	}
	
	//! This one is using new XML file methods
	public void SaveProps() 
	{
		// Writes each runtime-built prop of the scene as a PropItemData list to a file named after
		// the level.
		string levelName = Application.loadedLevelName;
		
		// doing new xml level save method
		string fileData = string.Empty;
		List<PropItemData> propsSaveList = new List<PropItemData>();   // we're constructing a list of entity details here
		{// dummy check
			// A dummy entry is always written first, so even a level with no built props
			// serializes a non-empty list; LoadProps skips any entry named dummy.
			PropItemData dummy = new PropItemData();
			dummy._iProp.prefabName = "dummy";
			dummy._iProp.xPos = 0;
			dummy._iProp.yPos = 0;
			dummy._iProp.zPos = 0;
			dummy._iProp.xScale = 0;
			dummy._iProp.yScale = 0;
			dummy._iProp.zScale = 0;
			dummy._iProp.specialCommand = "none";

			propsSaveList.Add (dummy);
		}
		if(gameProps.Count > 0) {
			foreach(GameObject thisProp in gameProps) {
				if(thisProp) {
					ResourceInfo thisResource = thisProp.GetComponent<ResourceInfo>();
					if(thisResource) {

						// Props flagged placedInLevel are left out, and so are cook props, because
						// LoadProps rebuilds one for each fire whose command text contains
						// hasCooking.
						if(!thisResource.placedInLevel && thisResource.propsClass != PropsType.prop_cook) {
							PropItemData propSaveData = new PropItemData();
							propSaveData._iProp.xPos = thisProp.transform.position.x;
							propSaveData._iProp.yPos = thisProp.transform.position.y;
							propSaveData._iProp.zPos = thisProp.transform.position.z;
							propSaveData._iProp.xScale = thisProp.transform.localScale.x;
							propSaveData._iProp.yScale = thisProp.transform.localScale.y;
							propSaveData._iProp.zScale = thisProp.transform.localScale.z;
							
							// check if prefab name has added Clone string, remove it
							if(thisProp.name.Contains("(Clone)")) {
								// Instantiated objects carry a (Clone) suffix; cutting at the
								// first '(' turns campfire(Clone) into campfire, the name
								// LoadProps loads from ResourceInfo/SavedProps.
								string newName = thisProp.name.Remove(thisProp.name.IndexOf("("));
								propSaveData._iProp.prefabName = newName;
							}
							else {
								propSaveData._iProp.prefabName = thisProp.name;
							}
							
							// A fire's specialCommand holds lit, low or unlit from the last
							// GetFiresInfo; the hasCooking marker is appended to the live
							// ResourceInfo field itself before it is copied into the save entry.
							if(thisResource.propsClass == PropsType.prop_fire) {		// special command alteration
								if(thisResource.fireHasCooking) {
									thisResource.specialCommand += " hasCooking";
								}
							}

							propSaveData._iProp.specialCommand = thisResource.specialCommand;
							
							propsSaveList.Add(propSaveData); // add the item to our list
						}
					}
				}
			}
		}
		
		// serialize the list
		fileData = XMLSerializer.SerializeObject(propsSaveList);
		
		// write the string to a file
		SavedGameData.instance.DoSaveFileData(levelName, fileData);
	}

	//! this one is using new XML file methods
	public void SaveHumans() {
		
		// With no humans nothing is written, so the previous humanData file stays in place.
		if(humanControllers.Count > 0) {
			// One file serves every level, so the tribe carries across levels, while props are
			// saved per level.
			string saveName = "humanData";
			string fileData = string.Empty;
			List<HumanSaveData> humansSaveList = new List<HumanSaveData>(); // we're constructing a list of entity details here
	
			foreach(HumanController thisHuman in humanControllers) {
				
				HumanSaveData humanSaveData = new HumanSaveData();
				humanSaveData._iData.Name = thisHuman.myHumanInfo.Name;
				humanSaveData._iData.sex = (int)thisHuman.myHumanInfo.sex;
				humanSaveData._iData.age = thisHuman.myHumanInfo.age;
				humanSaveData._iData.health = thisHuman.myHumanInfo.health;
				humanSaveData._iData.freezing = thisHuman.myHumanInfo.freezing ? 1 : 0;
				humanSaveData._iData.starving = thisHuman.myHumanInfo.starving ? 1 : 0;
				humanSaveData._iData.diseased = thisHuman.myHumanInfo.diseased ? 1 : 0;
				humanSaveData._iData.carryingChild = thisHuman.myHumanInfo.carryingChild ? 1 : 0;
				humanSaveData._iData.carriedChildName = thisHuman.myHumanInfo.carriedChildName;
				humanSaveData._iData.lastBirthingYear = thisHuman.myHumanInfo.lastBirthingYear;
				humanSaveData._iData.birthDay = thisHuman.myHumanInfo.birthDay;
				humanSaveData._iData.myWeapon = (int)thisHuman.myHumanInfo.myWeapon;
					
				humanSaveData._iData.xPos = thisHuman.gameObject.transform.position.x;
				humanSaveData._iData.yPos = thisHuman.gameObject.transform.position.y;
				humanSaveData._iData.zPos = thisHuman.gameObject.transform.position.z;
				
				// Each skill is stored by its asset name plus level, experience and training and
				// teaching days, so LoadHumans can reload the asset from SkillData and rebuild it
				// through AddNewSkill.
				if(thisHuman.myHumanInfo.skills.Length > 0) {
					humanSaveData._iData.skillsArray = new HumanSaveData.SkillSaveData[thisHuman.myHumanInfo.SkillsList.Count];
					for(int i = 0; i < thisHuman.myHumanInfo.SkillsList.Count; i++) {
						SkillDataItem thisSkillItem = thisHuman.myHumanInfo.SkillsList[i] as SkillDataItem;
						
						humanSaveData._iData.skillsArray[i].SkillPrefabName = thisSkillItem.thisSkill.name;
						humanSaveData._iData.skillsArray[i].SkillLevel = thisSkillItem.skillLevel;
						humanSaveData._iData.skillsArray[i].SkillExperience = thisSkillItem.skillExperience;
						humanSaveData._iData.skillsArray[i].TrainingDaysLeft = thisSkillItem.TrainingDaysLeft;
						humanSaveData._iData.skillsArray[i].TeachingDaysLeft = thisSkillItem.TeachingDaysLeft;
					}
				}

				humansSaveList.Add(humanSaveData); // add the item to our list
			}
	
			// serialize the list
			fileData = XMLSerializer.SerializeObject(humansSaveList);
			
			// write the string to a file
			SavedGameData.instance.DoSaveFileData(saveName, fileData);
	
		} // else it should show spawn again
	}
	
	//! this one is using new XML file methods
	void LoadHumans() {
		// level saving via xml file/serializer
		string saveName = "humanData";		// specific name needed here for all levels
		// Restores the tribe from the shared humanData file; without that file a fresh tribe comes
		// from the scene's TribeSpawner.
		string fileData = string.Empty;
		List<HumanSaveData> humansSaveList = new List<HumanSaveData>(); 
		
		if(File.Exists(Application.persistentDataPath+"//Data//"+saveName+".xml")) {
			bool spawnByCamera = false;
			Vector3 cameraTravelLocation = Vector3.zero;
			
			// A Travelling value of 0 or more is the trip length in days; it is consumed by
			// writing -1 back at once, so reloading this level does not charge the trip or scatter
			// the tribe again.
			if(PlayerPrefs.HasKey("Travelling")) {
				travelDays = PlayerPrefs.GetInt("Travelling");
				if(travelDays >= 0) {
					PlayerPrefs.SetInt("Travelling", -1);
					PlayerPrefs.Save();

					// After travel, humans are placed around this level's starting camera position
					// instead of at their saved positions.
					cameraTravelLocation = myCameraController.GetStartingCameraPosition();
					spawnByCamera = true;
				}
			}
			else {
				travelDays = 0;
			}
			
			fileData = SavedGameData.instance.GetSaveFileData(saveName);
			// An empty save string skips loading without spawning a new tribe either.
			if(fileData.Length > 0) {
				humansSaveList = (List<HumanSaveData>)XMLSerializer.DeserializeObject(fileData, typeof(List<HumanSaveData>));
				if(humansSaveList != null) {
					foreach(HumanSaveData thisHuman in humansSaveList) {
						// Each human starts from the generic blank character prefab, and its saved
						// name, state, weapon and skills are copied onto its HumanInfo.
						GameObject newHumanObj = Instantiate(Resources.Load ("Humans/characters/blank"), Vector3.zero, Quaternion.identity) as GameObject;
						if(newHumanObj) {
							
							HumanInfo newHuman = newHumanObj.GetComponent<HumanInfo>();
							if(newHuman) {
								newHuman.Name = thisHuman._iData.Name;
								newHuman.sex = (Gender)thisHuman._iData.sex;
								newHuman.age = thisHuman._iData.age;
								newHuman.health = thisHuman._iData.health;
								if(thisHuman._iData.freezing == 1) {
									newHuman.freezing = true;
								}
								else {
									newHuman.freezing = false;
								}
								if(thisHuman._iData.starving == 1) {
									newHuman.starving = true;
								}
								else {
									newHuman.starving = false;
								}
								if(thisHuman._iData.diseased == 1) {
									newHuman.diseased = true;
								}
								else {
									newHuman.diseased = false;
								}
								if(thisHuman._iData.carryingChild == 1) {
									newHuman.carryingChild = true;
								}
								else {
									newHuman.carryingChild = false;
								}
								
								newHuman.carriedChildName = thisHuman._iData.carriedChildName;
								newHuman.lastBirthingYear = thisHuman._iData.lastBirthingYear;
								newHuman.birthDay = thisHuman._iData.birthDay;
								newHuman.myWeapon = (WeaponType)thisHuman._iData.myWeapon;
								
								Vector3 newPosition;
								if(spawnByCamera) {		// human new location setup
									
									int counter = 0;
									// The first try lies within 3 units left or right and from 3
									// below to 1 above the camera point; up to ten retries widen x
									// to 5 units. If no try lands on the NavMesh2D, the last one
									// is used anyway.
									newPosition.x = cameraTravelLocation.x + UnityEngine.Random.Range( -3f, 3f);
									newPosition.y = cameraTravelLocation.y + UnityEngine.Random.Range( -3f, 1f);
									newPosition.z = cameraTravelLocation.z; 
									
									while(!NavMesh2D.IsPointInNavMesh(newPosition) && counter < 10) {		// try to check repeatedly here until a valid location is found
										counter++;
										
										newPosition.x = cameraTravelLocation.x + UnityEngine.Random.Range( -5f, 5f);
										newPosition.y = cameraTravelLocation.y + UnityEngine.Random.Range( -3f, 1f);
										newPosition.z = cameraTravelLocation.z; 
									}
									
								}
								else {
									newPosition.x = thisHuman._iData.xPos;
									newPosition.y = thisHuman._iData.yPos;
									newPosition.z = thisHuman._iData.zPos;
								}
								
								if(thisHuman._iData.skillsArray != null && thisHuman._iData.skillsArray.Length > 0) {
									
									// Skills whose asset cannot be loaded from SkillData are
									// skipped.
									newHuman.skills = new SkillData[thisHuman._iData.skillsArray.Length];
									
									for(int i = 0; i < thisHuman._iData.skillsArray.Length; i++) {
										// construct skillList from prefabName, use it to setup each skill
										string prefabString = "SkillData/"+ thisHuman._iData.skillsArray[i].SkillPrefabName;
										SkillData loadedSkill = Resources.Load<SkillData>(prefabString);
										if(loadedSkill) {
											newHuman.AddNewSkill(loadedSkill, thisHuman._iData.skillsArray[i].SkillLevel, thisHuman._iData.skillsArray[i].SkillExperience, thisHuman._iData.skillsArray[i].TrainingDaysLeft, thisHuman._iData.skillsArray[i].TeachingDaysLeft);
										}
									}
								}
								
								TribeSpawner.SpawnerSetupHuman(newHuman, newPosition, true);
							}
						}
					}
					// A carried baby finds its carer again by name, so it follows them as after its birth.
					foreach(HumanController carer in humanControllers) {
						foreach(HumanController baby in humanControllers) {
							if(baby.isBaby && baby.myHumanInfo.Name == carer.myHumanInfo.carriedChildName) {
								baby.myMom = carer.gameObject;
							}
						}
					}
				}
			}
		}
		else {
			
			// No humanData file means a new game, so the scene's spawner builds the starting
			// tribe.
			TribeSpawner myTribeSpawner = FindObjectOfType<TribeSpawner>();
			if(myTribeSpawner) {
				myTribeSpawner.SpawnTribe();			
			}
			else {
				print("No tribe spawner, something is wrong");
			}
		}
	}
	
	void LoadGameData() 
	{
		// materials
		for(int i = 0; i < materials.Length; i++) {
			// Only saved keys overwrite the arrays, so a slot with no key keeps its inspector
			// value.
			if(PlayerPrefs.HasKey(((ResourceMaterial)i).ToString())) {
				materials[i] = PlayerPrefs.GetFloat( ((ResourceMaterial)i).ToString());
			}
		}
		
		// products
		for(int i = 0; i < products.Length; i++) {
			if(PlayerPrefs.HasKey(((ProductsType)i).ToString())) {
				products[i] = PlayerPrefs.GetFloat( ((ProductsType)i).ToString());
			}
		}
		
		// props
		for(int i = 0; i < propStatus.Length; i++) {
			if(PlayerPrefs.HasKey(((PropsType)i).ToString())) {
				propStatus[i] = PlayerPrefs.GetInt ( ((PropsType)i).ToString() );
			}

			// Prop types 1 and 10 are forced to unlocked on every load, whatever was saved.
			if(i == 1 || i == 10)  {
				propStatus[i] = 1;
			}
		}
		
		// achievements
		for(int i = 0; i < achievementData.Length; i++) {
			if(PlayerPrefs.HasKey(((LocalStrings.AchievementID)i).ToString())) {
				achievementData[i] = PlayerPrefs.GetInt( ((LocalStrings.AchievementID)i).ToString());
			}
		}
		
		// temps
		if(PlayerPrefs.HasKey("CurrentWeek")) {
			currentWeek = PlayerPrefs.GetInt("CurrentWeek");
		}
		if(PlayerPrefs.HasKey("CurrentYear")) {
			currentYear = PlayerPrefs.GetInt("CurrentYear");
		}
		if(PlayerPrefs.HasKey("CurrentDay")) {
			currentDay = PlayerPrefs.GetInt("CurrentDay");
		}
		if(PlayerPrefs.HasKey("CurrentHour")) {
			currentHour = PlayerPrefs.GetInt("CurrentHour");
		}
		if(PlayerPrefs.HasKey("GameScore")) {
			gameScore = PlayerPrefs.GetInt("GameScore");
		}
		
		// weapon wear, as SaveGameData writes it
		arrowUses = PlayerPrefs.GetInt("ArrowUses");
		bowUses = PlayerPrefs.GetInt("BowUses");
		spearUses = PlayerPrefs.GetInt("SpearUses");
		spearThrowerUses = PlayerPrefs.GetInt("SpearThrowerUses");
		
		// first instance notifications
		if(PlayerPrefs.GetInt("first_dangerous_animal_trigger") == 0) {
			first_dangerous_animal_trigger = false;
		}
		else {
			first_dangerous_animal_trigger = true;
		}
		
		if(PlayerPrefs.GetInt("first_fall_trigger") == 0) {
			first_fall_trigger = false;
		}
		else {
			first_fall_trigger = true;
		}
		
		if(PlayerPrefs.GetInt("first_flint_trigger") == 0) {
			first_flint_trigger = false;
		}
		else {
			first_flint_trigger = true;
		}
		
		if(PlayerPrefs.GetInt("first_hunt_trigger") == 0) {
			first_hunt_trigger = false;
		}
		else {
			first_hunt_trigger = true;
		}
		
		if(PlayerPrefs.GetInt("first_summer_trigger") == 0) {
			first_summer_trigger = false;
		}
		else {
			first_summer_trigger = true;
		}
		
		if(PlayerPrefs.GetInt("first_low_fire_trigger") == 0) {
			first_low_fire_trigger = false;
		}
		else {
			first_low_fire_trigger = true;
		}
		
		if(PlayerPrefs.GetInt("first_animal_rotted") == 0) {
			first_animal_rotted = false;
		}
		else {
			first_animal_rotted = true;
		}
	}
	
	//! This method is using new XML data
	void LoadProps() 
	{
		// Recreates the runtime props saved for this level, restoring fire states and cooking
		// stations, and registers each through AddProp, which also refreshes the cave bonus,
		// shelter and heat.
		string levelName = Application.loadedLevelName;
		string fileData = string.Empty;
		
		List<PropItemData> allPropsData = new List<PropItemData>();
		
		fileData = SavedGameData.instance.GetSaveFileData(levelName);
		if(fileData.Length > 0) {
			allPropsData = (List<PropItemData>)XMLSerializer.DeserializeObject(fileData, typeof(List<PropItemData>));
			if(allPropsData != null) {
				foreach(PropItemData thisProp in allPropsData) {
					if(thisProp._iProp.prefabName == "dummy") {
						// don't load
					}
					else {
						Vector3 newPosition;
						newPosition.x = thisProp._iProp.xPos;
						newPosition.y = thisProp._iProp.yPos;
						newPosition.z = thisProp._iProp.zPos;
						Vector3 newScale;
						newScale.x = thisProp._iProp.xScale;
						newScale.y = thisProp._iProp.yScale;
						newScale.z = thisProp._iProp.zScale;
												
						// Prefab names come from SaveProps with the (Clone) suffix removed; a name
						// that no longer loads gives null and the entry is dropped.
						string prefabString = "ResourceInfo/SavedProps/"+ thisProp._iProp.prefabName;
						
						GameObject newRL = Instantiate(Resources.Load (prefabString), Vector3.zero, Quaternion.identity) as GameObject;	
						if(newRL) {
							newRL.transform.position = newPosition;
							newRL.transform.localScale = newScale;
							
							// Sorting order is (1 - viewport y) × 10000, so objects lower on
							// screen draw on top: viewport y 0.25 gives 7500 and y 0.75 gives
							// 2500. A NaN viewport y skips sorting and the ResourceInfo restore,
							// but the prop is still added.
							Vector3 flipSpit = Camera.main.WorldToViewportPoint(newRL.transform.position);
							if(!float.IsNaN(flipSpit.y)) {
								Renderer rendy = newRL.GetComponentInChildren<Renderer>();
								if(rendy) {
									rendy.sortingOrder = (int)((1 - flipSpit.y)*10000);
								}
								
								ResourceInfo info = newRL.GetComponentInChildren<ResourceInfo>();
								if(info) {
									// The saved command text is restored before the fire checks
									// read it, and command buttons are built for each loaded prop.
									info.specialCommand = thisProp._iProp.specialCommand;
									CreateCommandButtons(info);
									// A loaded tent moves the camp to its camera node; with
									// several tents the last one loaded wins.
									if(info.propsClass == PropsType.prop_tent) {
										SetCampLocation(newRL.transform.position);
									}
									
									if(info.propsClass == PropsType.prop_fire) {	// properties for fire
										//set fire lit property based on if specialCommand contains "low"
										Campfire fire = newRL.GetComponentInChildren<Campfire>();
										if(fire) {
											// unlit is tested before low; a fire whose text holds
											// neither keeps its prefab state.
											if(info.specialCommand.Contains("unlit")) {
												fire.SetFireState(FireState.Fire_Out);
											}
											else if(info.specialCommand.Contains("low")) {
												fire.SetFireState(FireState.Fire_Low);
											}
											
											if(info.specialCommand.Contains("hasCooking")) {
												info.fireHasCooking = true;
												string cookblank = "ResourceInfo/SavedProps/cook";
												// The cooking station is rebuilt at the fire's
												// position and scale and linked back to the fire
												// through cookingFireObject.
												GameObject newCOOK = Instantiate(Resources.Load (cookblank), Vector3.zero, Quaternion.identity) as GameObject;	
												if(newCOOK) {
													newCOOK.transform.position = newPosition;
													newCOOK.transform.localScale = newScale;
										
													ResourceInfo cookInfo = newCOOK.GetComponentInChildren<ResourceInfo>();
													if(cookInfo) {
														cookInfo.cookingFireObject = newRL;
														CreateCommandButtons(cookInfo);
													}				
									
													Vector3 flipCook = Camera.main.WorldToViewportPoint(newCOOK.transform.position);
													if(!float.IsNaN(flipCook.y)) {
														Renderer rendyCook = newCOOK.GetComponentInChildren<Renderer>();
														if(rendyCook) {
															rendyCook.sortingOrder = (int)((1 - flipSpit.y)*10000);
														}
													}
													AddProp(newCOOK);
												}
											}
										}
									}
								}
							}
							AddProp(newRL);
						}
					}
				}
			}
		}
	}
	
	//! Called by HumanControllerXX hurtDamageReceived, this updates HumanController with no info on who hurt them
	public void HumanDied(HumanController deadHuman) 
	{
		// The dead stay in humanControllers until the next midnight; list A takes deaths unless it
		// is being culled at that moment, in which case list B takes them.
		if(!cullDeadHumansA) {
			deadHumansA.Add(deadHuman);
		}
		else {
			if(!cullDeadHumansB) {
				deadHumansB.Add(deadHuman);
			}
		}
		
		string popupMainString = deadHuman.myHumanInfo.Name +" died.";
		DoInfoPopupByMainBodyString(LocalStrings.PopupTitleStrings.warning, popupMainString, LocalStrings.PopupFooterStrings.empty);
	}
	
	public bool ShouldTakeInput() 
	{
		// Without an input manager no input is taken.
		if(myInputManager) {
			return !myInputManager.doingInputGUI;
		}
		return false;
	}
	
	public void UpdateTribeSkillsPanel() {
		myInputManager.TribePanelSkillsDailyUpdate();
	}
	
	//! delegate from nightly update, called every time the day passes
	void DayPassedMidnight() {
		
		// Culling runs before the weekly check and the daily updates, so those steps skip humans
		// who died since the last midnight.
		if(deadHumansA.Count > 0) {
			cullDeadHumansA = true;
			foreach(HumanController deadHuman in deadHumansA) {
				humanControllers.Remove(deadHuman);
			}
			cullDeadHumansA = false;
		}
		if(deadHumansB.Count > 0) {
			cullDeadHumansB = true;
			foreach(HumanController deadHuman in deadHumansB) {
				humanControllers.Remove(deadHuman);
			}
			cullDeadHumansB = false;
		}

		if(humanControllers.Count > 0) {
			// Runs on every day divisible by 3, so days 3, 6, 9 and so on; with no humans no
			// weekly check runs at all, spoilage included.
			if(currentDay % DaysPerWeek == 0) {
				WeeklyCheck();
			}
			
			foreach(HumanController thisHuman in humanControllers) {
				if(thisHuman) {
					thisHuman.DoDailyUpdate();
				}
			}
		}
		
		if(myInputManager != null) {
			myInputManager.TribePanelSkillsDailyUpdate();
		}
	}

	//! delegate from nightly update, called every day but look at the day counter inside to see if anything is called
	void YearlyCheck() 
	{
	}

	/// <summary>
	/// Needs an unused tent, no tutorial, and at least one human not carrying a child.
	/// Random.Range(1, 10) on ints gives 1 to 9, and each of not starving, not freezing and not
	/// diseased adds 1; a total above 3 tries to spawn. A roll of 1 with all three healthy gives 4
	/// and succeeds, while a roll of 3 with all three bad stays at 3 and fails.
	/// </summary>
	public void HumanBirthCheck(HumanController thisHuman) 
	{
		GameObject tent = FindPropType(PropsType.prop_tent);
		if(tent && !doingTutorial && AvailableHumanForBaby()) {
			
			int birthChance = UnityEngine.Random.Range(1, 10);
			
			HumanController humanController = thisHuman; // getting pointer to the HumanController
			if(humanController != null)
			{
				HumanInfo myHumanInfo = humanController.myHumanInfo; // getting pointer to HumanInfo
				if(!myHumanInfo.starving) {
					birthChance++;
				}
				if(!myHumanInfo.freezing) {
					birthChance++;
				}
				if(!myHumanInfo.diseased) {
					birthChance++;
				}
				
				if(birthChance > 3) {
					Vector3 newBabyPos;
					bool foundLocation = false;
					newBabyPos = GetBabySpawnLocation(out foundLocation);
					if(foundLocation) {
						
						string blankBaby = "ResourceInfo/Products/baby";
						// The baby is a product prefab with its own command buttons; the parent's
						// lastBirthingYear is stamped only when a spawn spot is found.
						GameObject newBaby = Instantiate(Resources.Load (blankBaby), newBabyPos, Quaternion.identity) as GameObject;	
						ResourceInfo resource = newBaby.GetComponent<ResourceInfo>();
						if(resource) {		// set command buttons for player - in tent for baby
							CreateCommandButtons(resource);
						}										
						
						string popupMessage = myHumanInfo.Name + LocalStrings.GetPopupMainBodyStringForCurrentLanguage(LocalStrings.PopupMainBodyStrings.info_new_baby);
						DoInfoPopupByMainBodyString(LocalStrings.PopupTitleStrings.info, popupMessage, LocalStrings.PopupFooterStrings.empty);
						myHumanInfo.lastBirthingYear = GetCurrentGameYear();
					}
				}
			}
		}
	}
	
	/// <summary>
	/// Tests a 0.4-radius circle against the Default and Obstacle layers plus the NavMesh2D. The
	/// probe is never reset between directions: each direction takes up to 8 steps from where the
	/// previous one stopped, so eight steps of (0.5, 0) end 4 units right of camp before the (0.5,
	/// 0.25) steps continue from there. The eight offsets sum to zero, so after 64 failed probes it
	/// returns the camp point with foundLocation false.
	/// </summary>
	private Vector3 GetBabySpawnLocation(out bool foundLocation) {
		int layerMask = 0;
		Vector2[] newOffsets = new Vector2[8] { new Vector2(0.5f, 0), new Vector2(0.5f, 0.25f), new Vector2(0, 0.25f),
			new Vector2(-0.5f, 0.25f), new Vector2(-0.5f, 0), new Vector2(-0.5f, -0.25f), new Vector2(0, -0.25f), new Vector2(0.5f, -0.25f) };
		
		Vector3 babySpawnLocation = campLocation;
		layerMask  |= 1 << LayerMask.NameToLayer("Default");
		layerMask  |= 1 << LayerMask.NameToLayer("Obstacle");
		
		foundLocation = false;
		Collider2D someObstacle = Physics2D.OverlapCircle(babySpawnLocation, 0.4f, layerMask);
		if(someObstacle || !NavMesh2D.IsPointInNavMesh(babySpawnLocation)) {			// lets find a spot
			for(int i = 0; i < 8; i++) { 		// sets up locations around the tent dude like a 3x3 grid
				
				for(int j = 0; j < 8; j++) { 	// gives each location 8 chances to be ok
					babySpawnLocation.x += newOffsets[i].x;
					babySpawnLocation.y += newOffsets[i].y;
					
					someObstacle = Physics2D.OverlapCircle(babySpawnLocation, 0.4f, layerMask);
					if(someObstacle == null && NavMesh2D.IsPointInNavMesh(babySpawnLocation)) {		// found one
						foundLocation = true;
						return babySpawnLocation;
					}
				}
			}
		}
		else {
			foundLocation = true;					// empty spot where camp is!
		}
		
		return babySpawnLocation;
	}

	/// <summary>
	/// True as soon as any listed human is found not carrying a child; an empty tribe gives false.
	/// </summary>
	private bool AvailableHumanForBaby() 
	{
		bool available = false;
		foreach(HumanController thisHuman in humanControllers) {
			if(thisHuman.myHumanInfo.carryingChild == false) {
				available = true;
				break;
			}
		}
		return available;
	}
	//! delegate from nightly update, called only weekly
	void WeeklyCheck() 
	{
		// Refreshes food need, shelter and heat before any damage, freezing or meal uses them.
		// Tutorial mode skips damage, freezing, eating and disease, but spoilage still runs.
		dailyFood = SetDailyFoodAmount();
		UpdateShelter();
		UpdateHeat();
		
		if(!doingTutorial) {
			// call this at end of any update that will allow tribe to die, do not call it from within a GameManager method...
			foreach(HumanController thisHuman in humanControllers) {	
				if(thisHuman) {
					thisHuman.WeeklyDamageUpdate();
				}
			}
			
			if(heatPercentage < 1.0f) {
				if(freezingFirstWarning) {
					// Humans to freeze = count - floor(count × heat): 10 humans at 0.5 heat
					// freezes 5, and at 0.75 heat 10 - 7 = 3; SetFreezingForTribe picks seniors
					// first.
					int FreezingAmount = humanControllers.Count - (int)((float)humanControllers.Count*heatPercentage);
					freezingFirstWarning = false;
					SetFreezingForTribe(FreezingAmount);
					DoInfoPopup(LocalStrings.PopupTitleStrings.warning, LocalStrings.PopupMainBodyStrings.warning_need_fire, LocalStrings.PopupFooterStrings.empty);
					
				}
				else {
					freezingFirstWarning = true;
					DoInfoPopup(LocalStrings.PopupTitleStrings.warning, LocalStrings.PopupMainBodyStrings.warning_going_to_freeze, LocalStrings.PopupFooterStrings.empty);
				}
			}
			else {
				// Full heat thaws every human and restarts the two-week warning.
				ResetFreezing();
				freezingFirstWarning = false;
			}
			
			TribeMeal();
			
			CheckForDiseaseFromShelter();
		}
		
		WeeklySpoilage();
	}
	
	/// <summary>
	/// Each living human who ate raw food and is not yet diseased rolls against
	/// RawFoodDiseaseChance; the loop stops at the first new case, so at most one human falls ill
	/// per call.
	/// </summary>
	void CheckForDiseaseFromRawFood() {
		
		foreach(HumanController thisHuman in humanControllers) {
			
			HumanInfo myHumanInfo = thisHuman.myHumanInfo;
			
			if(myHumanInfo.health > 0 && myHumanInfo.ateRawFood && !myHumanInfo.diseased) {
				if(UnityEngine.Random.Range(0.0f, 1.0f) < RawFoodDiseaseChance) {
					thisHuman.SetDiseased(true);
					string popupMessage = myHumanInfo.Name + LocalStrings.GetPopupMainBodyStringForCurrentLanguage(LocalStrings.PopupMainBodyStrings.warning_diseased_tribe_member_food);
					DoInfoPopupByMainBodyString(LocalStrings.PopupTitleStrings.info, popupMessage, LocalStrings.PopupFooterStrings.empty);
					break;
				}
			}
		}
	}
	
	
	void CheckForDiseaseFromShelter() {
		// Runs only with shelter below 1. The chance is not reset per human: each hurt or starving
		// human raises it for everyone after them in the list. Three living humans all below the
		// injury threshold and starving roll at 0.04, 0.06 and 0.08 with the defaults, and the
		// first success ends the loop.
		if(shelterPercentage < 1.0f) {
			
			float finalDiseaseChanceForTribe = LowShelterdDiseaseChance;
			
			foreach(HumanController thisHuman in humanControllers) {
				
				HumanInfo myHumanInfo = thisHuman.myHumanInfo;
				
				if(myHumanInfo.health > 0 && !myHumanInfo.diseased) {
					if(myHumanInfo.health < InjuredDiseaseChanceThreshhold) {
						finalDiseaseChanceForTribe += InjuredDiseaseChancePenalty;
					}
					if(myHumanInfo.starving) {
						finalDiseaseChanceForTribe += StarvingDiseaseChancePenalty;
					}
					
					if(UnityEngine.Random.Range(0.0f, 1.0f) < finalDiseaseChanceForTribe) {
						thisHuman.SetDiseased(true);
						string popupMessage = myHumanInfo.Name + LocalStrings.GetPopupMainBodyStringForCurrentLanguage(LocalStrings.PopupMainBodyStrings.warning_diseased_tribe_member_shelter);
						DoInfoPopupByMainBodyString(LocalStrings.PopupTitleStrings.info, popupMessage, LocalStrings.PopupFooterStrings.empty);
						break;
					}
				}
			}
		}
	}
	
	
	
	/// <summary>
	/// Tents over tents needed, clamped to 1; 2 tents for a need of 3 gives about 0.67, and zero
	/// tents gives 0 without dividing.
	/// </summary>
	private void UpdateShelter() {
		
		int shelterCount = 0;
		int neededCount = 0;
		GetShelterInfo(out neededCount, out shelterCount);
		if(shelterCount == 0) {
			shelterPercentage = 0.0f;
		}
		else {
			shelterPercentage = (float)shelterCount/(float)neededCount;
			if(shelterPercentage > 1.0f) {
				shelterPercentage = 1.0f;
			}
		}
	}
	
	public void HeatNeedsUpdate() {
		UpdateHeat();
	}
	
	/// <summary>
	/// The same ratio for burning fires, where normal and low fires both count. GetFiresInfo also
	/// refreshes each fire's saved state text along the way.
	/// </summary>
	private void UpdateHeat() {
		
		int fireCount = 0;
		int neededCount = 0;
		GetFiresInfo(out neededCount, out fireCount);
		if(fireCount == 0) {
			heatPercentage = 0.0f;
		}
		else {
			heatPercentage = (float)fireCount/(float)neededCount;
			if(heatPercentage > 1.0f) {
				heatPercentage = 1.0f;
			}
		}
	}
	
	/// <summary>
	/// Freezes the first (count - floor(count × heat)) humans in list order and thaws the rest,
	/// unlike SetFreezingForTribe, which orders by age group and never thaws anyone.
	/// </summary>
	private void UpdateFreezing() {
		if(!doingTutorial) {
			int FreezingCount = humanControllers.Count - (int)((float)humanControllers.Count*heatPercentage);
			if(FreezingCount > humanControllers.Count) {
				FreezingCount = humanControllers.Count;
			}
			for(int i = 0; i < humanControllers.Count; i++) {
				HumanController controller = humanControllers[i] as HumanController;
				if(controller) {
					if(FreezingCount > 0) {
						controller.SetFreezing(true);
						FreezingCount--;
					}
					else {
						controller.SetFreezing(false);
					}
				}
			}
		}
	}
	
	/// <summary>
	/// Capacity is the sum of each stock amount times its per-unit storage value from DataHelper;
	/// the carried value is products 0 and 1 weighted 10 and 5. The ratio is value over capacity,
	/// so 3 of product 0 and 4 of product 1 give 50 against a capacity of 100, for 0.5. With no
	/// capacity it returns 1.
	/// </summary>
	private float UpdateStoragePercentage() {
		float storage = 0.0f;
		float totalvalue = 0.0f;
		float percentage = 0.0f;
		
		// material storage value calculation
		for(int i = 0; i < materials.Length; i++) {
			storage += DataHelper.GetStorageForMaterial((ResourceMaterial)i)*materials[i];
		}
		
		// products storage value calculation
		for(int i = 0; i < products.Length; i++) {
			storage += DataHelper.GetStorageForProducts((ProductsType)i)*products[i];
		}
		
		totalvalue += products[0]*10;
		totalvalue += products[1]*5;
		
		if(storage > 0) {
			percentage = totalvalue / storage;
		}
		else {
			percentage = 1.0f;	// no storage, carry everything at once
		}
		
		return percentage;
		
	}
	
	void DoTravellingFoodFuelCost() 
	{
		if(travelDays > 0) {
			ConsumeDaysOfFuel(travelDays);
			DoFoodTravel();
		}
	}
	
	/// <summary>
	/// Days of food = floor((slots 7 + 0 + 4 + 8) / dailyFood). Each missing day costs every human
	/// 10 damage, and the full trip is then eaten anyway: 20 food at 4 per day covers 5 days, so a
	/// 7-day trip costs each human 20 damage.
	/// </summary>
	void DoFoodTravel() {
		int days = (int)((materials[7]+materials[0]+materials[4]+materials[8])/dailyFood);
	
		if(travelDays <= days) {
			ConsumeDaysOfFood(travelDays);
		}
		else {
			int foodMissing = travelDays - days;
			foreach(HumanController thisHuman in humanControllers) {
				thisHuman.DoNoAttackerDamage( (foodMissing*10) );
			}
			ConsumeDaysOfFood(travelDays);
		}
	}
	
	/// <summary>
	/// The same shape for fuel: slots 10 and 1 divided by FuelPerDay give the covered days, each
	/// missing day costs every human 5 damage, and UseMaterials then draws the whole trip's fuel,
	/// stopping at zero.
	/// </summary>
	void ConsumeDaysOfFuel(int days) {
		int fuelDays = (int)((materials[10] + materials[1])/FuelPerDay);
		
		if(travelDays <= fuelDays) {
			UseMaterials(ResourceMaterial.fuel, (travelDays*FuelPerDay));
		}
		else {
			int fuelMissing = travelDays - fuelDays;
			foreach(HumanController thisHuman in humanControllers) {
				thisHuman.DoNoAttackerDamage( (fuelMissing*5) );		// kill the tribe! suffer exposure
			}
			UseMaterials(ResourceMaterial.fuel, (travelDays*FuelPerDay));
		}
	}
	
	/// <summary>
	/// With storage at or above 1 nothing is lost. Otherwise every slot with a storage value is
	/// scaled by the ratio; products are rounded up, so 7 at 0.5 becomes 4, while materials keep
	/// fractions. The tundra_c2 level never charges.
	/// </summary>
	void DoTravellingStorageCost() 
	{
		if(Application.loadedLevelName != "tundra_c2") {		// special case tutorial level no storage damage
			float multiplier = storagePercentage;
			
			if(multiplier >= 1.0f) {
				return;
			}
			
			// materials
			for(int i = 0; i < materials.Length; i++) {
				if(DataHelper.GetStorageForMaterial((ResourceMaterial)i) > 0) {
					materials[i] = materials[i]*multiplier;
				}
			}
			
			// products
			for(int i = 0; i < products.Length; i++) {
				if(DataHelper.GetStorageForProducts((ProductsType)i) > 0) {
					float someNum = products[i]*multiplier;
					someNum = (float)Math.Ceiling(someNum);
					products[i] = someNum;
				}
			}
		}
	}
	
	/// <summary>
	/// Sets the daily food amount.
	/// </summary>
	/// <returns>
	/// The daily food amount.
	/// </returns>
	private float SetDailyFoodAmount() 
	{
		// Sums FoodForAge over living humans, then scales by season: two adult men, an adult woman
		// and a 10-year-old need 1.2 + 1.2 + 1.0 + 0.6 = 4.0 a day, 6.0 in winter and 3.6 in
		// summer. It is recomputed at Start and at each weekly check, not when the tribe changes.
		float totalFood = 0.0f;
		
		for(int i = 0; i < humanControllers.Count; i++) {
			HumanController controller = humanControllers[i] as HumanController;
			if(controller && controller.myHumanInfo.health > 0) {
				totalFood += FoodForAge(controller.myHumanInfo.age, controller.myHumanInfo.sex);
			}
		}
		
		if(currentSeason == GameSeason.Winter) {
			totalFood *= 1.5f;
		}
		else if(currentSeason == GameSeason.Summer) {
			totalFood *= 0.9f;
		}
				
		return totalFood;
	}
	
	/// <summary>
	/// Age bands: up to 3 eats 0.3, 4 to 13 eats 0.6, 50 and over eats 1.0 for males and 0.75
	/// otherwise, and everyone else eats 1.2 for males and the 1.0 default otherwise.
	/// </summary>
	public float FoodForAge(int age, Gender sex) {
		float food = 1.0f;
		
		if(age <= 3) {
			food = 0.3f;
		}
		else if(age <= 13) {
			food = 0.6f;
		}
		else if(age >= 50) {
			if(sex == Gender.male) {
				food = 1.0f;
			}
			else {
				food = 0.75f;	// female eat less
			}
		}
		else if(sex == Gender.male) {
			food = 1.2f;
		}
		
		return food;
	}
	
	/// <summary>
	/// Each week slots 7, 0, 4, 2 and 3 lose 10 percent, so 100 becomes 90 and then 81; other slots
	/// never spoil.
	/// </summary>
	private void WeeklySpoilage() {
		
		float spoil = materials[7];
		spoil *= 0.9f;
		materials[7] = spoil;
		
		float roast_meat = materials[0];
		roast_meat *= 0.9f;
		materials[0] = roast_meat;
		
		float raw_meat = materials[4];
		raw_meat *= 0.9f;
		materials[4] = raw_meat;
		
		float raw_fish = materials[2];
		raw_fish *= 0.9f;
		materials[2] = raw_fish;
		
		float roast_fish = materials[3];
		roast_fish *= 0.9f;
		materials[3] = roast_fish;			
	}
	
	/// <summary>
	/// used with the weekly update, each human in tribe should eat one daily-food-unit per day
	/// </summary>
	private void TribeMeal() {
		// Eats three days at once, matching the three-day cycle of the weekly check.
		ConsumeDaysOfFood(DaysPerWeek);
	}
	
	/// <summary>
	/// Draws the need from slot 8, then 7, then 0, then 4, emptying each before the next. For
	/// dailyFood 4 over 3 days the need is 12: with 5 in slot 8 and 10 in slot 7, slot 8 drops to 0
	/// and slot 7 to 3, and since 3 is below one week's need of 12 a low-food warning shows.
	/// </summary>
	private void ConsumeDaysOfFood(int totalDays) {
		
		float totalNeeded = dailyFood*totalDays;
		
		// handling the tribe eating, preserved food first, then perishables, then raw meat and raw fish
		float perishable = materials[7];
		float cookedFish = materials[8];
		float raw_meat   = materials[0];
		float raw_fish   = materials[4];
		float foodRaw = 0;
		
		// Raw-food marks are cleared first so only this meal's raw eaters can fall ill from it.
		ResetRawFood();
		if(cookedFish >= totalNeeded) {
			cookedFish -= totalNeeded;
			materials[8] = cookedFish;
			
			// The warning compares what is left in slots 8 and 7 with one week's need.
			if(cookedFish + perishable < dailyFood*DaysPerWeek) {
				DoInfoPopup(LocalStrings.PopupTitleStrings.warning, LocalStrings.PopupMainBodyStrings.warning_food_low, LocalStrings.PopupFooterStrings.empty);
			}
			
			ResetStarving();
		}
		else {
			// kill 'em!
			totalNeeded -= cookedFish;
			cookedFish	 = 0;
			materials[8] = cookedFish;
			
			if(perishable >= totalNeeded) {
				perishable -= totalNeeded;
				materials[7] = perishable;
				
				if(perishable < dailyFood*DaysPerWeek) {
					DoInfoPopup(LocalStrings.PopupTitleStrings.warning, LocalStrings.PopupMainBodyStrings.warning_food_low, LocalStrings.PopupFooterStrings.empty);
				}
				
				ResetStarving();
			}
			else {
				// kill 'em!
				totalNeeded -= perishable;
				perishable   = 0;
				materials[7] = perishable;
				
					// Reaching slots 0 and 4 marks eaters as having eaten raw food, covering the
					// raw amount in FoodForAge shares with seniors first, then rolls raw-food
					// disease and warns.
					if(raw_meat >= totalNeeded) {
						raw_meat -= totalNeeded;
						foodRaw = totalNeeded;
						materials[0] = raw_meat;
						SetRawFoodForTribe(foodRaw);
						CheckForDiseaseFromRawFood();
						DoInfoPopup(LocalStrings.PopupTitleStrings.warning, LocalStrings.PopupMainBodyStrings.warning_eating_raw_food, LocalStrings.PopupFooterStrings.empty);
						ResetStarving();
					}
					else {
						// kill 'em!
						totalNeeded -= raw_meat;
						foodRaw = raw_meat;
						raw_meat = 0;
						materials[0] = raw_meat;
						
						if(raw_fish >= totalNeeded) {
							raw_fish -= totalNeeded;
							foodRaw += totalNeeded;
							materials[4] = raw_fish;
							SetRawFoodForTribe(foodRaw);
							CheckForDiseaseFromRawFood();
							DoInfoPopup(LocalStrings.PopupTitleStrings.warning, LocalStrings.PopupMainBodyStrings.warning_eating_raw_food, LocalStrings.PopupFooterStrings.empty);
							ResetStarving();
						}
						else {
							totalNeeded -= raw_fish;
							foodRaw += raw_fish;
							raw_fish = 0;
							materials[4] = raw_fish;
							// When every slot runs out, the shortfall marks humans starving;
							// starving flags are not cleared on this path.
							DoInfoPopup(LocalStrings.PopupTitleStrings.warning, LocalStrings.PopupMainBodyStrings.warning_starving, LocalStrings.PopupFooterStrings.empty);
							SetRawFoodForTribe(foodRaw);
							StarveTribe(totalNeeded);
							CheckForDiseaseFromRawFood();
						}
					}
			}
		}
	}
	
	/// <summary>
	/// Marks living humans starving by age group, seniors, then adults, children and babies,
	/// subtracting each one's FoodForAge until the shortfall is covered. A shortfall of 2 with
	/// seniors eating 1.0 and 0.75 marks both and leaves 0.25, so the first adult is marked too.
	/// </summary>
	void StarveTribe(float foodMissing) {
		foreach(HumanController thisHuman in humanControllers) {		// senior
			if(thisHuman && thisHuman.myHumanInfo.health > 0 && thisHuman.myHumanInfo.GetAgeGroup(thisHuman.myHumanInfo.age) == AgeLimits.Senior) {
				foodMissing -= FoodForAge(thisHuman.myHumanInfo.age, thisHuman.myHumanInfo.sex);
				thisHuman.SetStarving(true);
				if(foodMissing <= 0) {
					return;
				}
			}
		}
		foreach(HumanController thisHuman in humanControllers) {		// adult
			if(thisHuman && thisHuman.myHumanInfo.health > 0 && thisHuman.myHumanInfo.GetAgeGroup(thisHuman.myHumanInfo.age) == AgeLimits.Adult) {
				foodMissing -= FoodForAge(thisHuman.myHumanInfo.age, thisHuman.myHumanInfo.sex);
				thisHuman.SetStarving(true);
				if(foodMissing <= 0) {
					return;
				}
			}
		}
		foreach(HumanController thisHuman in humanControllers) {		// child
			if(thisHuman && thisHuman.myHumanInfo.health > 0 && thisHuman.myHumanInfo.GetAgeGroup(thisHuman.myHumanInfo.age) == AgeLimits.Child) {
				foodMissing -= FoodForAge(thisHuman.myHumanInfo.age, thisHuman.myHumanInfo.sex);
				thisHuman.SetStarving(true);
				if(foodMissing <= 0) {
					return;
				}
			}
		}		
		foreach(HumanController thisHuman in humanControllers) {		// baby
			if(thisHuman && thisHuman.myHumanInfo.health > 0 && thisHuman.myHumanInfo.GetAgeGroup(thisHuman.myHumanInfo.age) == AgeLimits.Baby) {
				foodMissing -= FoodForAge(thisHuman.myHumanInfo.age, thisHuman.myHumanInfo.sex);
				thisHuman.SetStarving(true);
				if(foodMissing <= 0) {
					return;
				}
			}
		}	
	}
	
	private void ResetStarving() {
		for(int i = 0; i < humanControllers.Count; i++) {
			HumanController controller = humanControllers[i] as HumanController;
			if(controller) {
				controller.SetStarving(false);
			}
		}
	}
	
	/// <summary>
	/// The same age order and arithmetic as StarveTribe, but sets ateRawFood for the humans whose
	/// share the raw amount covers; a raw amount of 0 still marks the first living human found,
	/// since the check comes after marking.
	/// </summary>
	void SetRawFoodForTribe(float foodMissing) {
		foreach(HumanController thisHuman in humanControllers) {
			if(thisHuman && thisHuman.myHumanInfo.health > 0 && thisHuman.myHumanInfo.GetAgeGroup(thisHuman.myHumanInfo.age) == AgeLimits.Senior) {
				foodMissing -= FoodForAge(thisHuman.myHumanInfo.age, thisHuman.myHumanInfo.sex);
				thisHuman.myHumanInfo.ateRawFood = true;
				if(foodMissing <= 0) {
					return;
				}
			}
		}
		foreach(HumanController thisHuman in humanControllers) {
			if(thisHuman && thisHuman.myHumanInfo.health > 0 && thisHuman.myHumanInfo.GetAgeGroup(thisHuman.myHumanInfo.age) == AgeLimits.Adult) {
				foodMissing -= FoodForAge(thisHuman.myHumanInfo.age, thisHuman.myHumanInfo.sex);
				thisHuman.myHumanInfo.ateRawFood = true;
				if(foodMissing <= 0) {
					return;
				}
			}
		}	
		foreach(HumanController thisHuman in humanControllers) {
			if(thisHuman && thisHuman.myHumanInfo.health > 0 && thisHuman.myHumanInfo.GetAgeGroup(thisHuman.myHumanInfo.age) == AgeLimits.Child) {
				foodMissing -= FoodForAge(thisHuman.myHumanInfo.age, thisHuman.myHumanInfo.sex);
				thisHuman.myHumanInfo.ateRawFood = true;
				if(foodMissing <= 0) {
					return;
				}
			}
		}		
		foreach(HumanController thisHuman in humanControllers) {
			if(thisHuman && thisHuman.myHumanInfo.health > 0 && thisHuman.myHumanInfo.GetAgeGroup(thisHuman.myHumanInfo.age) == AgeLimits.Baby) {
				foodMissing -= FoodForAge(thisHuman.myHumanInfo.age, thisHuman.myHumanInfo.sex);
				thisHuman.myHumanInfo.ateRawFood = true;
				if(foodMissing <= 0) {
					return;
				}			
			}
		}	
	}
	
	private void ResetRawFood() {
		for(int i = 0; i < humanControllers.Count; i++) {
			HumanController controller = humanControllers[i] as HumanController;
			if(controller) {
				controller.myHumanInfo.ateRawFood = false;
			}
		}
	}

	/// <summary>
	/// Freezes count living humans by age group, seniors first; a count of 0 still freezes the
	/// first one found, because the count is checked after marking.
	/// </summary>
	void SetFreezingForTribe(int count) {
		foreach(HumanController thisHuman in humanControllers) {
			if(thisHuman && thisHuman.myHumanInfo.health > 0 && thisHuman.myHumanInfo.GetAgeGroup(thisHuman.myHumanInfo.age) == AgeLimits.Senior) {
				thisHuman.SetFreezing(true);
				count--;
				if(count <= 0) {
					return;
				}
			}
		}
		foreach(HumanController thisHuman in humanControllers) {
			if(thisHuman && thisHuman.myHumanInfo.health > 0 && thisHuman.myHumanInfo.GetAgeGroup(thisHuman.myHumanInfo.age) == AgeLimits.Adult) {
				thisHuman.SetFreezing(true);
				count--;
				if(count <= 0) {
					return;
				}
			}
		}	
		foreach(HumanController thisHuman in humanControllers) {
			if(thisHuman && thisHuman.myHumanInfo.health > 0 && thisHuman.myHumanInfo.GetAgeGroup(thisHuman.myHumanInfo.age) == AgeLimits.Child) {
				thisHuman.SetFreezing(true);
				count--;
				if(count <= 0) {
					return;
				}
			}
		}		
		foreach(HumanController thisHuman in humanControllers) {
			if(thisHuman && thisHuman.myHumanInfo.health > 0 && thisHuman.myHumanInfo.GetAgeGroup(thisHuman.myHumanInfo.age) == AgeLimits.Baby) {
				thisHuman.SetFreezing(true);
				count--;
				if(count <= 0) {
					return;
				}			
			}
		}	
	}
	
	private void ResetFreezing() {
		foreach(HumanController thisHuman in humanControllers) {
			thisHuman.SetFreezing(false);
		}
	}
	
	public int GetCurrentGameYear() {
		return currentYear;
	}
	
	public int GetCurrentGameWeek() {
		return currentWeek;
	}
	
	public int GetCurrentGameDay() {
		return currentDay;
	}
	
	public int GetCurrentGameHour() {
		return currentHour;
	}
	
	public GameSeason GetCurrentSeason() {
		return currentSeason;
	}
	
	//! needed for training int the skills panel
	public void GetHumanControllersForSkill(SkillData thisSkill, ArrayList skilledHumans) 
	{
		// Appends to the caller's list without clearing it; living humans for whom
		// HasSkill(thisSkill, 1) holds are added in tribe order.
		if(thisSkill.type == SkillType.Need) {	// all 
			for(int i = 0; i < humanControllers.Count; i++) {
				HumanController controller = humanControllers[i] as HumanController;
				if(controller && !controller.IsDead && controller.myHumanInfo.HasSkill(thisSkill, 1)) {
					skilledHumans.Add(controller);
				}
			}
		}
		else {
			for(int i = 0; i < humanControllers.Count; i++) {
				HumanController controller = humanControllers[i] as HumanController;
				if(controller && !controller.IsDead && controller.myHumanInfo.HasSkill(thisSkill, 1)) {
					skilledHumans.Add(controller);			
				}
			}
		}
	}
	
	//! needed from humanMainController, CreateInventoryItem
	public void AddToProducts(ProductsType product, float amount) 
	{
		products[(int)product] += amount;
		storagePercentage = UpdateStoragePercentage();
	}

	public void UseProduct(ProductsType product, float amount)
	{
		// Clamps at zero, so using more than is held just empties the slot; the storage ratio is
		// recomputed after.
		products[(int)product] -= amount;
		if(products[(int)product] < 0) {
			products[(int)product] = 0;
		}

		storagePercentage = UpdateStoragePercentage();
	}

	public float GetProductsTotal(ProductsType product)
	{
		float total = 0;
		total = products[(int)product];
		return total;
	}
	
	/// <summary>
	/// Weapon types other than the four listed leave every counter untouched.
	/// </summary>
	public void UseWeapon(ProductsType thisWeapon) 
	{		
		if(thisWeapon == ProductsType.arrow) {
			arrowUses++;
			if(arrowUses == arrowUsesMax) {
				UseProduct(ProductsType.arrow, 1);		
				arrowUses = 0;
			}
		}
		else if(thisWeapon == ProductsType.bow) {
			bowUses++;
			if(bowUses == bowUsesMax) {
				UseProduct(ProductsType.bow, 1);		
				bowUses = 0;
			}
		}
		else if(thisWeapon == ProductsType.spear) {
			spearUses++;
			if(spearUses == spearUsesMax) {
				UseProduct(ProductsType.spear, 1);		
				spearUses = 0;
			}
		}
		else if(thisWeapon == ProductsType.spear_thrower) {
			spearThrowerUses++;
			if(spearThrowerUses == spearThrowerUsesMax) {
				UseProduct(ProductsType.spear_thrower, 1);		
				spearThrowerUses = 0;
			}			
		}
	}

	//+++ Materials Methods
	private void CheckPropUnlocks(ResourceMaterial material) 
	{
		// Only the material just added decides which unlocks are checked. Each unlock fires once,
		// because its status must still be 0, and SaveGameData persists the new status; tutorial
		// mode never unlocks.
		if(!doingTutorial) {
			
			if(material == ResourceMaterial.perishable || material == ResourceMaterial.fish) {
				if(propStatus[2] == 0) {
					if(materials[0] >= 400 || materials[4] >= 100) {		// has 100 fish or 400 meat/fish/berries/etc...
						propStatus[2] = 1;
						DoInfoPopup(LocalStrings.PopupTitleStrings.unlock, LocalStrings.PopupMainBodyStrings.unlock_dryingrack, LocalStrings.PopupFooterStrings.empty);
					}
				}
				
				if(propStatus[9] == 0 && materials[0] >= 90) {		// first meal costs .7+.14+.2 => 84, 90 food per meal
					propStatus[9] = 1;
					DoInfoPopup(LocalStrings.PopupTitleStrings.unlock, LocalStrings.PopupMainBodyStrings.unlock_cooking, LocalStrings.PopupFooterStrings.empty);
				}
			}
			else if(material == ResourceMaterial.weavable) {
				if(propStatus[6] == 0 && materials[13] >= 50) {
					propStatus[6] = 1;
					DoInfoPopup(LocalStrings.PopupTitleStrings.unlock, LocalStrings.PopupMainBodyStrings.unlock_weaving, LocalStrings.PopupFooterStrings.empty);
				}
			}
			else if(material == ResourceMaterial.medicine) {
				if(propStatus[5] == 0 && materials[12] >= 20) {
					propStatus[5] = 1;
					DoInfoPopup(LocalStrings.PopupTitleStrings.unlock, LocalStrings.PopupMainBodyStrings.unlock_healing, LocalStrings.PopupFooterStrings.empty);
				}
			}
			else if(material == ResourceMaterial.flint) {
				if(propStatus[8] == 0 && materials[9] >= 10) {
					propStatus[8] = 1;
					DoInfoPopup(LocalStrings.PopupTitleStrings.unlock, LocalStrings.PopupMainBodyStrings.unlock_flint, LocalStrings.PopupFooterStrings.empty);
				}				
			}
			else if(material == ResourceMaterial.hide) {
				if(propStatus[3] == 0 && materials[3] >= 30) {
					propStatus[3] = 1;
					DoInfoPopup(LocalStrings.PopupTitleStrings.unlock, LocalStrings.PopupMainBodyStrings.unlock_skinrack, LocalStrings.PopupFooterStrings.empty);
				}				
			}
			else if(material == ResourceMaterial.leather) {
				if(propStatus[7] == 0 && materials[5] >= 40) {
					propStatus[7] = 1;
					DoInfoPopup(LocalStrings.PopupTitleStrings.unlock, LocalStrings.PopupMainBodyStrings.unlock_sewing, LocalStrings.PopupFooterStrings.empty);
				}				
			}
		}
	}
	
	/// <summary>
	/// Checks every unlock at once, whatever material changed, with the same thresholds as
	/// CheckPropUnlocks.
	/// </summary>
	public void UpdatePropUnlocks() 
	{
		if(!doingTutorial) {
		
			if(propStatus[2] == 0) {
				if(materials[0] >= 400 || materials[4] >= 100) {		// has 100 fish or 400 meat/fish/berries/etc...
					propStatus[2] = 1;
					DoInfoPopup(LocalStrings.PopupTitleStrings.unlock, LocalStrings.PopupMainBodyStrings.unlock_dryingrack, LocalStrings.PopupFooterStrings.empty);
				}
			}
			if(propStatus[9] == 0 && materials[0] >= 90) {		// first meal costs .7+.14+.2 => 84, 90 food per meal
				propStatus[9] = 1;
				DoInfoPopup(LocalStrings.PopupTitleStrings.unlock, LocalStrings.PopupMainBodyStrings.unlock_cooking, LocalStrings.PopupFooterStrings.empty);
			}
			if(propStatus[6] == 0 && materials[13] >= 50) {
				propStatus[6] = 1;
				DoInfoPopup(LocalStrings.PopupTitleStrings.unlock, LocalStrings.PopupMainBodyStrings.unlock_weaving, LocalStrings.PopupFooterStrings.empty);
			}
			if(propStatus[5] == 0 && materials[12] >= 20) {
				propStatus[5] = 1;
				DoInfoPopup(LocalStrings.PopupTitleStrings.unlock, LocalStrings.PopupMainBodyStrings.unlock_healing, LocalStrings.PopupFooterStrings.empty);
			}
			if(propStatus[8] == 0 && materials[9] >= 10) {
				propStatus[8] = 1;
				DoInfoPopup(LocalStrings.PopupTitleStrings.unlock, LocalStrings.PopupMainBodyStrings.unlock_flint, LocalStrings.PopupFooterStrings.empty);
			}				
			if(propStatus[3] == 0 && materials[3] >= 30) {
				propStatus[3] = 1;
				DoInfoPopup(LocalStrings.PopupTitleStrings.unlock, LocalStrings.PopupMainBodyStrings.unlock_skinrack, LocalStrings.PopupFooterStrings.empty);
			}				
			if(propStatus[7] == 0 && materials[5] >= 40) {
				propStatus[7] = 1;
				DoInfoPopup(LocalStrings.PopupTitleStrings.unlock, LocalStrings.PopupMainBodyStrings.unlock_sewing, LocalStrings.PopupFooterStrings.empty);
			}				
		}
	}
	
	public bool GetPropStatus(PropsType thisType) 
	{
		// Any nonzero status counts as unlocked.
		if(propStatus[(int)thisType] == 0) {
			return false;
		}
		return true;
	}
	
	public void AddToMaterials(ResourceMaterial material, float amount) 
	{
		// A negative amount works as a withdrawal and clamps at zero; afterwards the storage ratio
		// and the unlocks for that material are refreshed.
		materials[(int)material] += amount;
		if(materials[(int)material] < 0) {
			materials[(int)material] = 0;
		}
		storagePercentage = UpdateStoragePercentage();
	
		CheckPropUnlocks(material);		// pop notifications from this material
	}
	
	public void AddMaterialCollectionToMaterials(ResourceInfo thisResource) 
	{
		for(int i = 0; i < thisResource.resourceComponents.Length; i++) {
			AddToMaterials(thisResource.resourceComponents[i].material, thisResource.resourceComponents[i].count);
		}
	}
	
	public void UseMaterials(ResourceMaterial material, float amount) 
	{
		// Fuel is one combined request drawn from slot 10 first, then slot 1. Needing 9 with 4 and
		// 3 on hand empties both, and the remaining 2 are not recorded anywhere.
		if(material == ResourceMaterial.fuel) {
			
			float restNeeded = amount;
			if(materials[10] >= restNeeded) {		// tracking fuel used first if there's enough!
				materials[10] -= restNeeded;
				restNeeded = 0;
			}
			else if(materials[10] > 0) {
				restNeeded -= materials[10];		// use some
				materials[10] = 0;
			}

			if(restNeeded > 0) {
				if(materials[1] >= restNeeded) {
					materials[1] -= restNeeded;
					restNeeded = 0;
				}
				else if(materials[1] > 0) {
					restNeeded -= materials[1];		// use some
					materials[1] = 0;
				}
			}
		}
		else {
			materials[(int)material] -= amount;
			if(materials[(int)material] < 0) {
				materials[(int)material] = 0;
			}
		}
		storagePercentage = UpdateStoragePercentage();
	}

	public float GetMaterialsTotal(ResourceMaterial material)
	{
		float total = 0;
		total = materials[(int)material];
		return total;
	}
	
	//+++ GUI and Updated Stats methods
	
	public bool HasEnoughMaterials(NeededResource needed) 
	{
		bool enough = false;
		if(needed.material == ResourceMaterial.fuel) {
			// Fuel checks the sum of slots 10 and 1, the same two slots UseMaterials draws from.
			if(materials[10] + materials[1] >= needed.count) {
				enough = true;
			}
		}
		else if(materials[(int)needed.material] >= needed.count) {
			enough = true;
		}
		return enough;
	}
	
	public bool HasEnoughMaterialsForSkill(SkillData thisSkill) 
	{
		bool enough = true;						// compared to HasEnough single method, this assumes they'll have enough
		
		// A skill with no production resource needs nothing; otherwise every component is checked
		// and any single shortfall gives false.
		if(thisSkill.productionResource) {		
			foreach(NeededResource need in thisSkill.productionResource.resourceComponents) {
				if(!HasEnoughMaterials(need)) {
					enough = false;
				}
			}
		}
		return enough;
	}
	
	public void UseMaterialsForSkill(SkillData thisSkill) 
	{
		if(thisSkill.productionResource) {		
			foreach(NeededResource need in thisSkill.productionResource.resourceComponents) {
				UseMaterials(need.material, need.count);
			}
		}
	}
	
	public void RefundMaterialsForSkill(SkillData thisSkill) 
	{
		if(thisSkill.productionResource) {		
			foreach(NeededResource need in thisSkill.productionResource.resourceComponents) {
				AddToMaterials(need.material, need.count);
			}
		}		
	}
	
	public void DoHelpDudeMissingMaterials(SkillData thisSkill) 
	{
		myInputManager.DoNotEnoughMaterialsForSkill(thisSkill);
	}
	
	/// <summary>
	/// Stats not listed here report 1.
	/// </summary>
	public float GetTrackableStatPercentage(GameStat thisStat) {
		
		float percentage = 1.0f;

		if(thisStat == GameStat.perishableFood) {
			percentage = GetPerishableFoodPercentage();
		}
		else if(thisStat == GameStat.fuel) {
			percentage = GetFuelPercentage();
		}
		else if(thisStat == GameStat.preservedFood) {
			percentage = GetPreservedFoodPercentage();
		}
		else if(thisStat == GameStat.storage) {
			percentage = storagePercentage;
		}
		else if(thisStat == GameStat.rawFood) {
			percentage = GetRawFoodPercentage();
		}
		return percentage;
	}
	
	public void GetFiresInfo(out int needed, out int total) {
		
		// Fires needed = ceil(tribe / 5), halved in summer, doubled in winter, halved again with
		// the cave bonus, then at least 1. A tribe of 12 needs ceil(2.4) = 3, 6 in winter, or 3
		// with a cave in winter; in summer 3 / 2 = 1 by integer division.
		float tribeDividedByFive = (float)humanControllers.Count/5.0f;
		
		int firesNeeded = (int)Math.Ceiling(tribeDividedByFive);
		
		if(currentSeason == GameSeason.Summer) {
			firesNeeded /= 2;
		}
		else if(currentSeason == GameSeason.Winter) {
			firesNeeded *= 2;
		}
		
		if(levelCaveBonus) {
			firesNeeded /= 2;
		}

		if(firesNeeded < 1) {
			firesNeeded = 1;
		}
		totalFires = firesNeeded;
		
		int firesTotal = 0;
		// Normal and low fires both count as burning; each fire's specialCommand is rewritten to
		// lit, low or unlit here, the text SaveProps writes and LoadProps reads back.
		foreach(GameObject thisProp in gameProps) {
			if(thisProp) {
				ResourceInfo resource = thisProp.GetComponent<ResourceInfo>();
				if(resource && resource.propsClass == PropsType.prop_fire) {
					Campfire campfire = resource.GetComponentInChildren<Campfire>();
					FireState fireState = campfire.GetFireState();
					if(fireState == FireState.Fire_Normal) {
						firesTotal++;
						resource.specialCommand = "lit";
					}
					else if(fireState == FireState.Fire_Low) {
						firesTotal++;
						resource.specialCommand = "low";
					}
					else {
						resource.specialCommand = "unlit";
					}
				}
			}
		}
		
		needed = firesNeeded;
		total = firesTotal;
	}
	
	public void GetShelterInfo(out int needed, out int total) {
		
		// Shelter need ignores the season: ceil(tribe / 5), halved by the cave bonus, at least 1.
		// Every registered tent counts, in use or not.
		float tribeDividedByFive = (float)humanControllers.Count/5.0f;
		int shelterNeeded = (int)Math.Ceiling(tribeDividedByFive);
		
		if(levelCaveBonus) {
			shelterNeeded /= 2;		// halve it for cave, min 1
		}
		
		if(shelterNeeded < 1) {
			shelterNeeded = 1;
		}
		
		int shelterTotal = 0;
		foreach(GameObject thisProp in gameProps) {
			if(thisProp) {
				ResourceInfo resource = thisProp.GetComponent<ResourceInfo>();
				if(resource && resource.propsClass == PropsType.prop_tent) {
					shelterTotal++;
				}
			}
		}

		needed = shelterNeeded;
		total = shelterTotal;
	}
	
	public int GetGameScore() {
		return gameScore;
	}
	
	public void AddToGameScore(int points) {
		myInputManager.UpdateInventoryPanel();
		gameScore += points;
	}
	
	private float GetPerishableFoodPercentage() {
		
		// Each food ratio compares stock with a month (12 days) of the current daily need, clamped
		// to 1: a need of 4 gives 48, so 24 held reads 0.5.
		float idealAmount = dailyFood*DaysPerMonth;
		float myAmount = materials[7];
		if(idealAmount < myAmount) {
			return 1.0f;
		}
		if(myAmount == 0) {
			return 0f;
		}
		
		return myAmount/idealAmount;
	}
	
	private float GetRawFoodPercentage() {
		
		float idealAmount = dailyFood*DaysPerMonth;
		float myAmount = materials[0] + materials[4];
		if(idealAmount < myAmount) {
			return 1.0f;
		}
		if(myAmount == 0) {
			return 0f;
		}
		
		return myAmount/idealAmount;
	}
	
	private float GetPreservedFoodPercentage() {
		float idealAmount = dailyFood*DaysPerMonth;
		if(idealAmount < materials[8]) {
			return 1.0f;
		}
		if(materials[8] == 0) {
			return 0f;
		}
		
		return materials[8]/idealAmount;
	}
	
	private float GetFuelPercentage() {
		// Fuel for a month is fires needed × FuelPerDay × 12, so 2 fires need 72; the fire count
		// is the one GetFiresInfo last stored.
		float idealAmount = totalFires*FuelPerDay*DaysPerMonth;
		float myAmount = 0;
		myAmount += materials[10];
		myAmount += materials[1];
		if(idealAmount < myAmount) {
			return 1.0f;
		}
		if(myAmount == 0) {
			return 0f;
		}

		return myAmount/idealAmount;
	}
	
	//+++ mid-game notifications from other scripts
	
	public void CenterCameraOnXPos(float xPos) {
		if(myCameraController) {
			myCameraController.gotoXPos(xPos);
		}
	}
	
	public void CenterCameraOnHuman(GameObject thisHuman) {
		if(myCameraController) {
			myCameraController.gotoHuman(thisHuman);
		}
	}
	
	/// <summary>
	/// While the ambush panel is open, a touched animal becomes the target of the marker, of every
	/// hunter in HuntingParty and of the panel; otherwise it only shows that animal's info popup.
	/// </summary>
	public void AnimalTargetTouch(AnimalController thisAnimal) {		// target touched during hunting setup
		if(myInputManager.humanAmbushSelectPanel && myInputManager.humanAmbushSelectPanel.activeSelf) {
			if(myInputManager.AnimalTargetMarker) {
				myInputManager.AnimalTargetMarker.GetComponent<AnimalTargetMarker>().SetAnimal(thisAnimal);
			}
			SetHuntersTarget(thisAnimal);
			myInputManager.humanAmbushSelectPanel.GetComponent<HumanAmbushSelectPanel>().SetNewTarget(thisAnimal);
		}
		else {
		
			string popupString = LocalStrings.GetPopupAnimalStringForCurrentLanguage(thisAnimal.popupStringID);
			DoInfoPopupByMainBodyString(LocalStrings.PopupTitleStrings.info, popupString, LocalStrings.PopupFooterStrings.empty);
		}
	}
	// use singleton to notify all the hunters playing pattycake with helper dudes
	public void NotifyHunters(HumanController thisHuman, float cameraX, AnimalController target) {
		
		// Ignored while the hunt notice button or choice panel is already up, so the first
		// sighting stands. Otherwise every human is told of the sighting, the target marker
		// follows the animal, and the camera x is kept for ClickHunterNotify.
		if(!myInputManager.huntingNotifyButton.activeSelf && !myInputManager.huntingChoicePanel.activeSelf) {	// during these, ignore helper dude notifications
				
			for(int i = 0; i < humanControllers.Count; i++) {
				HumanController controller = humanControllers[i] as HumanController;
				if(controller) {
					controller.PreySightedHunter(thisHuman, target);
				}
			}
			// need animal target selection marker to open up to target getter
			if(myInputManager.AnimalTargetMarker)
			{
				myInputManager.AnimalTargetMarker.GetComponent<AnimalTargetMarker>().SetAnimal(target);
			}
			 
			hunterNotifyCameraX = cameraX;
			myInputManager.huntingNotifyButton.SetActive(true);
		}
	}
	
	// in the hunting setup, when a target is picked by the player, notify all the hunters who found it to go after it
	public void SetHuntersTarget(AnimalController thisAnimal) {
		
		foreach(HumanController thisHuman in HuntingParty) {
			thisHuman.SetDirectedTarget(thisAnimal);
		}
	}
	
	// when a hunter is waiting, press the hunting go button on hud to atack
	public void DoHunterAttack() {
		// Sends every human that is searching or waiting on a target into its attack.
		for(int i = 0; i < humanControllers.Count; i++) {
			HumanController controller = humanControllers[i] as HumanController;
			if(controller.IsHumanHuntingSearchOrTargetWaiting()) {
				controller.DoHuntingAttack();
			}
		}
	}
	
	public void ClickNoSkilledHuman() {
		myInputManager.noSkilledHumanButton.SetActive(false);
	}
	
	public void ClickNoResourceFound() {
		myInputManager.noResourceFoundButton.SetActive(false);
	}
	
	public void ClickHunterNotify() {
		// camera move to this spot, then activate the choice panel
		if(myCameraController.gotoXPos(hunterNotifyCameraX)) {
			myInputManager.huntingNotifyButton.SetActive(false);
			myInputManager.huntingChoicePanel.SetActive(true);
		}
	}
	
	public void HunterCameraUpdatePos(float xPos) {
		myCameraController.gotoXPos(xPos);
	}
	
	public void CancelHunterCam() {
		foreach(HumanController thisHuman in humanControllers) {
			thisHuman.SetHunterCam(false);
		}
	}

	// "continue" button clicked in hunting choice panel
	public void ContinueSearching() {
		// hunters all start looking again, based on each one still waiting first looking one more time
		
		HumanController character1 = null;
		// The first waiting hunter that is on screen rebuilds its ignore list from every live
		// animal in view and searches again; each other hunting human then copies that list, so
		// they skip the same animals.
		for(int i = 0; i < humanControllers.Count; i++) {
			character1 = humanControllers[i] as HumanController;
			if(character1.IsHumanHuntingTargetWait() && IsValidHunterWithIgnoreTargets(character1)) {
				character1.DoContinueSearch();
				break;
			}
		}

		if(character1) {
			for(int i = 0; i < humanControllers.Count; i++) {
				HumanController character2 = humanControllers[i] as HumanController;
				if(character2 != character1 && character2.IsHumanHuntingSearchOrTargetWaiting()) {
					foreach(AnimalController myAnimal in character1.ignoreTargets) {
						character2.ignoreTargets.Add(myAnimal);
					}
					
					// one human could have picked it up, but the others all need to find a new target
					character2.DoContinueSearch();
				}
			}
		}
	}
	
	/// <summary>
	/// Pauses and counts hunters so HunterInPosition can wait for all of them; with no hunters
	/// nothing happens.
	/// </summary>
	public void SetupHuntingAmbush() {
		
		ArrayList huntingHumans = GetHunters();
		
		if(huntingHumans.Count > 0) {
			pauseGame = true;
			AmbushHuntersWaiting = huntingHumans.Count;
			
			myInputManager.AnimalTargetMarker.SetActive(true);
			
			myInputManager.ShowHumanAmbushSelectPanel(true, huntingHumans);	// panel to "Go" and ready to pause game
		}		
	}
	
	// callback from hunting ambush character, when each one gets in position - notify and wait for all, then go
	public void HunterInPosition() {
		// Each arrival lowers the count; at zero every human in ambush wait is released together.
		// The go sound plays only if the first human in the list is one of them.
		AmbushHuntersWaiting--;
		if(AmbushHuntersWaiting <= 0) {
			for(int i = 0; i < humanControllers.Count; i++) {
				HumanController controller = humanControllers[i] as HumanController;
				if(controller.IsHumanHuntingAmbushWait()) {
					if(i == 0) {
						AudioSource.PlayClipAtPoint(controller.ambushGoSound, controller.gameObject.transform.position, AudioVolume);
					}
					controller.HuntingAmbushGo();
				}
			}
		}
	}
	
	/// <summary>
	/// Unpauses and hides the ambush panel and marker; HunterInPosition still waits for every
	/// hunter counted at setup.
	/// </summary>
	public void DoHuntingAmbush() {	// "go" ambush button clicked
		pauseGame = false;
		
		if(myInputManager && myInputManager.AnimalTargetMarker) {
			myInputManager.AnimalTargetMarker.SetActive(false);
		}
		if(myInputManager) {
			myInputManager.ShowHumanAmbushSelectPanel(false, null);	// hide the ambush panel
		}
	}
	
	/// <summary>
	/// Undoes SetupHuntingAmbush and stops every human still searching or waiting on a target.
	/// </summary>
	public void CancelHuntingAmbush() {
		pauseGame = false;
		CancelHunterCam();
		myInputManager.AnimalTargetMarker.SetActive(false);
		myInputManager.ShowHumanAmbushSelectPanel(false, null);	// hide the ambush panel
		CancelHunters();
	}
	
	//! hunters searching for new targets - need to build list of animals to ignore from the camera's window
	public bool IsValidHunterWithIgnoreTargets(HumanController thisController) {
		bool shouldSearch = false;
		Camera theCamera = Camera.main;
		if(theCamera) {
			
			Vector2 topLeft;
			Vector2 botRight;
			Vector3 topLeftLocal = theCamera.ViewportToWorldPoint( new Vector3(0, 0, 0));
			Vector3 botRightLocal = theCamera.ViewportToWorldPoint( new Vector3(1, 1, 0));
			
			float widthHalf = (botRightLocal.x - topLeftLocal.x)/2;
			float heightHalf = (botRightLocal.y - topLeftLocal.y)/2;
			topLeft.x = theCamera.transform.position.x - widthHalf;
			topLeft.y = theCamera.transform.position.y - heightHalf;
			botRight.x = theCamera.transform.position.x + widthHalf;
			botRight.y = theCamera.transform.position.y + heightHalf;
			
			Rect screenRect = new Rect(topLeft.x, topLeft.y, (botRight.x - topLeft.x), (botRight.y - topLeft.y));
			
			if(screenRect.Contains(thisController.gameObject.transform.position)) {
				shouldSearch = true;
				
				thisController.ignoreTargets.Clear();
				Collider2D[] animals = Physics2D.OverlapAreaAll(topLeft, botRight);
				for(int j = 0; j < animals.Length; j++) {
					Collider2D hit = animals[j];
					AnimalController animController = hit.gameObject.GetComponentInChildren<AnimalController>();
					if(animController != null && animController.health > 0) {
						thisController.ignoreTargets.Add(animController);
					}
				}
			}
		}
		
		return shouldSearch;
	}

	public void CancelHunters() {
		for(int i = 0; i < humanControllers.Count; i++) {
			HumanController controller = humanControllers[i] as HumanController;
			if(controller.IsHumanHuntingSearchOrTargetWaiting()) {
				controller.CancelHuntingSearch();
			}
		}	
	}
	
	/// <summary>
	/// Clears any pause and cancels only humans in the huntingTargetWait state whose colliders
	/// overlap the current view; hunters off screen keep waiting.
	/// </summary>
	public void CancelHuntersInView() {
		
		Camera theCamera = Camera.main;
		CancelHunterCam();
		
		if(pauseGame) {	// in case it's paused for targets, cancel buttons from hunter-requested window
			pauseGame = false;
		}
		
		if(theCamera) {
			
			Vector2 topLeft;
			Vector2 botRight;
			Vector3 topLeftLocal = theCamera.ViewportToWorldPoint( new Vector3(0, 0, 0));
			Vector3 botRightLocal = theCamera.ViewportToWorldPoint( new Vector3(1, 1, 0));
			
			float widthHalf = (botRightLocal.x - topLeftLocal.x)/2;
			float heightHalf = (botRightLocal.y - topLeftLocal.y)/2;
			topLeft.x = theCamera.transform.position.x - widthHalf;
			topLeft.y = theCamera.transform.position.y - heightHalf;
			botRight.x = theCamera.transform.position.x + widthHalf;
			botRight.y = theCamera.transform.position.y + heightHalf;
			
			Collider2D[] humans = Physics2D.OverlapAreaAll(topLeft, botRight);
			for(int i = 0; i < humans.Length; i++) {
				Collider2D hit = humans[i];
				HumanController humController = hit.gameObject.GetComponentInChildren<HumanController>();
				
				if(humController != null && humController.myState == HumanState.huntingTargetWait) {
					humController.DoHuntingCancel();
				}
			}
		}
	}
	
	public ArrayList GetHunters() {
		
		ArrayList huntingHumans = new ArrayList();
		
		for(int i = 0; i < humanControllers.Count; i++) {
			HumanController controller = humanControllers[i] as HumanController;
			
			if(controller.IsHumanHuntingSearchOrTargetWaiting()) {
				huntingHumans.Add(controller);
			}
		}

		return huntingHumans;
	}
	
	public ArrayList GetHuntersInView() {
		
		ArrayList huntingHumans = new ArrayList();
		
		Camera theCamera = Camera.main;
		if(theCamera) {
			
			Vector2 topLeft;
			Vector2 botRight;
			Vector3 topLeftLocal = theCamera.ViewportToWorldPoint( new Vector3(0, 0, 0));
			Vector3 botRightLocal = theCamera.ViewportToWorldPoint( new Vector3(1, 1, 0));
			
			float widthHalf = (botRightLocal.x - topLeftLocal.x)/2;
			float heightHalf = (botRightLocal.y - topLeftLocal.y)/2;
			topLeft.x = theCamera.transform.position.x - widthHalf;
			topLeft.y = theCamera.transform.position.y - heightHalf;
			botRight.x = theCamera.transform.position.x + widthHalf;
			botRight.y = theCamera.transform.position.y + heightHalf;
			
			Collider2D[] humans = Physics2D.OverlapAreaAll(topLeft, botRight);
			for(int i = 0; i < humans.Length; i++) {
				Collider2D hit = humans[i];
				HumanController humController = hit.gameObject.GetComponentInChildren<HumanController>();
				if(humController != null && humController.myState == HumanState.huntingTargetWait) {
					huntingHumans.Add(humController);
				}
			}
		}
		return huntingHumans;
	}
	
	//+++ camera methods
	
	public Vector3 GetStartingCameraPos() {
		// Returns the first camera node flagged as the start, with z zeroed, or the origin when
		// none is flagged.
		Vector3 result = Vector3.zero;
		
		for(int i = 0; i < cameraNodes.Length; i++) {
			if(cameraNodes[i].startingNode) {
				result = cameraNodes[i].transform.position;
				result.z = 0;
				break;
			}
		}
		
		return result;
	}
	
	#region list controllers
	public void AddAnimalController(AnimalController thisAnimal) {
		if(!animalControllers.Contains(thisAnimal)) {
			animalControllers.Add(thisAnimal);
		}
	}
	
	public void RemoveAnimalController(AnimalController thisAnimal) {
		// Also asks each human to drop the animal from its own lists.
		animalControllers.Remove(thisAnimal);
		
		// remove the animal from everyone's lists
		foreach(HumanController thisHuman in humanControllers)
		{
			thisHuman.RemoveAnimal(thisAnimal);
		}
	}
	#endregion
	
	/// <summary>
	/// An animal is seen when closer than sightRadius and within 75 degrees of the human's left
	/// axis (-right), or closer than 2 units in any direction.
	/// </summary>
	public ArrayList HumanGetAnimalsInView(HumanController thisHuman) {
		
		ArrayList animalsInView = new ArrayList();
		foreach(AnimalController thisAnimal in animalControllers) {
			if(thisAnimal) {
				
				float dist = Vector3.Distance(thisHuman.transform.position, thisAnimal.transform.position);
				float radius = thisHuman.sightRadius;		// circle around
				if(dist < radius) {		// adds vision algorithm to check if close
					Vector3 direction = thisAnimal.transform.position - thisHuman.transform.position;
					direction.Normalize();
					Vector3 sightAxis = -thisHuman.transform.right;
					float degreesBetween = Vector3.Angle(direction, sightAxis);
					
					if(degreesBetween < 75 || dist < 2.0f) {
						animalsInView.Add(thisAnimal);
					}
				}
			}
		}
		
		return animalsInView;
	}
	
	/// <summary>
	/// Crouching halves the animal's vision radius, so 8 becomes 4. The forward axis is right, or
	/// left when flipRotation is set, with the same 75-degree cone and 2-unit close range as above.
	/// </summary>
	public ArrayList AnimalGetHumansInView(AnimalController thisAnimal) {
		
		ArrayList humansInView = new ArrayList();
		foreach(HumanController thisHuman in humanControllers) {
				
			float dist = Vector3.Distance(thisAnimal.transform.position, thisHuman.transform.position);
			float radius = thisAnimal.visionRadius;	
				
			if(thisHuman.IsCrouched()) {
				radius *= 0.5f;			// halve it if crouching
			}
				
			if(dist < radius) {
				Vector3 direction = thisHuman.transform.position - thisAnimal.transform.position;
				direction.Normalize();
				
				Vector3 forwardAxis;
				if(thisAnimal.flipRotation) {
					forwardAxis = -thisAnimal.transform.right;
				}
				else {
					forwardAxis = thisAnimal.transform.right;
				}
				float degreesBetween = Vector3.Angle(direction, forwardAxis);
				
				if(degreesBetween < 75 || dist < 2.0f) {
					humansInView.Add(thisHuman);
				}
			}
		}
		
		return humansInView;
	}
	
	/// <summary>
	/// Duplicates are ignored, but the cave bonus, shelter and heat are refreshed on every call.
	/// </summary>
	public void AddProp(GameObject thisProp) 
	{
		if(!gameProps.Contains(thisProp)) {
			gameProps.Add(thisProp);
		}
		
		CheckCaveBonus();
		UpdateShelter();
		UpdateHeat();
	}
	
	public void RemoveProp(GameObject thisProp) 
	{
		if(gameProps.Contains(thisProp)) {
			// During the tutorial a prop is removed only while the tutorial waits for the camp to
			// be taken down, and emptying the list reports that event; at other tutorial steps the
			// prop stays registered.
			if(doingTutorial) {
				if(myTutorialManager.WaitingForTutorialEvent(TutorialEventNotify.camp_deconstructed)) {
					gameProps.Remove(thisProp);
				
					if(gameProps.Count == 0) {
						myTutorialManager.ReceiveTutorialEvent(TutorialEventNotify.camp_deconstructed);
					}
				}
			}
			else {
				gameProps.Remove(thisProp);
			}
		}
		
		CheckCaveBonus();
		UpdateShelter();
		UpdateHeat();
	}
	
	public void SetPropInUse(GameObject thisProp, bool use) {
		foreach(GameObject tempProp in gameProps) {
			if(tempProp == thisProp) {
				ResourceInfo resource = tempProp.GetComponent<ResourceInfo>();
				if(resource) {
					resource.SetInUse(use);
					break;
				}
			}
		}
	}
	
	/// <summary>
	/// Returns the first prop of that type not in use, or null; HumanBirthCheck relies on this, so
	/// a tent in use blocks births.
	/// </summary>
	public GameObject FindPropType(PropsType thisPropType) 
	{
		GameObject result = null;
		
		foreach(GameObject thisProp in gameProps) {
			
			ResourceInfo thisResource = thisProp.GetComponent<ResourceInfo>();
			if(thisResource && thisResource.propsClass == thisPropType && !thisResource.GetInUse()) {
				result = thisProp;
				break;
			}
		}
		return result;		// to start new process in loop
	}

	/// <summary>
	/// Returns the first fire without a cooking station yet, or null.
	/// </summary>
	public GameObject FindFireForCookingStation() 
	{
		GameObject result = null;
		
		foreach(GameObject thisProp in gameProps) {
			
			ResourceInfo thisResource = thisProp.GetComponent<ResourceInfo>();
			if(thisResource && thisResource.propsClass == PropsType.prop_fire && !thisResource.fireHasCooking) {
				result = thisProp;				// find a fire with no cooking

				break;
			}
		}
		
		return result;		// to start new process in loop
	}	
	
	/// <summary>
	/// Button slot i matches the skill's index in CommandButtonSkills.
	/// </summary>
	public void CreateCommandButtons(ResourceInfo thisResource) 
	{
		if(thisResource.CommandButtonSkills.Length > 0) {
			for(int i = 0; i < thisResource.CommandButtonSkills.Length; i++) {
				myCommandMenu.AddCommandButtonToResource(thisResource, thisResource.CommandButtonSkills[i], i);
			}
		}
	}

	/// <summary>
	/// Adds an object that changes it's texture based on the time of year (specific call to SetSeasonalSprite off updateseason-fn
	/// </summary>
	/// <param name='thisSO'>
	/// The seasonal object.
	/// </param>
	public void AddSeasonalObject(SeasonalObject thisSO) {
		seasonalObjects.Add(thisSO);
	}

	public void AddSeasonalResource(ResourceInfo thisResource) {
		seasonalResources.Add(thisResource);
	}

	private void UpdateSeason() {
		foreach(SeasonalObject thisObject in seasonalObjects) {
			thisObject.SetSpriteForSeason(currentSeason);			
		}

		foreach(ResourceInfo thisObject in seasonalResources) {
			thisObject.SetSpriteForSeason(currentSeason);			
		}
	}	
	
	/// <summary>
	/// The camp snaps to the camera node the controller picks for the location; with no node the
	/// camp stays where it was.
	/// </summary>
	public void SetCampLocation(Vector3 thisLocation) {
		
		Vector3 cameraPos;
		CameraNode thisNode = myCameraController.GetMyCameraNode(thisLocation);
		if(thisNode) {
			cameraPos = thisNode.transform.position;
			cameraPos.z = 0;
			campLocation = cameraPos;
		}
		
	}
	public Vector3 GetCampLocation() {
		return campLocation;
	}
	
	// cave specific, change burn rates, limit camera move, etc...
	public void RegisterCaveNode(CaveNode thisNode) {
		levelCaveNode = thisNode;
	}
	
	// check when a prop is added/destroyed for bonus
	public void CheckCaveBonus() 
	{
		// Recomputed from scratch: true only when a tent lies inside the cave node's bounds, and
		// false with no cave node. The HUD is told either way.
		if(levelCaveNode) {
			levelCaveBonus = false;
			
			foreach(GameObject thisTent in gameProps) {
				ResourceInfo resource = thisTent.GetComponent<ResourceInfo>();
				if(resource && resource.propsClass == PropsType.prop_tent && levelCaveNode.ObjectInBounds(thisTent)) {
					levelCaveBonus = true;
					break;
				}
			}
		}
		else {
			levelCaveBonus = false;
		}
		
		if(myHudManager) {
			myHudManager.ShowCaveBonus(levelCaveBonus);
		}
	}

	
	
	// called when a hunter attempts to start the new wave of hunting (continue)
	public void AddToHuntingParty(HumanController thisHunter) {
		if(!HuntingParty.Contains(thisHunter)) {
			HuntingParty.Add(thisHunter);
		}
	}
	
	// called when a hunter closes his "search window", cancel ("Not This One")
	public void RemoveFromHuntingParty(HumanController thisHunter) {
		if(HuntingParty.Contains(thisHunter)) {
			HuntingParty.Remove(thisHunter);
		}
	}
	
	public int GetHuntingPartySize() {
		return HuntingParty.Count;
	}
	
	public void DoTrainingPanel(HumanInfo thisHuman, SkillData thisSkill) 
	{
		myInputManager.DoTrainingPanel(thisHuman, thisSkill);
	}
	
	/// <summary>
	/// Frees the first human carrying a child with that name.
	/// </summary>
	public void LeaveMyMom(string myName) {
		for(int i = 0; i < humanControllers.Count; i++) {
			HumanController controller = humanControllers[i] as HumanController;
			if(controller.myHumanInfo.carriedChildName == myName) {
				controller.DropChild();
				break;
			}
		}
	}
	
	/// <summary>
	/// Matching is by name, and only the first human with that name is changed.
	/// </summary>
	public void CureBabyDiseaseByName(string babyName) {
		for(int i = 0; i < humanControllers.Count; i++) {
			HumanController controller = humanControllers[i] as HumanController;
			if(controller.myHumanInfo.Name == babyName) {
				controller.myHumanInfo.diseased = false;
				break;
			}
		}
	}
	
	/// <summary>
	/// Instant healing sets health to 100; otherwise it adds 5 up to 100, so 97 becomes 100.
	/// </summary>
	public void HealBabyByName(string babyName, bool instant=false) {

		for(int i = 0; i < humanControllers.Count; i++) {
			HumanController controller = humanControllers[i] as HumanController;
			if(controller.myHumanInfo.Name == babyName) {
				if(instant) {
					controller.myHumanInfo.health = 100;
				}
				else {
					controller.myHumanInfo.health += 5;
					if(controller.myHumanInfo.health > 100) {
						controller.myHumanInfo.health = 100;
					}
				}
				break;
			}
		}
	}
	
	/// <summary>
	/// True when the named human is diseased or below 100 health; an unknown name gives false.
	/// </summary>
	public bool IsBabyDiseasedOrHurt(string babyName) {
		for(int i = 0; i < humanControllers.Count; i++) {
			HumanController controller = humanControllers[i] as HumanController;
			if(controller.myHumanInfo.Name == babyName) {
				if(controller.myHumanInfo.diseased || controller.myHumanInfo.health < 100) {
					return true;
				}
				break;
			}
		}
		return false;
	}
	
	// used to notify the player of the gameplay mechanics as the game progresses
	public void DoGameEventPopup(GameEventNotify thisEvent) {
		
		// Each first-time notice is written to PlayerPrefs and saved at once, so it stays
		// shown-once even if the game stops before SaveGameData. The baby death warning has no
		// flag and shows every time; nothing shows during the tutorial, and the flags stay unset
		// then.
		if(!doingTutorial) {
			if(thisEvent == GameEventNotify.baby_died_nopickup) {
				DoInfoPopup(LocalStrings.PopupTitleStrings.warning, LocalStrings.PopupMainBodyStrings.warning_baby_died_nopickup, LocalStrings.PopupFooterStrings.empty);
			}
			else if(thisEvent == GameEventNotify.animal_carcass_rotted && !first_animal_rotted) {
				DoInfoPopup(LocalStrings.PopupTitleStrings.warning, LocalStrings.PopupMainBodyStrings.warning_animal_carcass_rotted, LocalStrings.PopupFooterStrings.empty);
				first_animal_rotted = true;
				PlayerPrefs.SetInt("first_animal_rotted", 1);
				PlayerPrefs.Save();	
			}
			else if(thisEvent == GameEventNotify.first_dangerous_animal && !first_dangerous_animal_trigger) {
				DoInfoPopup(LocalStrings.PopupTitleStrings.info, LocalStrings.PopupMainBodyStrings.info_dangerous_animal, LocalStrings.PopupFooterStrings.empty);
				first_dangerous_animal_trigger = true;
				PlayerPrefs.SetInt("first_dangerous_animal_trigger", 1);
				PlayerPrefs.Save();
			}
			else if(thisEvent == GameEventNotify.first_fall && !first_fall_trigger) {
				DoInfoPopup(LocalStrings.PopupTitleStrings.info, LocalStrings.PopupMainBodyStrings.info_first_fall, LocalStrings.PopupFooterStrings.empty);
				first_fall_trigger = true;
				PlayerPrefs.SetInt("first_fall_trigger", 1);
				PlayerPrefs.Save();
			}
			else if(thisEvent == GameEventNotify.first_flint && !first_flint_trigger) {
				DoInfoPopup(LocalStrings.PopupTitleStrings.info, LocalStrings.PopupMainBodyStrings.info_first_flint, LocalStrings.PopupFooterStrings.empty);
				first_flint_trigger = true;
				PlayerPrefs.SetInt("first_flint_trigger", 1);
				PlayerPrefs.Save();
			}
			else if(thisEvent == GameEventNotify.first_hunt && !first_hunt_trigger) {
				DoInfoPopup(LocalStrings.PopupTitleStrings.info, LocalStrings.PopupMainBodyStrings.info_first_hunt, LocalStrings.PopupFooterStrings.empty);
				first_hunt_trigger = true;
				PlayerPrefs.SetInt("first_hunt_trigger", 1);
				PlayerPrefs.Save();
			}
			else if(thisEvent == GameEventNotify.first_summer && !first_summer_trigger) {
				DoInfoPopup(LocalStrings.PopupTitleStrings.info, LocalStrings.PopupMainBodyStrings.info_first_summer, LocalStrings.PopupFooterStrings.empty);
				first_summer_trigger = true;
				PlayerPrefs.SetInt("first_summer_trigger", 1);
				PlayerPrefs.Save();
			}
			else if(thisEvent == GameEventNotify.low_fire && !first_low_fire_trigger) {
				DoInfoPopup(LocalStrings.PopupTitleStrings.info, LocalStrings.PopupMainBodyStrings.info_low_fire, LocalStrings.PopupFooterStrings.empty);
				first_low_fire_trigger = true;
				PlayerPrefs.SetInt("first_low_fire_trigger", 1);
				PlayerPrefs.Save();
			}
		}
	}
	
	//! This one calls input manager to bubble up (or style) the popup panel
	public void DoInfoPopupByMainBodyString(LocalStrings.PopupTitleStrings titleID, string mainString, LocalStrings.PopupFooterStrings footerID) 
	{
		myInputManager.DoHelpDudeInfoPopupPanelByMainBodyString(titleID, mainString, footerID);
	}
	
	public void DoInfoPopup(LocalStrings.PopupTitleStrings titleID, LocalStrings.PopupMainBodyStrings mainID, LocalStrings.PopupFooterStrings footerID) 
	{
		myInputManager.DoHelpDudeInfoPopupPanel(titleID, mainID, footerID);
	}
	
	public bool InfoPopupDisplaying() 
	{
		return myInputManager.helpDudeInfoPopupPanel.activeSelf;
	}	
	
	public void CloseInfoPopup() {
		myInputManager.CloseHelpDudeInfoPopupPanel();
	}
	
	public void SetDoingTutorial(bool tutorial) {
		doingTutorial = tutorial;
	}
	public void HideCommandMenuCommands() {
		if(myCommandMenu) {
			myCommandMenu.HideAllCommands();
		}
	}

	public void ShowCommandMenuCommandForSkill(SkillData thisSkill, bool enable) {
		if(myCommandMenu) {
			myCommandMenu.TurnOnCommandForSkill(thisSkill, enable);
		}
	}
	
	public GameObject FindCommandButtonForSkill(SkillData thisSkill) {
		if(myCommandMenu) {
			return myCommandMenu.FindCommandButtonForSkill(thisSkill);
		}
		return null;
	}
	
	public bool GameIsDoingTutorial() {
		return doingTutorial;
	}
	
	// call here from ui-touched scripts - buildResourceItem - resourceCraftablePressed, InputManager[inputController] - achievementPanelGoButton pressed/backgroundTap or craftablePanelCancelCraftButton pressed...
	public void NotifyTutorialManager(GameObject thisUIObject) {
		if(myTutorialManager) {
			myTutorialManager.UIObjectSelected(thisUIObject);
		}
	}
	
	public void NotifyTutorialManagerExpectedCommand(TutorialCommandCheck thisCommand) {
		if(myTutorialManager) {
			myTutorialManager.ExpectedCommandNotify(thisCommand);
		}
	}
	
	public void OnBackgroundTap() {
		if(!doingTutorial) {
			myInputManager.OnBackgroundTap();
			myHudManager.ResetHud();
		}
	}
	
	public bool InputPanelDisplaying() {
		return myInputManager.IsDisplayingPanel();
	}
	

	//! the following methods are used to grab UI objects from singletons and check them inside generic repeating tutorial events
	public GameObject GetHuntingNotifyButtonObject() {
		return myInputManager.huntingNotifyButton;
	}
	
	public GameObject GetHuntingChoicePanelObject() {
		return myInputManager.huntingChoicePanel;
	}
	
	public GameObject GetVisibleHumanAmbushTarget() {
		
		// Searches the whole scene on each call and returns the first ambush target whose renderer
		// some camera currently sees.
		HumanAmbushTarget[] targets = FindObjectsOfType(typeof(HumanAmbushTarget)) as HumanAmbushTarget[];
		foreach(HumanAmbushTarget thisTarget in targets) {
			if(thisTarget.gameObject && thisTarget.gameObject.renderer && thisTarget.gameObject.renderer.isVisible) {
				return thisTarget.gameObject;
			}
		}
		return null;
	}
	
	public GameObject GetHumanAmbushSelectPanel() {
		return myInputManager.humanAmbushSelectPanel;
	}
	
	public GameObject GetAmbushPanelGoButton() {
		return myInputManager.GetAmbushPanelGoButton();
	}
	
	public GameObject GetSkillsTab() {
		return myInputManager.GetSkillsTab();
	}
	
	public GameObject GetAnimalTargetMarker() {
		AnimalTargetMarker marker = FindObjectOfType(typeof(AnimalTargetMarker)) as AnimalTargetMarker;
		return marker ? marker.gameObject : null;
	}

	//! this is used by some ui-touched actions, to veto the received touch until the specific criteria is met
	public bool TutorialCommandAllowed(TutorialCommandCheck thisCommand) {
		// Without a tutorial manager every command is refused.
		if(myTutorialManager) {
			return myTutorialManager.TutorialCheckCommand(thisCommand);
		}
		return false;
	}
	
	// first example was the low fire pre-action
	public void SendTutorialEventNotify(TutorialEventNotify thisEvent) {
		// checking if the event is speced first
		if(myTutorialManager && myTutorialManager.WaitingForTutorialEvent(thisEvent)) {
			myTutorialManager.ReceiveTutorialEvent(thisEvent);
		}
	}

	public bool TutorialWaitingForEvent(TutorialEventNotify thisEvent) {
		if(myTutorialManager) {
			return myTutorialManager.WaitingForTutorialEvent(thisEvent);
		}
		return false;
	}
	
	/// <summary>
	/// The given label is updated to show the new state.
	/// </summary>
	public void ToggleGodMode(Text thisTextObject) {
		godMode = !godMode;
		if(godMode) {
			thisTextObject.text = "God Mode\nOn";
		}
		else {
			thisTextObject.text = "God Mode\nOff";
		}
	}
	
	public bool GetGodMode() {
		return godMode;
	}
	
	//+++ debug methods

	public void DebugSpawnTribeMember() 
	{
		TribeSpawner.SpawnerSpawnRandomHuman(campLocation);
	}
	
	/// <summary>
	/// Candidates must be alive and free for a new task. The lowest-health candidate is the default
	/// choice, but when that lowest health is 25 or less and any candidate is diseased or holds a
	/// diseased or hurt child, the lowest-health one of those wins instead.
	/// </summary>
	public HumanController GetHumanControllerNeedsHealing(HumanController healer) 
	{
		HumanController mostHurt = null;
		HumanController mostHurtDiseased = null;
		int healthLow = 101;
		
		for(int i = 0; i < humanControllers.Count; i++) 
		{
			HumanController controller = humanControllers[i] as HumanController;
			HumanInfo info = controller.myHumanInfo;
			
			if(info && info.health > 0 && (controller != healer) && controller.HumanCanDoNewTask()) {
				
				int health = controller.myHumanInfo.health;
				
				// Candidates are hurt, diseased, or carrying a diseased or hurt child, and not the
				// healer.
				if(health < 100 || info.diseased || (info.carryingChild && IsBabyDiseasedOrHurt(info.carriedChildName))) {
					if(health < healthLow) {
						mostHurt = controller;
						healthLow = health;
					}

					if(info.diseased || (info.carryingChild && IsBabyDiseasedOrHurt(info.carriedChildName))) {
						if(mostHurtDiseased != null) {
							if(health < mostHurtDiseased.myHumanInfo.health) {
								mostHurtDiseased = controller;
							}
						}
						else {
							mostHurtDiseased = controller;
						}
					}
				}
			}
		}

		// Example: A at health 20 and not diseased, B at 60 and diseased; healthLow is 20, so B is
		// returned rather than A.
		if(healthLow <= 25 && mostHurtDiseased != null) {
			return mostHurtDiseased;
		}

		if(mostHurt) {
			return mostHurt;
		}
		
		return null;
	}
	
	//+++ build on tree check
	
	public bool HumansInRadius(GameObject thisObject, float radius) 
	{
		// True if any living human is strictly closer than radius; the loop does not stop early.
		bool result = false;		// default to no humans in range
		
		foreach(HumanController controller in humanControllers) {
			if(controller.myHumanInfo.health > 0 && Vector3.Distance(thisObject.transform.position, controller.gameObject.transform.position) < radius) {
				result = true;
			}
		}
		return result;
	}
	
	public SkillData GetDeconstructSkill() {
		if(myCommandMenu) {
			return myCommandMenu.DeconstructSkill;
		}
		return null;
	}

	public SkillData GetChildcareSkill() {
		if(myCommandMenu) {
			return myCommandMenu.ChildcareSkill;
		}
		return null;
	}

	/// <summary>
	/// Compares against every human still in the list, including the dead awaiting midnight
	/// removal.
	/// </summary>
	public bool IsNameAvailable(string newName) {
		
		bool available = true;
		foreach(HumanController controller in humanControllers) {
			if(controller.myHumanInfo.Name == newName) {
				available = false;	// loop all and compare, to catch any name
			}
		}
		return available;
	}

	
	/// <summary>
	/// Estimates the trip with the same formulas as DoFoodTravel and ConsumeDaysOfFuel and shows
	/// storage capped at 100 percent. The button and day count are kept for HelpDudeTravelPanelGo.
	/// </summary>
	public void DoWorldMapTravelDialog(WorldMapButton thisButton, int daysTravel) {
		
		int FoodDays = (int)((materials[7]+materials[0]+materials[4]+materials[8])/dailyFood);
		int FuelDays = (int)((materials[10] + materials[1])/FuelPerDay);
		
		int StoragePercentage = (int)(storagePercentage*100);
		if(StoragePercentage > 100) {
			StoragePercentage = 100;
		}
		string popupMessage = LocalStrings.GetPopupMainBodyStringForCurrentLanguage(LocalStrings.PopupMainBodyStrings.info_remember_camp_breakdown)+ "\n\nCost to Move Camp\n\n"+
					"Travel Time: "+ daysTravel.ToString() + " Days\n\n" +
					"Current Resources\n"+
					"Food: "+ FoodDays.ToString()	+" Days\n"+
					"Fuel: "+ FuelDays.ToString()   +" Days\n"+
					"Storage: "+ StoragePercentage.ToString()+"%";
		
		requestingTravelButton = thisButton;
		travelDays = daysTravel;
		
		myInputManager.SetHelpDudeTravelPanelText(popupMessage);
		myInputManager.ShowHelpDudeTravelPanel(true);
	}

	public void HelpDudeTravelPanelGo() {
		myInputManager.ShowHelpDudeTravelPanel(false);
		if(requestingTravelButton) {
			requestingTravelButton.GotoLevel(travelDays);
		}
	}

	/// <summary>
	/// Cancel forgets the button, so a later Go does nothing.
	/// </summary>
	public void HelpDudeTravelPanelCancel() {
		requestingTravelButton = null;
		myInputManager.ShowHelpDudeTravelPanel(false);
	}
	

	public bool IsInTribe(HumanController thisHuman) {
		
		foreach(HumanController controller in humanControllers)
		{
			if(thisHuman == controller) {
				return true;
			}
		}
		return false;
	}
	
	// achievements
	public void IncrementAchievement(LocalStrings.AchievementID achieveID, int value) {
		
		// Progress counts only while below the top goal, and each star is rewarded once, the first
		// time its goal is crossed. With goals 5, 10 and 20, progress 8 plus 5 gives 13 and
		// crosses only the two-star goal; at 20 or more, further increments are ignored.
		if((int)achieveID < achievements.Length) {
			Achievement theAchievement = achievements[(int)achieveID];
			
			if(theAchievement != null) {
				if(theAchievement.totalStars == 1) {
					if(achievementData[(int)achieveID] < theAchievement.oneStarGoal) {
						achievementData[(int)achieveID] += value;
						if(achievementData[(int)achieveID] >= theAchievement.oneStarGoal) {
							RewardAchievement(achieveID, 1);
						}
					}
				} 
				else if(theAchievement.totalStars == 2) {
					if(achievementData[(int)achieveID] < theAchievement.twoStarGoal) {
						
						bool oneCheck = false;
						
						if(achievementData[(int)achieveID] >= theAchievement.oneStarGoal) {
							oneCheck = true;	
						}
						
						achievementData[(int)achieveID] += value;
						
						if(!oneCheck && achievementData[(int)achieveID] >= theAchievement.oneStarGoal) {
							RewardAchievement(achieveID, 1);
						}
						
						if(achievementData[(int)achieveID] >= theAchievement.twoStarGoal) {
							RewardAchievement(achieveID, 2);
						}
					}
				}
				else {
					// Any star count other than 1 or 2 takes this three-star path.
					if(achievementData[(int)achieveID] < theAchievement.threeStarGoal) {
						
						bool oneCheck = false;
						bool twoCheck = false;
						
						if(achievementData[(int)achieveID] >= theAchievement.oneStarGoal) {
							oneCheck = true;	
						}
						if(achievementData[(int)achieveID] >= theAchievement.twoStarGoal) {
							twoCheck = true;	
						}
						achievementData[(int)achieveID] += value;
						
						if(!oneCheck && achievementData[(int)achieveID] >= theAchievement.oneStarGoal) {
							RewardAchievement(achieveID, 1);
						}
						
						if(!twoCheck && achievementData[(int)achieveID] >= theAchievement.twoStarGoal) {
							RewardAchievement(achieveID, 2);
						}
						
						if(achievementData[(int)achieveID] >= theAchievement.threeStarGoal) {
							RewardAchievement(achieveID, 3);
						}
					}
				}
			}
		}
	}
	
	/// <summary>
	/// Keeps the tribe-size achievement at the largest tribe count seen; it never lowers the value
	/// and grants no reward.
	/// </summary>
	public void UpdateAchievementTotal(LocalStrings.AchievementID achieveID) {	// for tribe size adjusting up, since need to track in level also
		
		if((int)achieveID < achievements.Length) {
			Achievement theAchievement = achievements[(int)achieveID];
			
			if(theAchievement != null && theAchievement.achievementID == LocalStrings.AchievementID.ACH_tribeSize) {
				
				if(GameManager.instance.humanControllers.Count > GameManager.instance.achievementData[(int)achieveID]) {
					GameManager.instance.achievementData[(int)achieveID] = GameManager.instance.humanControllers.Count;
				}
			}
		}
	}
	
	/// <summary>
	/// A product reward takes precedence over a material reward, and the amount follows the star
	/// count; the notification shows whether or not there is a reward.
	/// </summary>
	private void RewardAchievement(LocalStrings.AchievementID achieveID, int numberStars) {
		
		// add reward strings to checklist
		if(achievements[(int)achieveID] != null) {
			if(achievements[(int)achieveID].hasReward) {
				
				if(achievements[(int)achieveID].rewardProduct != ProductsType.none) {
					if(numberStars == 3) {
						AddToProducts(achievements[(int)achieveID].rewardProduct, achievements[(int)achieveID].threeStarRewardAmount);
					}
					else if(numberStars == 2) {
						AddToProducts(achievements[(int)achieveID].rewardProduct, achievements[(int)achieveID].twoStarRewardAmount);
					}
					else {
						AddToProducts(achievements[(int)achieveID].rewardProduct, achievements[(int)achieveID].oneStarRewardAmount);
					}
				}
				else if(achievements[(int)achieveID].rewardMaterial != ResourceMaterial.none) {
					if(numberStars == 3) {
						AddToMaterials(achievements[(int)achieveID].rewardMaterial, achievements[(int)achieveID].threeStarRewardAmount);
					}
					else if(numberStars == 2) {
						AddToMaterials(achievements[(int)achieveID].rewardMaterial, achievements[(int)achieveID].twoStarRewardAmount);
					}
					else {
						AddToMaterials(achievements[(int)achieveID].rewardMaterial, achievements[(int)achieveID].oneStarRewardAmount);
					}
				}
			}
			// bubble up the achievement notification here!
			if(myInputManager) {
				myInputManager.DoAchievementNotify(achievements[(int)achieveID], numberStars);
			}
		}
	}
}
