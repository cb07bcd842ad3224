using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// Jobs 4, 17, 18, 19, 24 and 25: pause, skills and training, inventory, achievements, popups and
// tips, and the HUD, driven from the HUD's buttons and panels of the example's level.
public class HudTests
{
	// The tribe panel's skills tab → "Learn" → a teacher → go; after the skill's training
	// days the learner has it, and doing it earns experience and score.
	[Fact]
	public void TrainingTeachesASkillThatEarnsExperienceAndScore()
	{
		using (Game game = new Game()) {
			game.Start();
			GameManager gm = GameManager.instance;
			Game.Tap("Tribe");
			Game.Tap("Skills");
			Game.Tap("GatherButton");
			Player.RunFrames(1);

			// the first member offered to learn Gather Food
			SkillEntryCell learn = Game.First<SkillEntryCell>(c => c.buttonText.text == "Learn" && c.mySkill.name == "gather_food");
			HumanInfo learner = learn.myHumanSkillsCell.myHumanInfo;
			SkillData food = learn.mySkill;
			Assert.True(Player.Tap(learn.gameObject));

			// the training panel lists the members who can teach it
			HumanSelectCell[] teachers = Object.FindObjectsOfType<HumanSelectCell>();
			Assert.NotEmpty(teachers);
			HumanInfo teacher = teachers[0].myHuman.myHumanInfo;
			Assert.True(teacher.HasSkill(food, 1));
			Assert.True(Player.Tap(teachers[0].gameObject));
			Game.Tap("Go");
			Player.RunFrames(1);

			Assert.Equal(0, learner.GetSkillLevel(food));
			Assert.True(teacher.IsTeachingSkill(food));
			Assert.True(Game.Shows("Learning"));
			Assert.True(Game.Shows("Teaching"));

			// an hour a frame: the training days pass midnight by midnight
			gm.gameTimeFactor = 200000;
			Player.RunFrames(24 * food.DaysToTrain + 2);
			gm.gameTimeFactor = 52;
			Assert.Equal(1, learner.GetSkillLevel(food));
			Assert.False(teacher.IsTeaching());
			Assert.False(Game.Shows("Learning"));
			Game.Tap("Close");

			// the learner gathers food: ten experience takes the skill from 90 to level 2, and
			// the score gains experience times level
			// (the learned skill is the learner's last entry)
			((SkillDataItem)learner.SkillsList[learner.SkillsList.Count - 1]).skillExperience = 90;
			int score = gm.GetGameScore();
			Game.Tap("Gather");
			Player.RunSeconds(1);
			Game.Tap("gather_food");
			foreach (HumanSelectCell cell in Object.FindObjectsOfType<HumanSelectCell>()) {
				if (cell.myHuman.myHumanInfo == learner) {
					Assert.True(Player.Tap(cell.gameObject));
				}
			}
			Game.Tap("Go");
			Player.RunSeconds(30);
			Assert.Equal(2, learner.GetSkillLevel(food));
			Assert.Equal(score + 20, gm.GetGameScore());
			Assert.Equal((score + 20).ToString(), Object.FindObjectOfType<GameScoreTracker>().scoreText.text);
		}
	}

	// The HUD's pause stops the clock, the humans, the animals and the fire; pressed again
	// the game goes on.
	[Fact]
	public void PauseStopsClockHumansAnimalsAndFireUntilPressedAgain()
	{
		using (Game game = new Game()) {
			// a game hour a second
			game.Start("tundra_c2", 4, speed: 3600);
			GameManager gm = GameManager.instance;
			// a lit fire at camp, as a saved camp holds it, with fuel for it
			Object.Instantiate(Resources.Load("ResourceInfo/SavedProps/fire"), new Vector3(0, -3, 0), Quaternion.identity);
			gm.AddToMaterials(ResourceMaterial.fuel, 10);
			Player.RunSeconds(8);

			Game.Tap("Pause");
			Assert.True(gm.IsPaused());
			int hour = gm.GetCurrentGameHour();
			List<Transform> movers = new List<Transform>();
			foreach (HumanController h in Object.FindObjectsOfType<HumanController>()) {
				movers.Add(h.transform);
			}
			foreach (AnimalController a in Object.FindObjectsOfType<AnimalController>()) {
				movers.Add(a.transform);
			}
			string world = Where(movers);
			// 30 game hours: a day's fuel would burn
			Player.RunSeconds(30);
			Assert.Equal(hour, gm.GetCurrentGameHour());
			Assert.Equal(world, Where(movers));
			Assert.Equal(10, gm.GetMaterialsTotal(ResourceMaterial.fuel));

			Game.Tap("Pause");
			Assert.False(gm.IsPaused());
			Player.RunSeconds(10);
			Assert.NotEqual(hour, gm.GetCurrentGameHour());
			Assert.NotEqual(world, Where(movers));
			Assert.Equal(10 - gm.FuelPerDay, gm.GetMaterialsTotal(ResourceMaterial.fuel));
		}
	}

	// The HUD's inventory button lists every material and product with its count; a tap
	// on a cell shows its name for 3 s.
	[Fact]
	public void InventoryListsEveryStockWithItsCountAndNamesATappedCell()
	{
		using (Game game = new Game()) {
			game.Start();
			GameManager.instance.AddToMaterials(ResourceMaterial.fish, 7);
			GameManager.instance.AddToProducts(ProductsType.spear, 2);

			Game.Tap("Inventory");
			InventoryCell[] cells = Object.FindObjectsOfType<InventoryCell>();
			// every material but "none", every product slot
			Assert.Equal(21 + 12, cells.Length);
			InventoryCell fish = Cell(cells, "fish");
			Assert.Equal("7", fish.count.text);
			Assert.Equal("2", Cell(cells, "spear").count.text);
			Assert.Equal("0", Cell(cells, "flint").count.text);
			// the tips line may speak of fish: the cell's own name text is read
			Assert.False(fish.buttonText.gameObject.activeInHierarchy);

			Game.Tap("fish");
			Assert.True(fish.buttonText.gameObject.activeInHierarchy);
			Assert.Equal("fish", fish.buttonText.text);
			Player.RunSeconds(3.5f);
			Assert.False(fish.buttonText.gameObject.activeInHierarchy);

			// closed while the name shows: reopened, the name is gone and a tap shows it again
			Game.Tap("fish");
			Game.Tap("Close");
			Game.Tap("Inventory");
			Player.RunSeconds(3.5f);
			Assert.False(fish.buttonText.gameObject.activeInHierarchy, "the name stayed after the panel closed");
			Game.Tap("fish");
			Assert.True(fish.buttonText.gameObject.activeInHierarchy);
		}
	}

	static InventoryCell Cell(InventoryCell[] cells, string item)
	{
		return System.Array.Find(cells, c => c.gameObject.name == item);
	}

	// In Lascaux the tribe starts inside the painted cave: the cave achievement's first
	// star pays its food; reaching Lascaux shows its notice; the tab lists the cave with its star;
	// the count is saved.
	[Fact]
	public void FindingACaveEarnsAStarItsRewardAndTheNoticeAndIsSaved()
	{
		using (Game game = new Game()) {
			game.Start("a13_lascaux");
			GameManager gm = GameManager.instance;
			int caves = (int)LocalStrings.AchievementID.ACH_cavesFound;
			Assert.Equal(1, gm.achievementData[caves]);
			// 10 for the cave, 50 for reaching Lascaux
			Assert.Equal(60, gm.GetMaterialsTotal(ResourceMaterial.food_preserved));
			Assert.True(Game.Shows("Home at last!"));
			Assert.True(Game.Shows("50 Food Rewarded"));
			Player.RunSeconds(7);
			Assert.False(Game.Shows("50 Food Rewarded"));

			Game.Tap("OK");
			Game.Tap("Tribe");
			Game.Tap("Achievements");
			AchievementCell[] cells = Object.FindObjectsOfType<AchievementCell>();
			Assert.Equal(14, cells.Length);
			AchievementCell cave = null;
			foreach (AchievementCell cell in cells) {
				if (cell.achievementTitle.text == "Warm and Dry") {
					cave = cell;
				}
			}
			Assert.Equal("1 / 3", cave.achievementProgress.text);
			Assert.Equal("Find 3 caves", cave.achievementGoal.text);
			Assert.Equal("star_full", cave.starOne.sprite.name);
			Assert.Equal("star_empty", cave.starTwo.sprite.name);

			Player.Quit();
			game.Start("a13_lascaux");
			Assert.Equal(1, GameManager.instance.achievementData[caves]);
			Assert.Equal(60, GameManager.instance.GetMaterialsTotal(ResourceMaterial.food_preserved));
		}
	}

	// The popups of a day are queued and shown one at a time, in order, each closed by a
	// tap; the tips line shows a tip from LocalStrings and changes every 15 s.
	[Fact]
	public void PopupsShowOneAtATimeInOrderAndTipsRotate()
	{
		using (Game game = new Game()) {
			// the last hour of spring's last day, an hour a frame
			game.Start("tundra_c2", 11, 71, 24, 200000);
			GameManager.instance.gameTimeFactor = 52;
			Assert.Equal(GameSeason.Summer, GameManager.instance.GetCurrentSeason());

			Text body = Object.FindObjectOfType<HelpDudeInfoPopupPanel>().MainBodyText;
			List<string> shown = new List<string>();
			while (Object.FindObjectOfType<HelpDudeInfoPopupPanel>() != null && shown.Count < 10) {
				Assert.DoesNotContain(body.text, shown);
				shown.Add(body.text);
				Game.Tap("OK");
			}
			Assert.InRange(shown.Count, 2, 9);
			// the first summer's popup, then the season's
			int first = shown.IndexOf(Game.Text(LocalStrings.PopupMainBodyStrings.info_first_summer));
			Assert.True(first >= 0);
			Assert.Equal(Game.Text(LocalStrings.PopupMainBodyStrings.info_summer_season), shown[first + 1]);

			Text tip = Object.FindObjectOfType<RandomTipsController>().tipText;
			HashSet<string> tips = new HashSet<string>();
			for (int i = 0; i < 4; i++) {
				Assert.Contains(tip.text, LocalStrings.RandomTipsEnglish);
				Assert.NotEqual("end", tip.text);
				tips.Add(tip.text);
				Player.RunSeconds(15.5f);
			}
			Assert.True(tips.Count > 1);
		}
	}

	// The HUD gauges follow the stocks; god mode toggles its label and stops damage; debug
	// spawn adds a member at camp.
	[Fact]
	public void GaugesFollowStocksGodModeStopsDamageDebugSpawnAddsAMember()
	{
		using (Game game = new Game()) {
			// two game hours before the midnight of a week's end (no seed: -1)
			game.Start("tundra_c2", 0, 62, 22);
			GameManager gm = GameManager.instance;
			HudManager hud = Object.FindObjectOfType<HudManager>();
			Assert.Equal("gauge_0", Gauge(hud.perishableFoodTracker));
			Assert.Equal("gauge_0", Gauge(hud.fuelTracker));
			// nothing to carry: all of it fits
			Assert.Equal("gauge_5", Gauge(hud.storageTracker));
			// the tribe eats 4.4 a day: a month is 52.8
			gm.AddToMaterials(ResourceMaterial.food_perishable, 30);
			gm.AddToMaterials(ResourceMaterial.food_preserved, 60);
			gm.AddToMaterials(ResourceMaterial.fish, 10);
			gm.AddToMaterials(ResourceMaterial.fuel, 30);
			gm.AddToProducts(ProductsType.basket, 5);
			Player.RunSeconds(0.5f);
			Assert.Equal("gauge_3", Gauge(hud.perishableFoodTracker));
			Assert.Equal("gauge_5", Gauge(hud.preservedFoodTracker));
			Assert.Equal("gauge_1", Gauge(hud.rawFoodTracker));
			// one fire needs 36 fuel a month
			Assert.Equal("gauge_4", Gauge(hud.fuelTracker));
			// five baskets carry 50 of the 70 units stored
			Assert.Equal("gauge_3", Gauge(hud.storageTracker));

			Game.Tap("Menu");
			Game.Tap("God Mode");
			Assert.True(gm.GetGodMode());
			Assert.True(Game.Shows("God Mode\nOn"));
			// a diseased member goes through the week's end unhurt
			HumanInfo sick = Game.Member(0);
			sick.diseased = true;
			gm.gameTimeFactor = 200000;
			Player.RunFrames(3);
			gm.gameTimeFactor = 52;
			Assert.Equal(63, gm.GetCurrentGameDay());
			Assert.Equal(100, sick.health);
			Game.Tap("God Mode");
			Assert.False(gm.GetGodMode());
			Assert.True(Game.Shows("God Mode\nOff"));

			Game.Tap("Debug Spawn");
			Assert.Equal(5, gm.humanControllers.Count);
			HumanController added = Game.Human(4);
			Assert.InRange(added.transform.position.x, -1, 1);
		}
	}

	static string Gauge(QuantityTracker tracker)
	{
		return tracker.GetComponent<SpriteRenderer>().sprite.name;
	}

	static string Where(List<Transform> movers)
	{
		string s = "";
		foreach (Transform t in movers) {
			s += t.position + " ";
		}
		return s;
	}
}
