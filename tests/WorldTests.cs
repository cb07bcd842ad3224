using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;
using Body = LocalStrings.PopupMainBodyStrings;

// The level change and jobs 20-23: tutorial, world-map travel, camera, discovery.
public class WorldTests
{
	// Level change and world-map travel: the map button's dialog shows the trip; cancel closes it, go loads
	// a13_lascaux, whose GameManager takes over with the tribe that travelled (by the starting
	// camera), the day, and food, fuel and storage charged; quitting there saves the tribe.
	[Fact]
	public void WorldMapTravelChargesTheTrip()
	{
		using (Game game = new Game()) {
			game.Start();
			GameManager first = GameManager.instance;
			GameManager gm = first;
			List<string> tribe = Names();
			int day = gm.GetCurrentGameDay();
			gm.AddToMaterials(ResourceMaterial.fuel, 30);
			gm.AddToMaterials(ResourceMaterial.food_perishable, 40);
			gm.AddToProducts(ProductsType.basket, 2);

			// Four adults eat 4.4 a day; fuel is 3 a day; two baskets carry 20 of a load of 30 + 40 * 0.5.
			Game.Tap("WorldMapButton");
			Assert.True(Game.Shows("Travel Time: 3 Days"));
			Assert.True(Game.Shows("Food: 9 Days"));
			Assert.True(Game.Shows("Fuel: 10 Days"));
			Assert.True(Game.Shows("Storage: 40%"));
			Game.Tap("Cancel");
			Assert.False(Game.Shows("Travel Time"));

			Game.Tap("WorldMapButton");
			Game.Tap("Go");
			Player.RunFrames(2);
			gm = GameManager.instance;
			Assert.Equal("a13_lascaux", Application.loadedLevelName);
			Assert.True(first == null);
			Assert.Equal(tribe, Names());
			Assert.Equal(day, gm.GetCurrentGameDay());
			foreach (HumanController human in gm.humanControllers) {
				Assert.InRange(human.transform.position.x, -5, 5);
			}
			// The first visit pays 50 preserved food; the trip eats 13.2 of it and burns 9 fuel, and
			// the baskets keep 20 of the load left: 21 fuel + 40 * 0.5 + 50 * 0.25.
			float kept = 20 / 53.5f;
			Assert.Equal((30 - 9) * kept, gm.GetMaterialsTotal(ResourceMaterial.fuel), 3);
			Assert.Equal(40 * kept, gm.GetMaterialsTotal(ResourceMaterial.food_perishable), 3);
			Assert.Equal(2, gm.achievementData[(int)LocalStrings.AchievementID.ACH_levelsVisited]);
			Assert.Equal(1, gm.achievementData[(int)LocalStrings.AchievementID.ACH_visitLascaux]);

			Player.Quit();
			string saved = File.ReadAllText(Path.Combine(game.DataFolder, "Data", "humanData.xml"));
			Assert.Equal(tribe.Count, saved.Split("<Name>").Length - 1);
		}
	}

	// Popups in order, only the step's command shown, steps that wait for a selection, a
	// command or a sighting; the skip button loads tundra_c2 a second later, out of the tutorial.
	[Fact]
	public void TutorialLeadsStepByStepAndSkipLoadsTheFirstLevel()
	{
		using (Game game = new Game()) {
			game.Start("tutorial", 4);
			GameManager gm = GameManager.instance;
			Player.RunSeconds(2);
			Assert.True(Game.Shows(Body.tutorial_start));
			Assert.Empty(Commands());
			Ok(Body.tutorial_start_A);
			Ok(Body.tutorial_build_menu);
			Assert.Equal(new[] { "build_campfire" }, Commands());

			// The build-menu step waits for the Build menu, not for the popup to close.
			Game.Tap("OK");
			Player.RunSeconds(2);
			Assert.False(Game.Shows(Body.tutorial_build_menu) || Game.Shows(Body.tutorial_build_fire));
			Game.Tap("Build");
			Player.RunSeconds(2);
			Assert.True(Game.Shows(Body.tutorial_build_fire));
			Game.Command(null, "build_campfire", true);
			Player.TapWorld(new Vector3(3, -2, 0));
			Player.RunSeconds(30);
			Assert.True(Game.Shows(Body.tutorial_build_tent));
			Game.Command("Build", "build_tent", true);
			Player.TapWorld(new Vector3(-3, -2, 0));
			Player.RunSeconds(40);
			// The tutorial's 7 wood and 4 leather build the fire and the tent.
			Assert.Equal(2, gm.gameProps.Count);
			Assert.Equal(0, gm.GetMaterialsTotal(ResourceMaterial.leather));

			Ok(Body.tutorial_gather_food);
			Game.Command("Gather", "gather_food", true);
			Assert.True(Game.Shows(Body.tutorial_gather_fuel));
			Game.Command("Gather", "gather_fuel", true);
			Ok(Body.tutorial_hunt_start);
			Ok(Body.tutorial_hunt_info);
			// The sighting step waits for the hunters' notify button.
			Scout();
			Assert.True(Game.Shows(Body.tutorial_hunt_prey));
			Game.Tap("HuntingNotifyButton");
			Player.RunSeconds(2);
			Assert.True(Game.Shows(Body.tutorial_hunt_keepsearching));

			Game.Tap("SkipTutorialButton");
			Assert.True(Game.Shows("Loading"));
			Player.RunSeconds(0.5f);
			Assert.Equal("tutorial", Application.loadedLevelName);
			Player.RunSeconds(1);
			Assert.Equal("tundra_c2", Application.loadedLevelName);
			Assert.False(GameManager.instance.GameIsDoingTutorial());
			Assert.Equal(4, GameManager.instance.humanControllers.Count);
		}
	}

	// Swipes between camera nodes at full zoom-out, pinch zoom within the limits, scene
	// buttons, double tap to centre; the hunter camera goes to a sighting and a pinch cancels it.
	[Fact]
	public void CameraSwipesZoomsCentresAndFollowsTheHunters()
	{
		using (Game game = new Game()) {
			game.Start("tundra_c2", 4);
			float view = 2 * 7.5f * 1280 / 720;
			Swipe(1000, 300);
			At(view);
			Swipe(300, 350);
			At(view);
			Swipe(300, 1000);
			At(0);
			Player.Pinch(false);
			Assert.Equal(5, Camera.main.orthographicSize);
			Swipe(1000, 300);
			At(0);
			Player.Pinch(true);
			Assert.Equal(7.5f, Camera.main.orthographicSize);
			Game.Tap("SceneButton1");
			Player.RunSeconds(2);
			At(-view);
			// 460 px right of the centre is 460 * 15 / 720 units.
			Player.Tap(new Vector2(1100, 300));
			Player.Tap(new Vector2(1100, 300));
			Player.RunSeconds(2);
			At(-view + 460 * 15 / 720f);
			// Centring leaves the scene button selected, so a swipe goes on to the next view.
			Swipe(1000, 300);
			At(0);

			Scout();
			Game.Tap("HuntingNotifyButton");
			Player.RunSeconds(2);
			Assert.InRange(X(), view / 2, view);

			// Left alone, the hunter camera would follow this attack within 12 seconds.
			Random.seed = 1;
			Game.Tap("Attack");
			Player.Pinch(false);
			float camX = X();
			Player.RunSeconds(20);
			Assert.True(Game.FirstHuman(h => h.IsHumanHunting()) != null);
			Assert.Equal(camX, X());
		}
	}

	// A member at the flint shows its popup once, the wanderer joins within 10 units and
	// does not spawn again, though tundra_c2 was first reached from the tutorial; the cave at
	// Lascaux's camp is found and a tent in it gives the bonus.
	[Fact]
	public void MembersFindFlintTheWandererAndTheCave()
	{
		using (Game game = new Game()) {
			game.Start("tutorial", 3);
			Game.Tap("SkipTutorialButton");
			Player.RunSeconds(2);
			GameManager gm = GameManager.instance;
			Game.Command("Gather", "gather_flint", true);
			Game.RunUntil(() => gm.humanControllers.Count >= 5, 40, 1);
			Assert.Equal(5, gm.humanControllers.Count);
			Assert.True(Game.Shows("Greetings"));
			// The gatherer reaches the flint just after; its popup waits for this one to close.
			Player.RunSeconds(5);
			Game.Tap("OK");
			Assert.True(Game.Shows(Body.info_first_flint));
			Assert.Equal(1, PlayerPrefs.GetInt("first_flint_trigger"));

			Player.Quit();
			game.Start();
			Player.RunSeconds(2);
			Assert.Equal(5, GameManager.instance.humanControllers.Count);
			Assert.Equal(5, Object.FindObjectsOfType<HumanController>().Length);
		}
		using (Game game = new Game()) {
			game.Start("a13_lascaux");
			Player.RunSeconds(1);
			GameManager gm = GameManager.instance;
			Assert.True(Game.Shows(Body.discover_cave));
			Assert.Equal(1, gm.achievementData[(int)LocalStrings.AchievementID.ACH_cavesFound]);
			GameObject caveIcon = Object.FindObjectOfType<HudManager>().caveBonusIcon;
			Assert.False(caveIcon.activeSelf);

			gm.AddToMaterials(ResourceMaterial.wood, 4);
			gm.AddToMaterials(ResourceMaterial.leather, 4);
			Game.Command("Build", "build_tent", true);
			Player.TapWorld(new Vector3(2, -3, 0));
			Player.RunSeconds(40);
			Assert.True(gm.levelCaveBonus);
			Assert.True(caveIcon.activeSelf);
		}
	}

	// ---- helpers

	static List<string> Names()
	{
		List<string> names = new List<string>();
		foreach (HumanController human in GameManager.instance.humanControllers) {
			names.Add(human ? human.myHumanInfo.Name : "(destroyed)");
		}
		return names;
	}

	// Closes the popup on screen; the next one is this text.
	static void Ok(Body next)
	{
		Game.Tap("OK");
		Player.RunSeconds(2);
		Assert.True(Game.Shows(next), "no popup " + next);
	}

	// The command menu's commands on show.
	static List<string> Commands()
	{
		List<string> skills = new List<string>();
		foreach (CommandButton button in Object.FindObjectsOfType<CommandButton>()) {
			if (button.mySkill && !button.myResourceInfo) {
				skills.Add(button.mySkill.name);
			}
		}
		return skills;
	}

	// Sends every hunter to scout right and waits for a sighting.
	static void Scout()
	{
		Game.Command("Hunt", "hunt_scout", false);
		foreach (HumanSelectCell cell in Object.FindObjectsOfType<HumanSelectCell>()) {
			if (cell.humanToggle.interactable) {
				Player.Tap(cell.gameObject);
			}
		}
		Game.Tap("Right");
		GameObject notify = GameManager.instance.GetHuntingNotifyButtonObject();
		Assert.True(Game.RunUntil(() => notify.activeSelf, 60, 1), "no sighting");
	}

	static void Swipe(float fromX, float toX)
	{
		Player.Drag(new Vector2(fromX, 360), new Vector2(toX, 360));
		Player.RunSeconds(2);
	}

	static float X()
	{
		return Camera.main.transform.position.x;
	}

	// The camera is there (it eases in to within a tenth of a unit or so).
	static void At(float x)
	{
		Assert.InRange(X(), x - 0.5f, x + 0.5f);
	}
}
