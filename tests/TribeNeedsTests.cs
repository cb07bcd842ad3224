using System.Collections.Generic;
using UnityEngine;
using Xunit;
using Body = LocalStrings.PopupMainBodyStrings;

// Jobs 10 (heal), 11 (births and childcare) and 16 (weekly needs), played in tundra_c2.
public class TribeNeedsTests
{
	// With a healing bed built, the healer and the member most in need meet at the bed; health
	// rises to 100, the disease is cleared and the remedy is spent.
	[Fact]
	public void HealingBedHealsTheMemberMostInNeed()
	{
		using (Game game = new Game()) {
			game.Start("tundra_c2", 10);
			GameManager gm = GameManager.instance;
			// 20 medicine unlock the bed; 2 more for the remedy
			gm.AddToMaterials(ResourceMaterial.medicine, 22);
			gm.AddToMaterials(ResourceMaterial.wood, 3);
			gm.AddToMaterials(ResourceMaterial.leather, 2);
			Game.Popups();
			Build("build_healing", new Vector2(700, 250));
			GameObject bed = gm.FindPropType(PropsType.prop_healing_bed);
			Assert.NotNull(bed);

			// with nobody to heal, a popup says so and the remedy is not taken (the bed's commands
			// show once it is built)
			Game.Command(null, "tend_heal", true);
			Assert.Contains(Game.Text(Body.info_no_wounded), Game.Popups());
			Assert.Equal(22, gm.GetMaterialsTotal(ResourceMaterial.medicine));

			HumanInfo scratched = Game.Member(0);
			HumanInfo sick = Game.Member(2);
			scratched.health = 90;
			sick.health = 60;
			sick.diseased = true;
			HumanController healer = Game.Command(bed.name, "tend_heal", true);
			Player.RunSeconds(29);
			Assert.Equal(HumanState.tendingHealing, healer.myState);
			Assert.Equal(HumanState.receivingHealing, Game.Human(2).myState);
			Assert.True(Vector2.Distance(healer.transform.position, bed.transform.position) < 1);
			Assert.True(Vector2.Distance(Game.Human(2).transform.position, bed.transform.position) < 1);
			Player.RunSeconds(50);

			Assert.Equal(100, sick.health);
			Assert.False(sick.diseased);
			Assert.Equal(90, scratched.health);
			Assert.Equal(20, gm.GetMaterialsTotal(ResourceMaterial.medicine));
			Assert.False(bed.GetComponent<ResourceInfo>().GetInUse());
		}
	}

	// On their birthdays, with a free tent, two women have babies; a carer picks one up and
	// carries it (and may not hunt); the other, left alone, dies (one popup); at four the carried one
	// leaves its carer and walks with the tribe.
	[Fact]
	public void BabiesAreBornOneCarriedUntilFourTheOtherLeftToDie()
	{
		using (Game game = new Game()) {
			game.Start("tundra_c2", 10, 62, 22);
			GameManager gm = GameManager.instance;
			gm.AddToMaterials(ResourceMaterial.wood, 4);
			gm.AddToMaterials(ResourceMaterial.leather, 4);
			gm.AddToMaterials(ResourceMaterial.food_preserved, 50);
			Build("build_tent", new Vector2(640, 250));
			Assert.NotNull(gm.FindPropType(PropsType.prop_tent));
			Game.Member(1).birthDay = 63;
			Game.Member(3).birthDay = 63;
			int tribe = gm.humanControllers.Count;

			RunToDay(63);
			string popups = Game.Popups();
			Assert.Contains(Game.Member(1).Name + Game.Text(Body.info_new_baby), popups);
			Assert.Contains(Game.Member(3).Name + Game.Text(Body.info_new_baby), popups);
			List<ResourceInfo> babies = new List<ResourceInfo>();
			foreach (ResourceInfo r in Object.FindObjectsOfType<ResourceInfo>()) {
				if (r.IsTypeOfResourceMaterial(ResourceMaterial.baby)) {
					babies.Add(r);
				}
			}
			Assert.Equal(2, babies.Count);

			Player.Tap(babies[0].gameObject);
			Player.RunSeconds(1);
			HumanController carer = Game.Command(null, "tend_childcare", true);
			Player.RunSeconds(29);

			Assert.True(babies[0] == null);
			Assert.True(carer.myHumanInfo.carryingChild);
			Assert.Equal(tribe + 1, gm.humanControllers.Count);
			HumanController child = Game.Human(tribe);
			Assert.Equal(carer.myHumanInfo.carriedChildName, child.myHumanInfo.Name);
			Assert.True(child.isBaby);
			Player.RunSeconds(10);
			Assert.True(Vector3.Distance(carer.transform.position + Vector3.up, child.transform.position) < 0.2f);
			Assert.False(carer.CanHumanDoHuntingSearch());

			// two days on the other baby has died
			gm.gameTimeFactor = 200000;
			RunToDay(65);
			Assert.True(babies[1] == null);
			// once: the text splits the popups in two
			Assert.Equal(2, Game.Popups().Split(Game.Text(Body.warning_baby_died_nopickup)).Length);

			// quit and play on: the baby is still carried, three years old, a day before its birthday
			string carerName = carer.myHumanInfo.Name;
			string childName = child.myHumanInfo.Name;
			Player.Quit();
			game.Start();
			gm = GameManager.instance;
			foreach (HumanController h in gm.humanControllers) {
				if (h.myHumanInfo.Name == carerName) {
					carer = h;
				} else if (h.myHumanInfo.Name == childName) {
					child = h;
				}
			}
			Vector3 loaded = carer.transform.position;
			Player.RunSeconds(30);
			Assert.NotEqual(loaded, carer.transform.position);
			Assert.True(Vector3.Distance(carer.transform.position + Vector3.up, child.transform.position) < 0.2f);
			child.myHumanInfo.age = 3;
			child.myHumanInfo.birthDay = gm.GetCurrentGameDay() + 1;
			gm.gameTimeFactor = 200000;
			RunToDay(child.myHumanInfo.birthDay);
			Assert.Equal(4, child.myHumanInfo.age);
			Assert.False(child.isBaby);
			Assert.False(carer.myHumanInfo.carryingChild);
			Assert.Contains(child, gm.humanControllers.ToArray());
		}
	}

	// The weekly check feeds the tribe preserved food first, then perishable, then raw meat
	// (marking who ate it raw, seniors and adults first, and rolling their disease), then spoils stocks.
	[Fact]
	public void TheWeeklyMealEatsInOrderThenStocksSpoil()
	{
		using (Game game = new Game()) {
			game.Start("tundra_c2", 10, 62, 22, 200000);
			GameManager gm = GameManager.instance;
			gm.RawFoodDiseaseChance = 1;
			gm.AddToMaterials(ResourceMaterial.food_preserved, 5);
			gm.AddToMaterials(ResourceMaterial.food_perishable, 5);
			gm.AddToMaterials(ResourceMaterial.perishable, 10);
			gm.AddToMaterials(ResourceMaterial.fish, 10);

			RunToDay(63);

			// spring, two men and two women: (1.2 + 1.0 + 1.2 + 1.0) a day for 3 days = 13.2
			Assert.Equal(0, gm.GetMaterialsTotal(ResourceMaterial.food_preserved));
			Assert.Equal(0, gm.GetMaterialsTotal(ResourceMaterial.food_perishable));
			Assert.Equal(6.8f * 0.9f, gm.GetMaterialsTotal(ResourceMaterial.perishable), 3);
			Assert.Equal(9f, gm.GetMaterialsTotal(ResourceMaterial.fish), 3);
			// 3.2 eaten raw covers the first three members
			Assert.Equal(new[] { true, true, true, false }, Flags(h => h.ateRawFood));
			Assert.Equal(new[] { true, false, false, false }, Flags(h => h.diseased));
			Assert.Equal(new[] { false, false, false, false }, Flags(h => h.starving));
			string popups = Game.Popups();
			Assert.Contains(Game.Text(Body.warning_eating_raw_food), popups);
			Assert.Contains(Game.Member(0).Name + Game.Text(Body.warning_diseased_tribe_member_food), popups);
		}
	}

	// With no food, fire or tent the tribe starves and one falls ill from exposure; a week
	// later the weekly damage kills the weakest (popup), the rest freeze, and the dead is gone from the
	// tribe at the next midnight.
	[Fact]
	public void HungerColdAndExposureDamageAndKill()
	{
		using (Game game = new Game()) {
			game.Start("tundra_c2", 10, 62, 22, 200000);
			GameManager gm = GameManager.instance;
			gm.RawFoodDiseaseChance = 0;
			gm.LowShelterdDiseaseChance = 1;
			HumanController weakest = Game.Human(0);
			weakest.myHumanInfo.health = 5;

			RunToDay(63);
			string popups = Game.Popups();
			Assert.Contains(Game.Text(Body.warning_going_to_freeze), popups);
			Assert.Contains(Game.Text(Body.warning_starving), popups);
			Assert.Contains(weakest.myHumanInfo.Name + Game.Text(Body.warning_diseased_tribe_member_shelter), popups);
			Assert.Equal(new[] { true, true, true, true }, Flags(h => h.starving));
			Assert.Equal(new[] { false, false, false, false }, Flags(h => h.freezing));
			Assert.Equal(new[] { true, false, false, false }, Flags(h => h.diseased));

			RunToDay(66);
			// starving 2 and diseased 3 take the weakest's last 5
			Assert.True(weakest.IsDead);
			popups = Game.Popups();
			Assert.Contains(weakest.myHumanInfo.Name + " died.", popups);
			Assert.Contains(Game.Text(Body.warning_need_fire), popups);
			Assert.Equal(new[] { 98, 98, 98 }, Health(1));
			Assert.Equal(new[] { false, true, true, true }, Flags(h => h.freezing));
			Assert.Contains(weakest, gm.humanControllers.ToArray());

			RunToDay(67);
			Assert.DoesNotContain(weakest, gm.humanControllers.ToArray());
			Assert.Equal(3, gm.humanControllers.Count);

			RunToDay(69);
			// starving 2 and freezing 5; the next ill from exposure (last week) 3 more
			Assert.Equal(new[] { 88, 91, 91 }, Health(0));
		}
	}

	// ---- helpers

	static bool[] Flags(System.Func<HumanInfo, bool> flag) {
		List<bool> flags = new List<bool>();
		foreach (HumanController h in GameManager.instance.humanControllers) {
			flags.Add(flag(h.myHumanInfo));
		}
		return flags.ToArray();
	}

	static int[] Health(int from) {
		List<int> health = new List<int>();
		for (int i = from; i < GameManager.instance.humanControllers.Count; i++) {
			health.Add(Game.Member(i).health);
		}
		return health.ToArray();
	}

	static void RunToDay(int day) {
		for (int i = 0; i < 20000 && GameManager.instance.GetCurrentGameDay() < day; i++) {
			Player.RunFrames(1);
		}
		Player.RunFrames(1);
	}

	// Builds a prop as the player does: build menu, the prop's command, a builder, the place.
	static void Build(string command, Vector2 place) {
		Game.Command("Build", command, true);
		Player.Tap(place);
		Player.RunSeconds(40);
	}
}
