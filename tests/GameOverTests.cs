/*
 * Checks the game-over screen after wins and losses. Each test starts a game with Play from
 * PlayTests, then sets GameData's shot and hit counts and broadcasts makeGangstersLevel as a won
 * level. It then reads the result labels, star sprites, saved prefs and the Android calls written
 * to the log.
 */
using System.Linq;
using UnityEngine;
using Xunit;
using static PlayTests;

public class GameOverTests
{
	// The level ends in a win with this many hits of ten shots.
	static void Win (Game g, int hits)
	{
		GameData.shootCount = 10;
		GameData.shoothited = hits;
		Messenger.Broadcast ("makeGangstersLevel");
		g.Do ("wait 0.1");
	}

	static string[] Stars () { return Game.Get<GameOverSniper> ("GameOverSniper").stars.Select (s => s.sprite.name).ToArray (); }

	/// <summary>
	/// Each row pairs hits out of ten shots with the stars expected, both in the saved Stars3MAP1
	/// value and in Level_Star sprites: for example, 7 hits gives 2 stars.
	/// </summary>
	[Theory]
	[InlineData (9, 3)]
	[InlineData (7, 2)]
	[InlineData (5, 1)]
	[InlineData (4, 0)]
	public void AWinShowsTheResultAndStarsFromTheHitRate (int hits, int stars)
	{
		Game g = Play ();
		GameData.kills = 6;
		GameData.headshots = 2;
		Win (g, hits);
		Assert.Equal (new[] { "MISSION COMPLETE", "6", "2", "LV:1" }, new[] { Game.Text ("Result"), Game.Text ("Kills"), Game.Text ("HeadShots"), Game.Text ("Level") });
		Assert.Equal (stars, PreviewLabs.PlayerPrefs.GetInt ("Stars3MAP1"));
		Assert.Equal (stars, Stars ().Count (s => s == "Level_Star"));
		// Winning level 1 is expected to save 2 as the reached level.
		Assert.Equal (2, PreviewLabs.PlayerPrefs.GetInt ("level_DefaultMode3"));
		Assert.NotNull (GameObject.Find ("NextLevelBtn"));
	}

	[Fact]
	public void StarsAreNeverLowered ()
	{
		Game g = Play ();
		Win (g, 9);
		g.Do ("click RestartBtn", "wait 0.6");
		// A one-star result after a three-star one must leave the stored 3 in place.
		Win (g, 5);
		Assert.Equal (3, GameData.getStars (1));
	}

	[Fact]
	public void ALossShowsNoStarsAndNoNextLevel ()
	{
		Game g = Play ();
		Me ().SendMessage ("ApplyDamage", 1000f);
		Assert.Equal ("MISSION FAIL", Game.Text ("Result"));
		Assert.Null (GameObject.Find ("Star1"));
		Assert.Null (GameObject.Find ("NextLevelBtn"));
		Assert.Equal (1, GameData.level_DefaultMode_MAP3);
	}

	[Fact]
	public void TheFirstFourGameOversAskForARatingAndAdsFollow ()
	{
		Game g = Play ();
		for (int i = 1; i <= 5; i++) {
			g.log.Clear ();
			Win (g, 9);
			Assert.Equal (i <= 4, g.Called ("rateGame"));
			g.Do ("wait 1.5");
			// Each of the first four games logs rateGame and one more Android call by the end of
			// the wait; the fifth logs only that one, and rateCount stays at 4.
			Assert.Equal (i <= 4 ? 2 : 1, g.log.Count (l => l.StartsWith ("Android: ")));
			g.Do ("click RestartBtn", "wait 0.6");
		}
		Assert.Equal (4, PreviewLabs.PlayerPrefs.GetInt ("rateCount"));
		// With ads removed, neither call appears.
		GameData.saveBRemoveAds (true);
		g.log.Clear ();
		Win (g, 9);
		g.Do ("wait 1.5");
		Assert.DoesNotContain (g.log, l => l.StartsWith ("Android: "));
	}

	[Fact]
	public void RestartNextLevelShopAndShare ()
	{
		Game g = Play ();
		Win (g, 9);
		// After the restart and its wait, play resumes on level 1 with gangsters spawned again.
		g.Do ("click RestartBtn", "wait 4");
		Assert.Equal ("panels: PlayPanel", g.Panels ());
		Assert.Equal (1, GameData.levelSelected_DefaultMode);
		Assert.NotEmpty (GameObject.FindGameObjectsWithTag ("Gangsters"));
		Win (g, 9);
		g.Do ("click NextLevelBtn", "wait 0.1");
		Assert.Equal (2, GameData.levelSelected_DefaultMode);
		Assert.Equal (7, GameData.gCountOneLevel_DefaultMode);
		Assert.Equal (GameState.GAMEPLAY, GameData.gameState);
		Win (g, 9);
		Assert.Equal (3, PreviewLabs.PlayerPrefs.GetInt ("level_DefaultMode3"));
		g.Do ("click ShareBtn", "click ShopBtn");
		Assert.True (g.Called ("ShareOther"));
		Assert.Contains (g.Panels (), new[] { "panels: StorePanel WeaponPanel", "panels: StorePanel SettingPanel" });
	}
}
