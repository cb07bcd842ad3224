/*
 * Plays hunts through the HUD's taps as a player would. Each test starts a level with a fixed
 * seed, takes as hunter the first member with a weapon skill, and mostly scouts right until prey
 * is sighted before choosing attack, ambush, cancel or keep searching. Every wait goes through
 * Game.RunUntil, which polls in half-second steps, so each one has a time limit and a message
 * naming what never happened. The helpers at the end search the level's objects again on each
 * call, so they see animals and resources that spawn or are destroyed during the test.
 */
using System;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

// Jobs 12-15: hunting, ambush, butchering and fishing, animals, played on tundra_c2 (the reindeer
// herd on the right, hyenas on the left after a day, the river on the left).
public class HuntingTests
{
	[Fact]
	public void ScoutSightsPreyAndTheAttackKillsItWithWeaponsWearing()
	{
		using (Game game = new Game()) {
			// Seed 2 fixes the random state, so the herd, the sighting and the throws repeat from
			// run to run.
			game.Start("tundra_c2", 2);
			GameManager gm = GameManager.instance;
			HumanController hunter = Hunter();
			// he carries a spear, as an earlier ambush left him; the next throw wears one out
			hunter.SetWeapon(WeaponType.spear);
			gm.AddToProducts(ProductsType.spear, 5);
			// With 5 spears in stock, the throw that wears one out leaves the 4 checked after the
			// hunt.
			gm.spearUses = gm.spearUsesMax - 1;

			Sight();
			Assert.True(Game.Shows("Keep Searching"), "no hunting choice panel");
			// The camera follows the scout, so once it is past x 13 it has left camp for the herd
			// on the right.
			Assert.True(Camera.main.transform.position.x > 13, "the camera stayed at camp");

			Game.Tap("Attack");
			Assert.True(Game.RunUntil(() => Carcass() != null, 60), "nothing killed");
			Assert.True(Game.RunUntil(() => hunter.HumanCanDoNewTask(), 120), "the hunt did not end");
			Assert.Equal(4, gm.products[(int)ProductsType.spear]);
			// a spear kills a reindeer, and the spears thrown chest high hit: at most one missed
			int kills = gm.achievementData[(int)LocalStrings.AchievementID.ACH_animalsKilled];
			Assert.True(kills >= 1);
			// The message counts the wearing throw plus spearUses. With one kill and spearUses 1,
			// two spears were thrown and one missed, which still passes.
			Assert.True(gm.spearUses <= kills, (1 + gm.spearUses) + " spears thrown for " + kills + " kills");
		}
	}

	[Fact]
	public void KeepSearchingPassesThePreyByAndCancelBringsTheHunterBack()
	{
		using (Game game = new Game()) {
			game.Start("tundra_c2", 2);
			HumanController hunter = Hunter();
			Vector3 home = hunter.transform.position;

			Sight();
			Game.Tap("Cancel");
			// Cancel must send the hunter home: idle within 60 s, and less than one unit from
			// where he started.
			Assert.True(Game.RunUntil(() => hunter.myState == HumanState.idle, 60), "the hunter did not come back");
			Assert.True(Vector3.Distance(home, hunter.transform.position) < 1, "the hunter stayed out");

			Scout("Right");
			Assert.True(Game.RunUntil(() => Game.Shows("Prey Sighted"), 40), "no prey sighted again");
			// The sighted animal is taken before Keep Searching, so the test can check that it
			// lands in ignoreTargets while the search goes on.
			AnimalController prey = hunter.myAnimalTarget;
			Game.Tap("Prey Sighted");
			Player.RunSeconds(1);
			Game.Tap("Keep Searching");
			Player.RunSeconds(1);
			Assert.Equal(HumanState.huntingSearch, hunter.myState);
			Assert.True(hunter.ignoreTargets.Contains(prey), "the sighted prey is not passed by");
		}
	}

	[Fact]
	public void AmbushHuntersTakeTheirSpotsThenAttack()
	{
		using (Game game = new Game()) {
			game.Start("tundra_c2", 2);
			GameManager gm = GameManager.instance;
			HumanController hunter = Hunter();
			// he still holds a spear thrower the tribe has none of; the stock has one spear, one use from wearing out
			hunter.SetWeapon(WeaponType.spearThrower);
			gm.AddToProducts(ProductsType.spear, 1);
			gm.AddToProducts(ProductsType.bow, 1);
			gm.AddToProducts(ProductsType.arrow, 1);
			gm.spearUses = gm.spearUsesMax - 1;

			Sight();
			Game.Tap("Ambush");
			Player.RunSeconds(0.5f);
			// Choosing Ambush pauses the game while spots are set. Go resumes it.
			Assert.True(gm.IsPaused());
			HumanSelectHuntingCell cell = Object.FindObjectOfType<HumanSelectHuntingCell>();
			Assert.Equal(WeaponType.sling, hunter.GetWeapon());
			Assert.False(cell.throwerButton.interactable, "a spear thrower offered from an empty stock");
			Game.Tap("Bow");
			Assert.Equal(WeaponType.bow, hunter.GetWeapon());
			Game.Tap("Spear");
			Assert.Equal(WeaponType.spear, hunter.GetWeapon());
			// the bow went back with its arrow, so it can be picked again
			Assert.True(cell.bowButton.interactable, "the bow's arrow was not given back");

			// the target, then the hunter's spot: his cursor dragged toward it
			AnimalController prey = hunter.myAnimalTarget;
			// Tapping the prey sets the target and brings up the hunter's cursor. The drag then
			// moves that cursor 3 units to the right.
			Assert.True(Player.Tap(prey.gameObject));
			HumanAmbushTarget cursor = Object.FindObjectOfType<HumanAmbushTarget>();
			Vector3 spot = cursor.transform.position + new Vector3(3, 0, 0);
			// Player.Drag takes screen points, so both ends go through ToScreen from world
			// positions.
			Player.Drag(ToScreen(cursor.transform.position), ToScreen(spot));
			Assert.True(Vector3.Distance(spot, cursor.transform.position) < 0.1f, "the cursor did not move");
			Game.Tap("Go");
			Assert.False(gm.IsPaused());

			// The walk to the spot must be crouched. Once he arrives the state leaves
			// huntingAmbush, and he must still be hunting, within half a unit of the spot.
			Assert.True(Game.RunUntil(() => hunter.myState == HumanState.huntingAmbush && hunter.IsCrouched(), 5), "no crouching walk");
			Assert.True(Game.RunUntil(() => hunter.myState != HumanState.huntingAmbush, 20), "never in place");
			Assert.True(hunter.IsHumanHunting(), "he left the hunt");
			Assert.True(Vector3.Distance(spot, hunter.transform.position) < 0.5f, "not at his spot");
			Assert.True(Game.RunUntil(() => Carcass() != null, 60), "nothing killed");
			// The single spear, one use from wearing out, is used up by the kill, leaving 0 in
			// stock.
			Assert.Equal(0, gm.products[(int)ProductsType.spear]);
		}
	}

	[Fact]
	public void ButcheringACarcassAndFishingAtTheRiver()
	{
		using (Game game = new Game()) {
			game.Start("tundra_c2", 2);
			GameManager gm = GameManager.instance;
			HumanController hunter = Hunter();

			Sight();
			Game.Tap("Attack");
			// Both conditions are needed: the carcass exists, and the hunter is free to take the
			// butchering task.
			Assert.True(Game.RunUntil(() => Carcass() != null && hunter.HumanCanDoNewTask(), 90), "nothing killed");
			AnimalController dead = Carcass();
			ResourceInfo carcass = dead.GetCarcassResource();
			// Closes any queued popups first, so the tap that follows reaches the carcass and not
			// a popup.
			Game.Popups();
			Assert.True(Player.Tap(carcass.gameObject));
			Player.RunSeconds(0.5f);
			Game.Tap("Animal Butchering");
			Player.RunSeconds(0.5f);
			// The hunter's name is his cell's label in the select panel.
			Game.Tap(hunter.myHumanInfo.Name);
			Game.Tap("Go");
			// Unity makes destroyed objects compare equal to null. The held references therefore
			// turn null once butchering removes the carcass and the animal.
			Assert.True(Game.RunUntil(() => carcass == null, 90), "the carcass is still there");
			Assert.True(dead == null, "the dead animal is still there");
			// A butchered reindeer yields 40 perishable, 4 hide and 3 bone.
			Assert.Equal(40, gm.materials[(int)ResourceMaterial.perishable]);
			Assert.Equal(4, gm.materials[(int)ResourceMaterial.hide]);
			Assert.Equal(3, gm.materials[(int)ResourceMaterial.bone]);

			gm.AddToProducts(ProductsType.seine, 1);
			Assert.True(Game.RunUntil(() => hunter.HumanCanDoNewTask(), 60), "the butcher did not come back");
			Game.Tap("Hunt");
			Player.RunSeconds(1);
			Game.Tap("Fishing");
			Player.RunSeconds(0.5f);
			Game.Tap(hunter.myHumanInfo.Name);
			Game.Tap("Go");
			Assert.True(Game.RunUntil(() => gm.materials[(int)ResourceMaterial.fish] > 0, 60), "no catch");
			// One catch brings 5 fish, and the fish achievement counts the same 5.
			Assert.Equal(5, gm.materials[(int)ResourceMaterial.fish]);
			Assert.Equal(5, gm.achievementData[(int)LocalStrings.AchievementID.ACH_catchFish]);
			// the river has fish again a couple of game hours later
			Assert.Null(Fish());
			// At 3600 a game hour passes each second, so the 5 s wait covers the couple of hours
			// the river needs.
			gm.gameTimeFactor = 3600;
			Assert.True(Game.RunUntil(() => Fish() != null, 5), "the river stays empty");
		}
	}

	[Fact]
	public void HerdSpawnsMigratesFleesAndAnUnbutcheredCarcassRots()
	{
		using (Game game = new Game()) {
			game.Start("tundra_c2", 2);
			GameManager gm = GameManager.instance;
			AnimalSpawner spawner = GameObject.Find("ReindeerSpawner").GetComponent<AnimalSpawner>();
			// The spawner's count and the game's animal list must agree on the 4 reindeer.
			Assert.Equal(4, spawner.GetAnimalCount());
			Assert.Equal(4, gm.animalControllers.Count);

			AnimalController leader = gm.animalControllers[0] as AnimalController;
			AnimalPathNode first = leader.myCurrentPathNode;
			Assert.True(Game.RunUntil(() => leader.myCurrentPathNode != first, 60), "the herd did not migrate");

			Sight();
			Game.Tap("Attack");
			bool fled = false;
			// Fleeing can end before the kill, so fled is OR-ed on every poll and not read once at
			// the end.
			Assert.True(Game.RunUntil(() => { fled |= Game.First<AnimalController>(a => a.myState == AnimalState.flee) != null; return Carcass() != null; }, 60), "nothing killed");
			Assert.True(fled, "no animal fled from the hunter");

			AnimalController dead = Carcass();
			ResourceInfo carcass = dead.GetCarcassResource();
			// its butcher command shows when it is tapped
			Game.Popups();
			Assert.True(Player.Tap(carcass.gameObject));
			Player.RunSeconds(0.5f);
			// Tapping the carcass offers the butcher command, which the test then leaves unused.
			Assert.NotNull(Program.Find("Animal Butchering"));
			// three game days and nobody butchers it
			gm.gameTimeFactor = 36000;
			Assert.True(Game.RunUntil(() => carcass == null, 15), "the carcass did not rot");
			Assert.True(dead == null, "the dead animal is still there");
			// Rotting sets this PlayerPrefs flag to 1.
			Assert.Equal(1, PlayerPrefs.GetInt("first_animal_rotted"));
		}
	}

	[Fact]
	public void HyenaArrivesAfterADayAndBitesAHumanNearby()
	{
		using (Game game = new Game()) {
			// At a game hour a second, the 30 s limit is about 30 game hours, past the day before
			// hyenas come.
			game.Start("tundra_c2", 1, speed: 3600);
			Assert.Null(Hyena());
			Assert.True(Game.RunUntil(() => Hyena() != null, 30), "no hyena after a day");
			// The game returns to normal speed so the bite and the flee can be watched step by
			// step.
			GameManager.instance.gameTimeFactor = 52;

			Scout("Left");
			// a bite takes 10 to 15
			HumanController bitten = null;
			// The lambda assigns bitten as it polls, so the next wait can follow whoever was hurt
			// first.
			Assert.True(Game.RunUntil(() => (bitten = Game.FirstHuman(h => h.myHumanInfo.health <= 90)) != null, 120), "the hyena never hurt anyone");
			Assert.True(Game.RunUntil(() => bitten.myState == HumanState.flee, 3), "the bitten one did not flee");
		}
	}

	[Fact]
	public void AnAnimalWanderingByTheEdgeOfTheWalkableGroundKeepsWandering()
	{
		using (Game game = new Game()) {
			// a13_lascaux's hyenas come in right by the edge, after two days
			game.Start("a13_lascaux", 1, speed: 3600);
			Assert.True(Game.RunUntil(() => Hyena() != null, 60), "no hyena after two days");
			GameManager.instance.gameTimeFactor = 52;
			AnimalController hyena = Hyena();
			Vector3 arrived = hyena.transform.position;

			float stuck = 0, longest = 0, farthest = 0;
			Game.RunUntil(() => {
				// Seconds spent wandering while waiting for a path add up 0.5 per poll, matching
				// RunUntil's default step. Any other state resets the count.
				stuck = hyena.myState == AnimalState.wander && hyena.myPathState == PathingState.waitingForPath ? stuck + 0.5f : 0;
				longest = Math.Max(longest, stuck);
				farthest = Math.Max(farthest, Vector3.Distance(arrived, hyena.transform.position));
				// Returning false makes the watch run the full 120 s, tracking the longest stall
				// and the farthest distance from where the hyena arrived.
				return false;
			}, 120);
			Assert.True(farthest > 1, "the hyena did not move");
			Assert.True(longest < 10, "the hyena stood stuck for " + longest + " s");
		}
	}

	// ---- the player's moves

	static HumanController Hunter()
	{
		// Returns null if no member has a weapon skill.
		return Game.FirstHuman(h => h.myHumanInfo.HasWeaponSkill());
	}

	// Hunt, scout, pick the hunter and send him left or right.
	static void Scout(string side)
	{
		// Each tap waits so the next panel is open before the following tap.
		Game.Tap("Hunt");
		Player.RunSeconds(1);
		Game.Tap("Go Scouting");
		Player.RunSeconds(0.5f);
		Game.Tap(Hunter().myHumanInfo.Name);
		Game.Tap(side);
	}

	// Scouts right until prey is sighted, then opens the hunting choice.
	static void Sight()
	{
		Scout("Right");
		Assert.True(Game.RunUntil(() => Game.Shows("Prey Sighted"), 40), "no prey sighted");
		Game.Tap("Prey Sighted");
		Player.RunSeconds(1);
	}

	static Vector2 ToScreen(Vector3 world)
	{
		// The screen point's depth is dropped, since Drag takes 2D points.
		Vector3 p = Camera.main.WorldToScreenPoint(world);
		return new Vector2(p.x, p.y);
	}

	static AnimalController Carcass()
	{
		// A dead animal is recognised by having a carcass resource.
		return Game.First<AnimalController>(a => a.GetCarcassResource() != null);
	}

	static ResourceInfo Fish()
	{
		return Game.First<ResourceInfo>(r => r.IsTypeOfResourceMaterial(ResourceMaterial.fish));
	}

	static AnimalController Hyena()
	{
		// The hyena is the first animal flagged dangerous.
		return Game.First<AnimalController>(a => a.dangerousAnimal);
	}
}
