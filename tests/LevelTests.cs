/*
 * Writes saved progress into the PlayerPrefs store, opens the level screen and checks which level
 * boxes and stars it shows. It also checks how clicks select and page levels, and how the map
 * buttons and the store's Play button choose and build a map. Box and Stars take a level number
 * counted from 1 and read sprite names from the children of the matching entry on the LevelSniper
 * object.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class LevelTests
{
	static LevelSniper Levels { get { return Game.Get<LevelSniper> ("LevelSniper"); } }
	/// <summary>
	/// The first sliced sprite under a level's entry names its look. Below the reached level it is
	/// Level_Box3, at the reached or chosen level Level_Box2, and above it Level_Box1.
	/// </summary>
	static string Box (int level) { return Levels.levels [level - 1].GetComponentsInChildren<UISlicedSprite> () [0].sprite.name; }
	static string[] Stars (int level) { return Levels.stars [level - 1].GetComponentsInChildren<UISprite> ().Select (s => s.sprite.name).ToArray (); }

	// A game whose map 3 has reached the given level, with two stars on its first level.
	static Game Reached (int level)
	{
		Game g = new Game ();
		PreviewLabs.PlayerPrefs.SetInt ("level_DefaultMode3", level);
		PreviewLabs.PlayerPrefs.SetInt ("Stars3MAP1", 2);
		// Flush writes the values before Load reads them back into the game.
		PreviewLabs.PlayerPrefs.Flush ();
		g.Load ();
		g.Do ("click PlayBtn");
		return g;
	}

	[Fact]
	public void LevelScreenShowsReachedLevelsWithTheirStars ()
	{
		Reached (5);
		// With level 5 reached: levels 1 and 4 show Level_Box3, level 5 shows Level_Box2 and level
		// 6 shows Level_Box1.
		Assert.Equal (new[] { "Level_Box3", "Level_Box3", "Level_Box2", "Level_Box1" }, new[] { Box (1), Box (4), Box (5), Box (6) });
		// Two saved stars light the first two of three, and a passed level with no saved stars
		// shows none. Star rows 4 and 5, which belong to levels 5 and 6, are hidden.
		Assert.Equal (new[] { "Level_Star", "Level_Star", "Level_UnStar" }, Stars (1));
		Assert.Equal (new[] { "Level_UnStar", "Level_UnStar", "Level_UnStar" }, Stars (4));
		Assert.False (Levels.stars [4].active || Levels.stars [5].active);
	}

	[Fact]
	public void LastLevelOfAPageOpensOnThatPage ()
	{
		// Level 18 is the last on the first page, and the screen still opens on the page starting
		// at 1.
		Reached (18);
		Assert.Equal ("1", Levels.levelsNum [0].text);
		Assert.Equal ("Level_Box2", Box (18));
		Assert.Equal ("Level_Box3", Box (17));
	}

	[Fact]
	public void SelectingAndPagingLevels ()
	{
		Game g = Reached (20);
		// Reaching 20 opens the page that starts at 19. The third slot there is level 21, past the
		// reached level, so clicking it keeps 19.
		Assert.Equal ("19", Levels.levelsNum [0].text);
		g.Do ("click Level1");
		Assert.Equal (19, GameData.levelSelected_DefaultMode);
		g.Do ("click Level3");
		Assert.Equal (19, GameData.levelSelected_DefaultMode);
		// NextBtn stays put past the reached page, and two PreBtn clicks stop at the first page.
		g.Do ("click NextBtn");
		Assert.Equal ("19", Levels.levelsNum [0].text);
		g.Do ("click PreBtn", "click PreBtn");
		Assert.Equal ("1", Levels.levelsNum [0].text);
		Assert.Equal ("Level_Box3", Box (18));
		// Choosing level 7 moves the Level_Box2 look to it, while 18 shows Level_Box3.
		g.Do ("click Level7");
		Assert.Equal (7, GameData.levelSelected_DefaultMode);
		Assert.Equal ("Level_Box2", Box (7));
		g.Do ("click NextBtn");
		Assert.Equal ("19", Levels.levelsNum [0].text);
	}

	[Fact]
	public void MapButtonsChooseTheMapAndMoveTheMarker ()
	{
		Game g = new Game ();
		// Each map keeps its own reached level: the 3 saved for map 2 is selected once Map2Btn is
		// clicked.
		PreviewLabs.PlayerPrefs.SetInt ("level_DefaultMode2", 3);
		PreviewLabs.PlayerPrefs.Flush ();
		g.Load ();
		g.Do ("click PlayBtn", "click Map2Btn");
		StoreSniperNew store = Game.Get<StoreSniperNew> ("StoreSniperNew");
		Assert.Equal (2, GameData.curMap);
		Assert.Equal (3, GameData.levelSelected_DefaultMode);
		Assert.Equal ("Level_Box2", Box (3));
		// The mapSelected marker moves to the clicked map's entry: Map2Btn pairs with mapss[1] and
		// Map3Btn with mapss[2]. The curMap values these buttons store are 2 for Map2Btn, 1 for
		// Map3Btn and 3 for Map1Btn.
		Assert.Equal (store.mapss [1].transform.position, store.mapSelected.transform.position);
		g.Do ("click Map3Btn");
		Assert.Equal (1, GameData.curMap);
		Assert.Equal ("Level_Box2", Box (1));
		Assert.Equal (store.mapss [2].transform.position, store.mapSelected.transform.position);
		g.Do ("click Map1Btn");
		Assert.Equal (3, GameData.curMap);
	}

	[Fact]
	public void StorePlayBuildsTheChosenMap ()
	{
		Game g = new Game ();
		// Map3Btn gives curMap 1, so the scene gets one Map1 clone, light 0.3, Skybox1 and the
		// look-down flag. Going back and picking Map1Btn replaces it with a single Map3 clone,
		// light 0.5, Skybox23 and no look-down.
		g.Do ("click PlayBtn", "click Map3Btn", "click PlayBtn");
		Assert.Equal ("Map1(Clone)", GameObject.FindGameObjectsWithTag ("MAP").Single ().name);
		Assert.Equal (0.3f, Game.Get<Light> ("Directional light").intensity);
		Assert.Equal ("Skybox1", RenderSettings.skybox.name);
		Assert.True (GameData.bLookDownMap);
		Assert.Equal (GameState.GAMEPLAY, GameData.gameState);
		Assert.Equal ("panels: PlayPanel", g.Panels ());
		g.Do ("click BackBtn", "click PlayBtn", "click Map1Btn", "click PlayBtn");
		Assert.Equal ("Map3(Clone)", GameObject.FindGameObjectsWithTag ("MAP").Single ().name);
		Assert.Equal (0.5f, Game.Get<Light> ("Directional light").intensity);
		Assert.Equal ("Skybox23", RenderSettings.skybox.name);
		Assert.False (GameData.bLookDownMap);
	}
}
