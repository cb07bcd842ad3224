using System.Collections.Generic;
using UnityEngine;
using Xunit;

// With no save, the tribe spawns from the level's markers, in camp, named and skilled.
public class NewGameTests
{
	[Fact]
	public void TribeSpawnsInCampWithNamesAndSkills()
	{
		using (Game game = new Game()) {
			game.Start();

			CameraNode start = null;
			foreach (CameraNode node in Object.FindObjectsOfType<CameraNode>()) {
				if (node.startingNode) {
					start = node;
				}
			}
			Assert.Equal(start.transform.position.x, Camera.main.transform.position.x);

			// one member per marker: Hunter, Gatherer, Crafter, Healer
			Assert.Equal(4, GameManager.instance.humanControllers.Count);
			HashSet<string> names = new HashSet<string>();
			foreach (HumanController human in GameManager.instance.humanControllers) {
				Assert.False(string.IsNullOrEmpty(human.myHumanInfo.Name));
				Assert.NotEmpty(human.myHumanInfo.SkillsList);
				Assert.True(start.IsPositionInBounds(human.transform.position));
				names.Add(human.myHumanInfo.Name);
			}
			Assert.Equal(4, names.Count);
		}
	}
}
