using System;
using UnityEngine;
using Object = UnityEngine.Object;

/// <summary>
/// The example's scenes: builds each level the way its Unity scene would, holding only the objects
/// the game's code finds or uses. The player's UI (Resources/UI/UICanvas) is not built
/// here: InputManager loads it itself when the level has no canvas.
///
/// Every level is a strip of camera nodes one view apart (a view is 2 * 7.5 * 1280/720 = 26.67
/// units wide), the camp at the starting node, a walkable band in the lower part of the view
/// (resources placed high in the view are shrunk by ResourceSpawner), and the HUD camera far away
/// at y = 1000 with the command menu and the scene buttons in its view.
/// </summary>
public static class Levels {

	public static readonly string[] Names = { "tundra_c2", "a13_lascaux", "tutorial" };
	public const string FirstLevel = "tundra_c2";

	// The main camera's half height; CameraController swipes only at this size (MaxOrthoSize).
	const float OrthoSize = 7.5f;
	// One view width: camera nodes are this far apart.
	const float ViewWidth = 2 * OrthoSize * 1280f / 720f;
	// The camera looks toward +z from here; level objects sit at z 0, the background far behind.
	const float CameraZ = -10;
	const float BackgroundZ = 50;
	// The walkable band: y from NavMinY to NavMaxY across the whole level.
	const float NavMinY = -6.5f;
	const float NavMaxY = 0.5f;
	// The HUD camera's place, far from the level.
	static readonly Vector3 HudCameraPos = new Vector3(0, 1000, CameraZ);

	public static void Build(string level) {
		if (level == "tundra_c2") {
			Tundra(false);
		} else if (level == "tutorial") {
			Tundra(true);
		} else if (level == "a13_lascaux") {
			Lascaux();
		} else {
			throw new ArgumentException("no level '" + level + "' (levels: " + string.Join(", ", Names) + ")");
		}
	}

	public static bool Exists(string level) {
		return Array.IndexOf(Names, level) >= 0;
	}

	// ---- the levels

	// tundra_c2: three views. Left: the river, the flint outcrop and a wanderer waiting to be found.
	// Camp (the start): the tribe, food and fuel. Right: the reindeer herd, the cave and the world
	// map button. Hyenas prowl by the flint, left, after a day. The tutorial is the same ground
	// with its steps, a skip button and a map button back to tundra_c2, without hyenas or wanderer.
	static void Tundra(bool tutorial) {
		float left = -ViewWidth;
		float right = ViewWidth;
		Common(new float[] { left, 0, right }, 1);

		Tribe(new Vector3(0, -3, 0));
		Spawner("BerrySpawner", "berries", new Vector3(-8, -1.5f, 0), 12);
		Spawner("BerrySpawner2", "berries", new Vector3(-6, -4.5f, 0), 12);
		Spawner("WoodSpawner", "deadwood", new Vector3(8, -1.5f, 0), 24);
		Spawner("WoodSpawner2", "deadwood", new Vector3(10, -4.5f, 0), 24);
		Placed("herbs", new Vector3(-11, -5, 0));
		Placed("bones", new Vector3(12, -3, 0));

		Water(new Vector3(left, NavMinY - 0.5f, 0));
		Placed("reeds", new Vector3(left - 6, -5, 0));
		Placed("reeds", new Vector3(left + 6, -5.5f, 0));
		Flint(new Vector3(left - 4, -2, 0));

		Herd("ReindeerSpawner", "reindeer", 4, new Vector3(right, -2, 0),
			new Vector3(right - 6, -1.5f, 0), new Vector3(right + 8, -4, 0), new Vector3(right + 2, -0.5f, 0));
		Cave(new Vector3(right + 9, -2, 0), new Vector2(8, 9));
		Scenery("Hill", new Vector3(right - 4, 3, 5), true);
		Scenery("Hill", new Vector3(left + 3, 3, 5), true);
		Scenery("Tree", new Vector3(-4, 2, 4), false);

		if (tutorial) {
			WorldMap(new Vector3(right + 11, 2, -1), "tundra_c2", 1);
			Tutorial();
		} else {
			WorldMap(new Vector3(right + 11, 2, -1), "a13_lascaux", 3);
			Animals("HyenaSpawner", "hyena", new Vector3(left - 4, -2, 0), 1, ProductionTimeScale.days);
			Wanderer(new Vector3(left - 8, -4, 0));
		}
	}

	// a13_lascaux: the painted cave is at camp, so a tent there gets the cave bonus. Left: a
	// reindeer herd grazing; right: the river, flint, and hyenas after two days.
	static void Lascaux() {
		float left = -ViewWidth;
		float right = ViewWidth;
		Common(new float[] { left, 0, right }, 1);

		Tribe(new Vector3(-2, -3, 0));
		Cave(new Vector3(0, -3, 0), new Vector2(12, 8));
		Spawner("BerrySpawner", "berries", new Vector3(-9, -1.5f, 0), 12);
		Spawner("WoodSpawner", "deadwood", new Vector3(9, -1.5f, 0), 24);
		Spawner("HerbSpawner", "herbs", new Vector3(-10, -5, 0), 48);
		Placed("bones", new Vector3(11, -4.5f, 0));

		Herd("ReindeerSpawner", "reindeer", 5, new Vector3(left, -2, 0),
			new Vector3(left - 8, -1.5f, 0), new Vector3(left + 6, -4.5f, 0), new Vector3(left - 2, -0.5f, 0));

		Water(new Vector3(right, NavMinY - 0.5f, 0));
		Placed("reeds", new Vector3(right - 5, -5.5f, 0));
		Flint(new Vector3(right + 4, -2, 0));
		Animals("HyenaSpawner", "hyena", new Vector3(right + 11, -3, 0), 2, ProductionTimeScale.days);

		Scenery("Hill", new Vector3(-6, 3, 5), true);
		Scenery("Hill", new Vector3(right, 3, 5), true);
	}

	// ---- what every level has

	// Cameras, camera nodes with their scene buttons, the managers, the walkable area and the
	// background; nodeXs left to right, the camera starting at nodeXs[start].
	static void Common(float[] nodeXs, int start) {
		// The input manager starts first, so that it has found its panels when the game manager's
		// Start rewards a newly visited level.
		GameObject input = Make("InputManager", Vector3.zero);
		InputManager inputManager = input.AddComponent<InputManager>();
		// The work-site cursor shown while a build site is chosen.
		GameObject cursor = Make("SelectionCursor", new Vector3(0, 0, 1), input);
		cursor.AddComponent<SpriteRenderer>();
		inputManager.SelectionCursor = cursor;

		// The game manager next: scripts that wake before it find it through GameManager.instance.
		GameObject gm = Make("GameManager", Vector3.zero);
		GameManager manager = gm.AddComponent<GameManager>();
		manager.achievements = Achievements();

		GameObject cam = Make("Main Camera", new Vector3(nodeXs[start], 0, CameraZ));
		cam.tag = "MainCamera";
		Camera main = cam.AddComponent<Camera>();
		main.orthographicSize = OrthoSize;
		cam.AddComponent<CameraController>();

		GameObject hud = Make("HudCamera", HudCameraPos);
		Camera hudCam = hud.AddComponent<Camera>();
		hudCam.orthographicSize = OrthoSize;
		hudCam.depth = 1;

		// Scene buttons: a strip across the top of the HUD view, one per camera node, each with its
		// selected and deselected sprites (blank placeholders).
		GameObject buttons = Make("SceneButtons", HudCameraPos + new Vector3(0, 6.5f, 0));
		buttons.AddComponent<SceneButtonManager>();
		Sprite selected = Resources.Load<Sprite>("UI/Sprites/scene_button_selected");
		Sprite deselected = Resources.Load<Sprite>("UI/Sprites/scene_button_deselected");
		for (int i = 0; i < nodeXs.Length; i++) {
			string nodeName = "CameraNode" + (i + 1);
			GameObject node = Make(nodeName, new Vector3(nodeXs[i], 0, CameraZ));
			CameraNode camNode = node.AddComponent<CameraNode>();
			camNode.startingNode = (i == start);

			float x = (i - (nodeXs.Length - 1) / 2f) * 2f;
			GameObject b = Make("SceneButton" + (i + 1), new Vector3(x, 0, 0), buttons);
			b.AddComponent<SpriteRenderer>();
			Box(b, 1.8f, 0.9f);
			SceneButton sceneButton = b.AddComponent<SceneButton>();
			sceneButton.CameraNodeName = nodeName;
			sceneButton.ButtonSelected = selected;
			sceneButton.ButtonDeselected = deselected;
		}

		CommandMenuWithCategories();

		Make("EasyTouch", Vector3.zero).AddComponent<EasyTouch>();

		// The walkable band spans every view; NavBounds keeps cursors and destinations inside it.
		float minX = nodeXs[0] - ViewWidth / 2 + 1;
		float maxX = nodeXs[nodeXs.Length - 1] + ViewWidth / 2 - 1;
		NavBounds bounds = Make("NavBounds", Vector3.zero).AddComponent<NavBounds>();
		bounds.minX = minX;
		bounds.maxX = maxX;
		bounds.minY = NavMinY;
		bounds.maxY = NavMaxY;
		NavMesh2D.SetWalkableArea(new Rect(minX, NavMinY, maxX - minX, NavMaxY - NavMinY));

		// The background takes the taps nothing else takes: it lies far behind everything, and its
		// layer keeps it out of the overlap checks for free ground.
		float width = nodeXs[nodeXs.Length - 1] - nodeXs[0] + ViewWidth;
		GameObject back = Make("Background", new Vector3((nodeXs[0] + nodeXs[nodeXs.Length - 1]) / 2, 0, BackgroundZ));
		back.layer = LayerMask.NameToLayer("Ignore Raycast");
		Box(back, width, 2 * OrthoSize);
		back.AddComponent<BackgroundObject>();
	}

	// The command menu on the HUD camera's right edge, with the five category buttons (Hunt, Build,
	// Craft, Gather, Tend) stacked under it; the skill buttons are added by CommandMenu itself.
	static void CommandMenuWithCategories() {
		GameObject menuObject = Make("CommandMenu", HudCameraPos + new Vector3(0, 0, 10));
		CommandMenu menu = menuObject.AddComponent<CommandMenu>();
		menu.xOffset = -1;
		menu.yOffset = 4;
		menu.DeconstructSkill = Resources.Load<SkillData>("SkillData/gather_deconstruct");
		menu.ChildcareSkill = Resources.Load<SkillData>("SkillData/tend_childcare");

		string[] names = { "Hunt", "Build", "Craft", "Gather", "Tend" };
		SkillType[] types = { SkillType.Hunt, SkillType.Build, SkillType.Craft, SkillType.Gather, SkillType.Tend };
		GameObject[] categories = new GameObject[names.Length];
		for (int i = 0; i < names.Length; i++) {
			GameObject b = Make(names[i], new Vector3(0, -1.6f * i, 0), menuObject);
			b.AddComponent<SpriteRenderer>();
			Box(b, 1, 1);
			CommandButton button = b.AddComponent<CommandButton>();
			button.categoryButton = true;
			button.SkillCategory = types[i];
			button.myCommandMenu = menu;
			categories[i] = b;
		}
		menu.HuntMenu = categories[0];
		menu.BuildMenu = categories[1];
		menu.CraftMenu = categories[2];
		menu.GatherMenu = categories[3];
		menu.TendMenu = categories[4];
	}

	// The game's achievement bank, one per LocalStrings.AchievementID; the rewards follow
	// LocalStrings.AchievementRewardStringsEnglish.
	static Achievement[] Achievements() {
		return new Achievement[] {
			Goal(LocalStrings.AchievementID.ACH_tribeSize, 8, 12, 16, ResourceMaterial.none, ProductsType.none, 0),
			Goal(LocalStrings.AchievementID.ACH_levelsVisited, 2, 4, 6, ResourceMaterial.none, ProductsType.none, 0),
			Goal(LocalStrings.AchievementID.ACH_cavesFound, 1, 3, 5, ResourceMaterial.food_preserved, ProductsType.none, 10),
			Goal(LocalStrings.AchievementID.ACH_dangerousAnimals, 1, 5, 10, ResourceMaterial.none, ProductsType.spear, 2),
			Goal(LocalStrings.AchievementID.ACH_foodStorage, 50, 100, 200, ResourceMaterial.none, ProductsType.basket, 1),
			Goal(LocalStrings.AchievementID.ACH_weaponsMade, 10, 25, 50, ResourceMaterial.food_preserved, ProductsType.none, 10),
			Goal(LocalStrings.AchievementID.ACH_basketsMade, 5, 10, 20, ResourceMaterial.food_preserved, ProductsType.none, 10),
			Goal(LocalStrings.AchievementID.ACH_babiesBorn, 1, 3, 5, ResourceMaterial.food_preserved, ProductsType.none, 10),
			Goal(LocalStrings.AchievementID.ACH_visitLascaux, 1, 0, 0, ResourceMaterial.food_preserved, ProductsType.none, 50),
			Goal(LocalStrings.AchievementID.ACH_animalsKilled, 5, 15, 30, ResourceMaterial.none, ProductsType.arrow, 5),
			Goal(LocalStrings.AchievementID.ACH_catchFish, 10, 25, 50, ResourceMaterial.fuel, ProductsType.none, 10),
			Goal(LocalStrings.AchievementID.ACH_killBear, 1, 0, 0, ResourceMaterial.none, ProductsType.spear, 5),
			Goal(LocalStrings.AchievementID.ACH_killMega, 1, 0, 0, ResourceMaterial.none, ProductsType.spear_thrower, 2),
			Goal(LocalStrings.AchievementID.ACH_killMammoth, 1, 0, 0, ResourceMaterial.none, ProductsType.spear, 10)
		};
	}

	// Goals of 0 past the first make a one-star achievement; the reward doubles and triples per star.
	static Achievement Goal(LocalStrings.AchievementID id, int one, int two, int three, ResourceMaterial material, ProductsType product, int reward) {
		Achievement a = new Achievement();
		a.achievementID = id;
		a.totalStars = two == 0 ? 1 : 3;
		a.oneStarGoal = one;
		a.twoStarGoal = two;
		a.threeStarGoal = three;
		a.hasReward = reward > 0;
		a.rewardMaterial = material;
		a.rewardProduct = product;
		a.oneStarRewardAmount = reward;
		a.twoStarRewardAmount = reward * 2;
		a.threeStarRewardAmount = reward * 3;
		return a;
	}

	// ---- things in the world

	// The tribe spawner with its markers; each marker's name is the character it spawns.
	static void Tribe(Vector3 pos) {
		GameObject spawner = Make("TribeSpawner", pos);
		string[] markers = { "Hunter", "Gatherer", "Crafter", "Healer" };
		Vector3[] offsets = { new Vector3(-3, 0.5f, 0), new Vector3(-1, -1, 0), new Vector3(1, 0.5f, 0), new Vector3(3, -1, 0) };
		GameObject[] spawners = new GameObject[markers.Length];
		for (int i = 0; i < markers.Length; i++) {
			spawners[i] = Make(markers[i], offsets[i], spawner);
		}
		spawner.AddComponent<TribeSpawner>().Spawners = spawners;
	}

	// A resource that grows back some game hours after it is gathered.
	static void Spawner(string name, string gatherable, Vector3 pos, float respawnHours) {
		GameObject go = Make(name, pos);
		Make("EditorMarker", Vector3.zero, go).AddComponent<EditorMarker>();
		ResourceSpawner spawner = go.AddComponent<ResourceSpawner>();
		spawner.resourcePrefabs = new ResourceInfo[] { Resources.Load<ResourceInfo>("ResourceInfo/Gatherables/" + gatherable) };
		spawner.TimeScale = ProductionTimeScale.hours;
		spawner.RespawnInterval = respawnHours;
		spawner.InOrder = true;
	}

	// A resource placed in the level by hand; it does not grow back.
	static void Placed(string gatherable, Vector3 pos) {
		Object prefab = Resources.Load("ResourceInfo/Gatherables/" + gatherable);
		if (prefab == null) {
			Console.WriteLine("level: no Resources/ResourceInfo/Gatherables/" + gatherable);
			return;
		}
		GameObject go = Object.Instantiate(prefab, pos, Quaternion.identity) as GameObject;
		go.name = gatherable;
		go.GetComponent<ResourceInfo>().placedInLevel = true;
	}

	// The river just below the walkable band, with fish in it: fishing (a Hunt command) walks to the
	// nearest ResourceInfo of fish, and a catch takes that one away, so a spawner puts fish back.
	static void Water(Vector3 pos) {
		GameObject go = Make("Water", pos);
		go.layer = LayerMask.NameToLayer("Water");
		go.AddComponent<SpriteRenderer>();
		go.AddComponent<WaterObject>();
		Spawner("FishSpawner", "fish", pos, 2);
	}

	// The flint outcrop and, around it, the zone whose first visit by a tribe member tells the
	// player about flint.
	static void Flint(Vector3 pos) {
		Placed("flint", pos);
		GameObject zone = Make("FlintNode", pos);
		zone.layer = LayerMask.NameToLayer("Ignore Raycast");
		BoxCollider2D box = Box(zone, 5, 4);
		box.isTrigger = true;
		zone.AddComponent<FlintNode>().myCollider = box;
	}

	// The cave: found when a tribe member first walks in; a tent inside gives the cave bonus.
	static void Cave(Vector3 pos, Vector2 size) {
		GameObject cave = Make("CaveNode", pos);
		cave.layer = LayerMask.NameToLayer("Ignore Raycast");
		BoxCollider2D box = Box(cave, size.x, size.y);
		box.isTrigger = true;
		cave.AddComponent<CaveNode>().myCollider = box;
	}

	// A herd of prey that migrates round a loop of path nodes, back to the start again.
	static void Herd(string name, string animal, int count, Vector3 pos, params Vector3[] path) {
		AnimalPathNode[] nodes = new AnimalPathNode[path.Length];
		for (int i = 0; i < path.Length; i++) {
			nodes[i] = Make(name + "Path" + (i + 1), path[i]).AddComponent<AnimalPathNode>();
		}
		for (int i = 0; i < nodes.Length; i++) {
			nodes[i].NextNode = nodes[(i + 1) % nodes.Length];
		}
		AnimalSpawner spawner = AnimalSpawnerAt(name, animal, pos);
		spawner.SpawnHerd = true;
		spawner.HerdCount = count;
		spawner.AnimalPath = nodes[0];
	}

	// Animals that wander near their spawn point, arriving some time after the level starts.
	static void Animals(string name, string animal, Vector3 pos, float delay, ProductionTimeScale scale) {
		AnimalSpawner spawner = AnimalSpawnerAt(name, animal, pos);
		spawner.LevelStartSpawnDelay = delay;
		spawner.LevelStartSpawnDelayScale = scale;
	}

	static AnimalSpawner AnimalSpawnerAt(string name, string animal, Vector3 pos) {
		AnimalSpawner spawner = Make(name, pos).AddComponent<AnimalSpawner>();
		spawner.AnimalPrefabs = new GameObject[] { Resources.Load("Animals/" + animal) as GameObject };
		spawner.RespawnAfterDeathInterval = 2;
		spawner.RespawnAfterDeathIntervalScale = ProductionTimeScale.days;
		return spawner;
	}

	// A stranger who waits here until a tribe member finds them.
	static void Wanderer(Vector3 pos) {
		HumanSpawner spawner = Make("HumanSpawner", pos).AddComponent<HumanSpawner>();
		spawner.characters = new GameObject[] { Resources.Load("Humans/characters/Wanderer") as GameObject };
	}

	// The map button that offers travel to another level.
	static void WorldMap(Vector3 pos, string level, int days) {
		GameObject go = Make("WorldMapButton", pos);
		go.AddComponent<SpriteRenderer>();
		Box(go, 2, 2);
		WorldMapButton button = go.AddComponent<WorldMapButton>();
		button.levelName = level;
		button.travelDays = days;
	}

	// Hills and trees whose sprite follows the season, with the seasons' sprites the scene holds
	// (SeasonalSprites/<name>_<season>, as SeasonalObject fills them in the editor).
	static void Scenery(string name, Vector3 pos, bool hill) {
		GameObject go = Make(name, pos);
		go.AddComponent<SpriteRenderer>();
		SeasonalObject seasonal = go.AddComponent<SeasonalObject>();
		seasonal.IsHill = hill;
		string sprites = "SeasonalSprites/" + name.ToLower() + "_";
		seasonal.springSprite = Resources.Load<Sprite>(sprites + "spring");
		seasonal.summerSprite = Resources.Load<Sprite>(sprites + "summer");
		seasonal.fallSprite = Resources.Load<Sprite>(sprites + "fall");
		seasonal.winterSprite = Resources.Load<Sprite>(sprites + "winter");
	}

	// ---- the tutorial

	// The tutorial manager with its markers and steps, and the skip button at the top of the view.
	// The steps walk the tutorial texts of LocalStrings.PopupMainBodyStrings in the story's order:
	// start, camp (build menu, fire, tent, needs), gathering, inventory, the hunt (scout, sighting,
	// the choice panel, ambush, kill, butcher), training, and breaking camp to move on.
	static void Tutorial() {
		GameObject go = Make("TutorialManager", Vector3.zero);
		TutorialManager tutorial = go.AddComponent<TutorialManager>();
		tutorial.ArrowOne = Marker("ArrowOne", go);
		tutorial.ArrowTwo = Marker("ArrowTwo", go);
		tutorial.RingOne = Marker("RingOne", go);

		CommandMenu menu = Object.FindObjectOfType<CommandMenu>();
		GameObject build = menu.BuildMenu;
		GameObject map = GameObject.Find("WorldMapButton");
		Vector3 above = new Vector3(0, 1.2f, 0);
		Vector3 left = new Vector3(-1.2f, 0, 0);

		tutorial.steps = new TutorialStep[] {
			Hide(),
			Info(LocalStrings.PopupMainBodyStrings.tutorial_start),
			Info(LocalStrings.PopupMainBodyStrings.tutorial_start_A),
			Show("build_campfire"),
			Arrow(Select(LocalStrings.PopupMainBodyStrings.tutorial_build_menu, build), left),
			Arrow(Skill(LocalStrings.PopupMainBodyStrings.tutorial_build_fire, "build_campfire"), left),
			Show("build_tent"),
			Arrow(Skill(LocalStrings.PopupMainBodyStrings.tutorial_build_tent, "build_tent"), left),
			Info(LocalStrings.PopupMainBodyStrings.tutorial_needs),
			Show("gather_food"),
			Arrow(Skill(LocalStrings.PopupMainBodyStrings.tutorial_gather_food, "gather_food"), left),
			Show("gather_fuel"),
			Arrow(Skill(LocalStrings.PopupMainBodyStrings.tutorial_gather_fuel, "gather_fuel"), left),
			Info(LocalStrings.PopupMainBodyStrings.tutorial_inventory),
			Info(LocalStrings.PopupMainBodyStrings.tutorial_hunt_start),
			Show("hunt_scout"),
			Arrow(Skill(LocalStrings.PopupMainBodyStrings.tutorial_hunt_info, "hunt_scout"), left),
			Arrow(Tracked(Wait(LocalStrings.PopupMainBodyStrings.tutorial_hunt_prey, TutorialEventNotify.none), UICanvasObjectID.HuntingNotifyButton), above),
			Info(LocalStrings.PopupMainBodyStrings.tutorial_hunt_keepsearching),
			Info(LocalStrings.PopupMainBodyStrings.tutorial_hunt_attackchoice),
			Command(LocalStrings.PopupMainBodyStrings.tutorial_hunt_ambushchoice, TutorialCommandCheck.ambush_choice),
			Arrow(Tracked(Info(LocalStrings.PopupMainBodyStrings.tutorial_hunt_ambushplacement), UICanvasObjectID.HumanAmbushTarget), above),
			Ring(Tracked(Info(LocalStrings.PopupMainBodyStrings.tutorial_hunt_animaltarget), UICanvasObjectID.AnimalTargetMarker)),
			Info(LocalStrings.PopupMainBodyStrings.tutorial_hunt_weaponselection),
			Arrow(Tracked(Select(LocalStrings.PopupMainBodyStrings.tutorial_hunt_go, null), UICanvasObjectID.AmbushPanelGoButton), above),
			Wait(LocalStrings.PopupMainBodyStrings.tutorial_hunt_animalkill, TutorialEventNotify.animal_killed),
			Info(LocalStrings.PopupMainBodyStrings.tutorial_hunt_butcher),
			Silent(Wait(LocalStrings.PopupMainBodyStrings.tutorial_hunt_butcher, TutorialEventNotify.animal_butchered)),
			Info(LocalStrings.PopupMainBodyStrings.tutorial_tribe_panel),
			Tracked(Select(LocalStrings.PopupMainBodyStrings.tutorial_skills_tab, null), UICanvasObjectID.SkillsTab),
			Info(LocalStrings.PopupMainBodyStrings.tutorial_training),
			Info(LocalStrings.PopupMainBodyStrings.tutorial_close_tribe_panel),
			Info(LocalStrings.PopupMainBodyStrings.tutorial_move_start),
			Info(LocalStrings.PopupMainBodyStrings.tutorial_deconstruct),
			Silent(Wait(LocalStrings.PopupMainBodyStrings.tutorial_deconstruct, TutorialEventNotify.camp_deconstructed)),
			Info(LocalStrings.PopupMainBodyStrings.tutorial_camp_finished),
			// The map button does not report taps to the tutorial: a popup with an arrow at it.
			Arrow(At(Info(LocalStrings.PopupMainBodyStrings.tutorial_select_map), map), above),
			Info(LocalStrings.PopupMainBodyStrings.tutorial_select_level)
		};
		// The tutorial scene's game manager starts with the wood and leather its first builds take
		// (a fire and a tent); a saved game's stocks replace them.
		GameManager manager = Object.FindObjectOfType<GameManager>();
		manager.myTutorialManager = tutorial;
		manager.materials[(int)ResourceMaterial.wood] = 7;
		manager.materials[(int)ResourceMaterial.leather] = 4;

		// The skip button: follows the camera along the top of the view.
		GameObject skip = Make("SkipTutorialButton", new Vector3(0, OrthoSize - 1, -1));
		skip.AddComponent<SpriteRenderer>();
		Box(skip, 3, 1);
		skip.AddComponent<SkipTutorialButton>().firstLevel = FirstLevel;
	}

	static GameObject Marker(string name, GameObject parent) {
		GameObject marker = Make(name, Vector3.zero, parent);
		marker.AddComponent<SpriteRenderer>();
		marker.SetActive(false);
		return marker;
	}

	// A popup to read; the step ends when the player closes it. The action (info), the empty footer
	// and the time scales (seconds) are TutorialStep's defaults.
	static TutorialStep Info(LocalStrings.PopupMainBodyStrings text) {
		TutorialStep step = new TutorialStep();
		step.hasPopup = true;
		step.title = LocalStrings.PopupTitleStrings.tutorial;
		step.main = text;
		step.transition = TutorialTransition.immediate;
		step.transitionTime = 0;
		step.startDelay = 1;
		return step;
	}

	// A popup that ends when the player taps the tracked object (null: set by a UI tracker).
	static TutorialStep Select(LocalStrings.PopupMainBodyStrings text, GameObject tracked) {
		TutorialStep step = Info(text);
		step.action = TutorialAction.selectUI;
		step.UIObjectTracker = tracked;
		return step;
	}

	// A popup that ends when the player taps the command button of the skill.
	static TutorialStep Skill(LocalStrings.PopupMainBodyStrings text, string skill) {
		TutorialStep step = Info(text);
		step.action = TutorialAction.doSkill;
		step.skill = Resources.Load<SkillData>("SkillData/" + skill);
		return step;
	}

	// A popup that ends when the player makes this choice in the hunting choice panel.
	static TutorialStep Command(LocalStrings.PopupMainBodyStrings text, TutorialCommandCheck command) {
		TutorialStep step = Info(text);
		step.action = TutorialAction.selectUI;
		step.commandExpected = command;
		return step;
	}

	// Waits for the game event (or, with none, for the tracked object to show), then pops up.
	static TutorialStep Wait(LocalStrings.PopupMainBodyStrings text, TutorialEventNotify notify) {
		TutorialStep step = Info(text);
		step.action = TutorialAction.waitForNotify;
		step.eventNotify = notify;
		return step;
	}

	// Hides every command; the following steps show them one at a time.
	static TutorialStep Hide() {
		TutorialStep step = Info(LocalStrings.PopupMainBodyStrings.tutorial_start);
		step.hasPopup = false;
		step.action = TutorialAction.hideSkills;
		step.startDelay = 0;
		return step;
	}

	// Shows the command of one skill, enabled.
	static TutorialStep Show(string skill) {
		TutorialStep step = Hide();
		step.action = TutorialAction.showSkill;
		step.skill = Resources.Load<SkillData>("SkillData/" + skill);
		step.enableSkill = true;
		return step;
	}

	static TutorialStep Silent(TutorialStep step) {
		step.hasPopup = false;
		step.startDelay = 0;
		return step;
	}

	static TutorialStep At(TutorialStep step, GameObject tracked) {
		step.UIObjectTracker = tracked;
		return step;
	}

	static TutorialStep Tracked(TutorialStep step, UICanvasObjectID id) {
		step.UICanvasObjectTracker = id;
		return step;
	}

	static TutorialStep Arrow(TutorialStep step, Vector3 offset) {
		step.useArrowOne = true;
		step.arrowOneLocation = offset;
		return step;
	}

	// on the tracked object itself (ringOneLocation stays zero)
	static TutorialStep Ring(TutorialStep step) {
		step.useRingOne = true;
		return step;
	}

	// ---- helpers

	// An object at a world position, or at a position relative to parent when one is given.
	static GameObject Make(string name, Vector3 pos, GameObject parent = null) {
		GameObject go = new GameObject(name);
		if (parent != null) {
			go.transform.SetParent(parent.transform);
			go.transform.localPosition = pos;
		} else {
			go.transform.position = pos;
		}
		return go;
	}

	static BoxCollider2D Box(GameObject go, float width, float height) {
		BoxCollider2D box = go.AddComponent<BoxCollider2D>();
		box.size = new Vector2(width, height);
		return box;
	}
}
