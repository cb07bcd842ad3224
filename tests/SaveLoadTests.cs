/*
 * Plays two minutes, changes stocks and spear wear, and quits. It then checks that the save files
 * appear in this game's data folder. Starting again in the same folder must restore the tribe,
 * stocks, spear uses and clock.
 */
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;

// Quitting saves the game; the next start in the same data folder brings it back.
public class SaveLoadTests
{
	[Fact]
	public void QuitSavesAndTheNextStartBringsBackTribeStocksAndClock()
	{
		using (Game game = new Game()) {
			game.Start();
			Player.RunSeconds(120);
			GameManager gm = GameManager.instance;
			gm.AddToMaterials(ResourceMaterial.wood, 5);
			gm.AddToProducts(ProductsType.spear, 2);
			// One use of a spear sets spearUses to 1, checked after the reload.
			gm.UseWeapon(ProductsType.spear);
			List<string> tribe = Tribe();
			int day = gm.GetCurrentGameDay();
			int hour = gm.GetCurrentGameHour();

			Player.Quit();

			Assert.True(File.Exists(Path.Combine(game.DataFolder, "PlayerPrefs.json")));
			Assert.True(File.Exists(Path.Combine(game.DataFolder, "Data", "humanData.xml")));
			Assert.True(File.Exists(Path.Combine(game.DataFolder, "Data", "tundra_c2.xml")));

			game.Start();
			// The new start rebuilds the level, so the game manager is fetched again.
			gm = GameManager.instance;
			Assert.Equal(tribe, Tribe());
			Assert.Equal(5, gm.GetMaterialsTotal(ResourceMaterial.wood));
			Assert.Equal(2, gm.GetProductsTotal(ProductsType.spear));
			Assert.Equal(1, gm.spearUses);
			Assert.Equal(day, gm.GetCurrentGameDay());
			Assert.Equal(hour, gm.GetCurrentGameHour());
		}
	}

	// Each member: name, sex, age and skill count.
	static List<string> Tribe()
	{
		// One string per member, in list order, so the comparison after reload also checks the
		// members' order.
		List<string> tribe = new List<string>();
		foreach (HumanController human in GameManager.instance.humanControllers) {
			HumanInfo info = human.myHumanInfo;
			tribe.Add(info.Name + " " + info.sex + " " + info.age + " " + info.SkillsList.Count);
		}
		return tribe;
	}
}
