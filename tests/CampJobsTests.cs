using UnityEngine;
using Xunit;

// Jobs 5-9 and 26: the command menu, gather, build, craft, tend and deconstruct, in tundra_c2 as a
// player drives them (stocks given through GameManager where the job starts from a stock).
public class CampJobsTests
{
	// Each category opens its commands (locked props greyed), a resource opens its own,
	// and a help button shows the command's help for 5 s.
	[Fact]
	public void CategoriesAndResourcesShowTheirCommandsWithHelp()
	{
		using (Game game = new Game()) {
			game.Start("tundra_c2", 5);
			Game.Tap("Build");
			Player.RunSeconds(1);
			Assert.Equal(Color.white, Shown("build_campfire").GetComponent<SpriteRenderer>().color);
			Assert.Equal(Color.gray, Shown("build_flint").GetComponent<SpriteRenderer>().color);
			Assert.True(Game.Shows("Requires 10 Flint to unlock."));

			Game.Tap("Craft");
			Player.RunSeconds(1);
			Assert.NotNull(Shown("craft_spear"));
			Assert.Null(Shown("build_campfire"));
			Game.Tap("Tend");
			Player.RunSeconds(1);
			CommandButton cook = Shown("tend_cook");
			Assert.Null(Shown("craft_spear"));

			Assert.True(Player.Tap(cook.transform.Find("HelpButton").gameObject));
			Player.RunFrames(2);
			Assert.True(Game.Shows("Cooked food is less likely"));
			Player.RunSeconds(5.1f);
			Assert.False(Game.Shows("Cooked food is less likely"));

			Game.Tap("bones");
			Player.RunFrames(2);
			Assert.NotNull(Shown("gather_bone", GameObject.Find("bones").GetComponent<ResourceInfo>()));
		}
	}

	// A command short of materials, a prop, a tool or a skilled member shows its notice
	// and sends no one.
	[Fact]
	public void CommandsShortOfSomethingShowTheirNoticeInstead()
	{
		using (Game game = new Game()) {
			game.Start("tundra_c2", 5);
			InputManager input = Object.FindObjectOfType<InputManager>();
			GameManager gm = GameManager.instance;

			Open("Build", "build_campfire");
			Assert.True(input.helpDudePanel.activeSelf);
			Player.RunSeconds(5.2f);
			Assert.False(input.helpDudePanel.activeSelf);

			gm.AddToMaterials(ResourceMaterial.wood, 5);
			gm.AddToMaterials(ResourceMaterial.flint, 5);
			Open("Craft", "craft_spear");
			Assert.True(input.helpDudePanel.activeSelf);

			Open("Hunt", "hunt_fishing");
			Assert.True(input.noResourceFoundButton.activeSelf);

			foreach (HumanController h in gm.humanControllers) {
				h.myHumanInfo.SkillsList.Clear();
			}
			Open("Build", "build_campfire");
			Assert.True(input.noSkilledHumanButton.activeSelf);
			Assert.Equal(5, gm.GetMaterialsTotal(ResourceMaterial.wood));
			Assert.False(input.humanSelectPanel.activeSelf);
		}
	}

	// From the Gather menu and from a resource's own command, only idle members can be
	// chosen; each walks to the nearest resource of its kind, gathers and brings its amount back.
	[Fact]
	public void GatherBringsBackFoodAndWoodFromTheNearestResources()
	{
		using (Game game = new Game()) {
			game.Start("tundra_c2", 5);
			GameManager gm = GameManager.instance;
			HumanController hunter = With("hunt_scout");
			HumanController healer = With("tend_heal");
			HumanController gatherer = With("gather_wood");

			Open("Gather", "gather_food");
			Assert.Equal(3, Object.FindObjectsOfType<HumanSelectCell>().Length);
			ResourceInfo berries = Nearest(hunter, ResourceMaterial.food_perishable);
			Send(hunter);
			Assert.True(berries.inUse);

			// the other berries' own command: the hunter is busy and cannot be chosen
			foreach (ResourceInfo r in Object.FindObjectsOfType<ResourceInfo>()) {
				if (r.IsTypeOfResourceMaterial(ResourceMaterial.food_perishable) && r != berries) {
					Player.Tap(r.gameObject);
				}
			}
			Player.RunFrames(2);
			Game.Tap("Gather Food");
			Player.RunFrames(2);
			foreach (HumanSelectCell cell in Object.FindObjectsOfType<HumanSelectCell>()) {
				if (cell.myHuman == hunter) {
					Assert.False(Player.Tap(cell.gameObject));
				}
			}
			Send(healer);

			Game.Tap("deadwood(Clone)");
			Player.RunFrames(2);
			Game.Tap("Gather Wood");
			Player.RunFrames(2);
			ResourceInfo deadwood = Nearest(gatherer, ResourceMaterial.wood);
			Send(gatherer);
			Assert.True(deadwood.inUse);

			Player.RunSeconds(40);
			Assert.Equal(20, gm.GetMaterialsTotal(ResourceMaterial.food_perishable));
			Assert.Equal(5, gm.GetMaterialsTotal(ResourceMaterial.wood));
			Assert.True(berries == null && deadwood == null);
			Assert.True(hunter.HumanCanDoNewTask() && healer.HumanCanDoNewTask() && gatherer.HumanCanDoNewTask());
		}
	}

	// The fire stands where the player tapped and counts for heat; a tent moves the camp to
	// its view and gives shelter; the knapping area stays greyed until 10 flint unlock it.
	[Fact]
	public void BuildPlacesPropsWhereTappedAndUnlocksByStock()
	{
		using (Game game = new Game()) {
			game.Start("tundra_c2", 5);
			GameManager gm = GameManager.instance;
			HumanController crafter = With("build_tent");
			gm.AddToMaterials(ResourceMaterial.wood, 7);
			gm.AddToMaterials(ResourceMaterial.leather, 4);

			Build("build_campfire", crafter, new Vector3(3, -2, 0));
			Player.RunSeconds(30);
			GameObject fire = gm.FindPropType(PropsType.prop_fire);
			Assert.True(Vector2.Distance(new Vector2(3, -2), fire.transform.position) < 0.05f);
			int needed, total;
			gm.GetFiresInfo(out needed, out total);
			Assert.Equal(1, total);

			// the tent goes up in the left view, which becomes the camp
			Game.Tap("SceneButton1");
			Player.RunSeconds(2);
			Vector3 left = GameObject.Find("CameraNode1").transform.position;
			Build("build_tent", crafter, new Vector3(left.x, -2, 0));
			Player.RunSeconds(45);
			Assert.NotNull(gm.FindPropType(PropsType.prop_tent));
			gm.GetShelterInfo(out needed, out total);
			Assert.Equal(1, total);
			Assert.Equal(left.x, gm.GetCampLocation().x);
			Assert.Equal(0, gm.GetMaterialsTotal(ResourceMaterial.wood));

			Game.Tap("Build");
			Player.RunSeconds(1);
			Assert.Equal(Color.gray, Shown("build_flint").GetComponent<SpriteRenderer>().color);
			Game.Tap("Build");
			Game.Popups();
			gm.AddToMaterials(ResourceMaterial.flint, 10);
			Assert.Contains("unlocked the flint knapping area", Game.Popups());
			Player.RunSeconds(1);
			Game.Tap("Build");
			Player.RunSeconds(1);
			Assert.Equal(Color.white, Shown("build_flint").GetComponent<SpriteRenderer>().color);
		}
	}

	// At the knapping area, Craft Spear from the Craft menu makes a spear of wood and flint.
	[Fact]
	public void CraftAtTheKnappingAreaMakesASpear()
	{
		using (Game game = new Game()) {
			game.Start("tundra_c2", 5);
			GameManager gm = GameManager.instance;
			HumanController crafter = With("craft_spear");
			gm.AddToMaterials(ResourceMaterial.wood, 3);
			gm.AddToMaterials(ResourceMaterial.flint, 10);
			Game.Tap("OK");
			Build("build_flint", crafter, new Vector3(3, -2, 0));
			Player.RunSeconds(40);

			Open("Craft", "craft_spear");
			Send(crafter);
			// the crafter works at the knapping area, which is in use till the spear is made
			Assert.Null(gm.FindPropType(PropsType.prop_knapping_area));
			Assert.Equal(0, gm.GetMaterialsTotal(ResourceMaterial.wood));
			Assert.Equal(7, gm.GetMaterialsTotal(ResourceMaterial.flint));
			Player.RunSeconds(30);
			Assert.Equal(1, gm.GetProductsTotal(ProductsType.spear));
			Assert.NotNull(gm.FindPropType(PropsType.prop_knapping_area));
		}
	}

	// A craft from the prop's own commands; clothing is a material, not a product.
	[Fact]
	public void CraftAtTheSewingAreaMakesClothing()
	{
		using (Game game = new Game()) {
			game.Start("tundra_c2", 5);
			GameManager gm = GameManager.instance;
			HumanController crafter = With("craft_clothing");
			gm.AddToMaterials(ResourceMaterial.wood, 3);
			gm.AddToMaterials(ResourceMaterial.leather, 47);
			gm.AddToMaterials(ResourceMaterial.fur, 1);
			gm.AddToProducts(ProductsType.bone_needle, 1);
			Game.Tap("OK");
			Build("build_sew", crafter, new Vector3(3, -2, 0));
			Player.RunSeconds(40);

			// the new prop shows its commands
			Game.Tap("Craft Clothing");
			Player.RunFrames(2);
			Send(crafter);
			Player.RunSeconds(30);
			Assert.Equal(1, gm.GetMaterialsTotal(ResourceMaterial.clothing));
			Assert.Equal(40, gm.GetMaterialsTotal(ResourceMaterial.leather));
			Assert.Equal(0, gm.GetMaterialsTotal(ResourceMaterial.fur));
		}
	}

	// A fire burns its fuel by the day and goes low when it runs out (the low-fire popup
	// once); Tend Fire at the fire restarts it with fuel.
	[Fact]
	public void FireGoesLowWithoutFuelAndTendingRestartsIt()
	{
		using (Game game = new Game()) {
			game.Start("tundra_c2", 5);
			GameManager gm = GameManager.instance;
			gm.AddToMaterials(ResourceMaterial.wood, 3);
			gm.AddToMaterials(ResourceMaterial.fuel, 2);
			Build("build_campfire", With("build_campfire"), new Vector3(3, -2, 0));
			Player.RunSeconds(30);
			Campfire fire = gm.FindPropType(PropsType.prop_fire).GetComponent<Campfire>();
			Assert.Equal(FireState.Fire_Normal, fire.GetFireState());

			// a day at an hour a frame
			gm.gameTimeFactor = 3600 * 30;
			Player.RunFrames(30);
			gm.gameTimeFactor = 52;
			Assert.Equal(FireState.Fire_Low, fire.GetFireState());
			Assert.Equal(0, gm.GetMaterialsTotal(ResourceMaterial.fuel));
			Assert.Contains("The fire is getting low and needs tending!", Game.Popups());
			Assert.Equal(1, PlayerPrefs.GetInt("first_low_fire_trigger"));

			gm.AddToMaterials(ResourceMaterial.fuel, 2);
			Game.Tap("Tend Fire");
			Player.RunFrames(2);
			Send(With("tend_fire"));
			Assert.Equal(0, gm.GetMaterialsTotal(ResourceMaterial.fuel));
			Player.RunSeconds(30);
			Assert.Equal(FireState.Fire_Normal, fire.GetFireState());
		}
	}

	// A tend walk cut short (no path to a fire on the edge of the walkable band) leaves
	// the fire standing and gives the fuel back.
	[Fact]
	public void TendingThatCannotReachTheFireLeavesItStanding()
	{
		using (Game game = new Game()) {
			game.Start("tundra_c2", 5);
			GameManager gm = GameManager.instance;
			gm.AddToMaterials(ResourceMaterial.wood, 3);
			Build("build_campfire", With("build_campfire"), new Vector3(2, 0.45f, 0));
			Player.RunSeconds(30);
			GameObject fire = gm.FindPropType(PropsType.prop_fire);
			fire.GetComponent<Campfire>().FireGoesLow();
			Game.Popups();
			gm.AddToMaterials(ResourceMaterial.fuel, 2);
			Game.Tap("Tend Fire");
			Player.RunFrames(2);
			HumanController tender = With("tend_fire");
			Send(tender);
			Player.RunSeconds(3);
			Assert.True(tender.HumanCanDoNewTask());
			Assert.Equal(2, gm.GetMaterialsTotal(ResourceMaterial.fuel));
			Assert.True(fire != null);
			Assert.Contains(fire, gm.gameProps.ToArray());
		}
	}

	// Cooking from the Tend menu is done at the cook rack on the fire: raw meat becomes
	// preserved food.
	[Fact]
	public void CookingFromTheTendMenuTurnsRawMeatIntoPreservedFood()
	{
		using (Game game = new Game()) {
			game.Start("tundra_c2", 5);
			GameManager gm = GameManager.instance;
			HumanController crafter = With("build_cook");
			gm.AddToMaterials(ResourceMaterial.wood, 5);
			gm.AddToMaterials(ResourceMaterial.perishable, 95);
			Game.Tap("OK");
			Build("build_campfire", crafter, new Vector3(3, -2, 0));
			Player.RunSeconds(30);
			Open("Build", "build_cook");
			Send(crafter);
			Player.RunSeconds(30);
			Assert.NotNull(gm.FindPropType(PropsType.prop_cook));

			Open("Tend", "tend_cook");
			Send(With("tend_cook"));
			Player.RunSeconds(40);
			Assert.Equal(5, gm.GetMaterialsTotal(ResourceMaterial.food_preserved));
			Assert.Equal(90, gm.GetMaterialsTotal(ResourceMaterial.perishable));
		}
	}

	// A prop (here one loaded from the save) taken down by Deconstruct leaves the level and
	// the game's props, and gives back its wood.
	[Fact]
	public void DeconstructTakesDownAPropAndReturnsItsMaterials()
	{
		using (Game game = new Game()) {
			game.Start("tundra_c2", 5);
			GameManager.instance.AddToMaterials(ResourceMaterial.wood, 3);
			Build("build_campfire", With("build_campfire"), new Vector3(3, -2, 0));
			Player.RunSeconds(30);
			Player.Quit();

			game.Start("tundra_c2", 5);
			GameManager gm = GameManager.instance;
			GameObject fire = gm.FindPropType(PropsType.prop_fire);
			Assert.Equal(0, gm.GetMaterialsTotal(ResourceMaterial.wood));
			Player.RunSeconds(5);
			Assert.True(Player.Tap(fire));
			Player.RunFrames(2);
			Game.Tap("Deconstruct");
			Player.RunFrames(2);
			Send(With("gather_food"));
			Player.RunSeconds(30);
			Assert.True(fire == null);
			Assert.Empty(gm.gameProps);
			Assert.Equal(3, gm.GetMaterialsTotal(ResourceMaterial.wood));
		}
	}

	static void Build(string command, HumanController who, Vector3 site)
	{
		Open("Build", command);
		Send(who);
		Player.TapWorld(site);
		Player.RunFrames(3);
	}

	static ResourceInfo Nearest(HumanController h, ResourceMaterial m)
	{
		ResourceInfo nearest = null;
		foreach (ResourceInfo r in Object.FindObjectsOfType<ResourceInfo>()) {
			if (r.IsTypeOfResourceMaterial(m) && (nearest == null || Vector3.Distance(r.transform.position, h.transform.position) < Vector3.Distance(nearest.transform.position, h.transform.position))) {
				nearest = r;
			}
		}
		return nearest;
	}

	static HumanController With(string skill)
	{
		SkillData s = Resources.Load<SkillData>("SkillData/" + skill);
		return Game.FirstHuman(h => h.myHumanInfo.HasSkill(s, 1));
	}

	// Opens the category and taps its command (the menu's, not a prop's).
	static void Open(string category, string skill)
	{
		Game.Tap(category);
		Player.RunSeconds(1);
		Assert.True(Player.Tap(Shown(skill).gameObject));
		Player.RunFrames(2);
	}

	// Chooses the member in the select panel and taps Go.
	static void Send(HumanController who)
	{
		Game.Tap(who.myHumanInfo.Name);
		Game.Tap("Go");
		Player.RunFrames(2);
	}

	// The open (tappable) command button of the skill in the menu, or on a resource; or null.
	static CommandButton Shown(string skill, ResourceInfo on = null)
	{
		return Game.First<CommandButton>(b => b.mySkill && b.mySkill.name == skill && b.myResourceInfo == on && b.gameObject.collider2D.enabled);
	}
}
