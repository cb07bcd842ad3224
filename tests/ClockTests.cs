using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The clock runs with the game; past hour 24 the day turns over at midnight.
public class ClockTests
{
	[Fact]
	public void WaitingMovesTheClockOnByHours()
	{
		using (Game game = new Game()) {
			game.Start();
			int hour = GameManager.instance.GetCurrentGameHour();

			// 300 s at the default 52 game seconds a second is 4 hours and a third
			Player.RunSeconds(300);

			Assert.Equal(hour + 4, GameManager.instance.GetCurrentGameHour());
			Text clock = Object.FindObjectOfType<CurrentGameTime>().timeText;
			Assert.Contains("Hour: " + (hour + 4), clock.text);
		}
	}

	[Fact]
	public void PastHour24TheDayTurnsOverAtMidnight()
	{
		using (Game game = new Game()) {
			// a saved clock late in the day, and a game speed of an hour a frame
			game.Start("tundra_c2", 0, 61, 20, 200000);
			Assert.Equal(61, GameManager.instance.GetCurrentGameDay());
			// the midnight update heals the hurt by one
			HumanInfo hurt = Game.Member(0);
			hurt.health = 50;

			Player.RunFrames(5);

			Assert.Equal(62, GameManager.instance.GetCurrentGameDay());
			Assert.InRange(GameManager.instance.GetCurrentGameHour(), 1, 4);
			Assert.Equal(51, hurt.health);
			Assert.Contains("Day: 62", Object.FindObjectOfType<CurrentGameTime>().timeText.text);
		}
	}

	[Fact]
	public void OnTheFirstDayOfSummerTheSeasonChangesAndSceneryFollowsIt()
	{
		using (Game game = new Game()) {
			// the evening of spring's last day, an hour a frame
			game.Start("tundra_c2", 0, 71, 20, 200000);
			SeasonalObject hill = Object.FindObjectOfType<SeasonalObject>();
			Assert.Same(hill.springSprite, hill.GetComponent<SpriteRenderer>().sprite);

			Player.RunFrames(5);

			Assert.Equal(GameSeason.Summer, GameManager.instance.GetCurrentSeason());
			Assert.Same(hill.summerSprite, hill.GetComponent<SpriteRenderer>().sprite);
			Assert.Contains("Season: Summer", Object.FindObjectOfType<CurrentGameTime>().timeText.text);
		}
	}
}
