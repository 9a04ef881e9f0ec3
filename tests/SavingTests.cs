/*
 * Checks that values written with GameData's save methods survive a restart with g.Start, and that
 * the four-hour coin top-up applies only to a low balance. It also checks the Android callbacks
 * sent by SendMessage, and that GameData's GUITexture helpers light a pressed texture and report
 * its release. The PlayerPrefs store is a text file under g.prefs, one key and value per line
 * separated by a tab.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;

public class SavingTests
{
	[Fact]
	public void ALaterRunReadsBackWhatWasSaved ()
	{
		Game g = new Game ();
		string file = Path.Combine (g.prefs, "PlayerPrefs.txt");
		Assert.Contains ("coinCount\t4000", File.ReadAllLines (file));
		GameData.saveCoinCount (1234);
		GameData.saveGunBulletsClip (5, 33);
		// Bullets are saved for the selected gun, so curSelectedGun is set first; curMap 2
		// likewise picks the map the level is saved under.
		GameData.curSelectedGun = 5;
		GameData.gunBullets [5] = 7;
		GameData.saveGunBullets ();
		GameData.saveGunBActivate (3, true);
		GameData.saveDefensePower (50);
		GameData.saveCurSelectedAwp (3);
		GameData.saveCurSelectedJiQiang (6);
		GameData.saveSensitivityValue (0.4f);
		GameData.saveMedical (9);
		GameData.saveGameMode (GameMode.DefaultMode);
		GameData.saveBRemoveAds (true);
		GameData.saveRateCount (3);
		GameData.curMap = 2;
		GameData.saveLevelDefaultMode (12);
		GameData.saveStars (4, 2);
		g.Start ();
		// After the restart, curSelectedGun reads 3, the value given to saveCurSelectedAwp, not
		// the 5 set before saving.
		Assert.Equal (new[] { 1234, 33, 7, 50, 3, 3, 6, 9, 3, 12 }, new[] { GameData.coinCount, GameData.gunsBulletsClip [5], GameData.gunBullets [5], GameData.defensePower,
			GameData.curSelectedAwp, GameData.curSelectedGun, GameData.curSelectedJiQiang, GameData.medicalCount, GameData.rateCount, GameData.level_DefaultMode_MAP2 });
		Assert.True (GameData.gunBActivate [3] && GameData.bRemoveAds);
		Assert.Equal (0.4f, GameData.sensitivityValue);
		Assert.Equal (GameMode.DefaultMode, GameData.curMode);
		// The stars were saved with curMap 2, and curMap is set to 2 again to read them.
		GameData.curMap = 2;
		Assert.Equal (2, GameData.getStars (4));
	}

	[Theory]
	[InlineData (300, 1300)]
	[InlineData (401, 401)]
	public void AfterFourHoursFewCoinsAreTopped (int coins, int after)
	{
		Game g = new Game ();
		// The last top-up is stamped 241 minutes back, past four hours. 300 coins get 1000 more
		// and a message, while 401 stay unchanged; either way the stamp is renewed to within a
		// minute.
		PreviewLabs.PlayerPrefs.SetLong ("rewardCoins", GameData.currentTimeMillis () - 241 * 60 * 1000);
		PreviewLabs.PlayerPrefs.SetInt ("coinCount", coins);
		PreviewLabs.PlayerPrefs.Flush ();
		g.Start ();
		Assert.Equal (after, GameData.coinCount);
		Assert.Equal (coins < after, g.Do ("show").Contains ("MessageLabel: Reward 1000 coins"));
		Assert.InRange (GameData.currentTimeMillis () - PreviewLabs.PlayerPrefs.GetLong ("rewardCoins"), 0, 60000);
	}

	[Fact]
	public void AndroidCallbacksAddCoinsRemoveAdsAndQuit ()
	{
		Game g = new Game ();
		GameObject sniper = GameObject.Find ("GameSniper");
		g.Do ("click PlayBtn");
		// Ad points arrive as a string: 50 is added to 4000, shown on the Coins label and
		// announced. Paid points also turn ads off, after which showAllAds logs nothing.
		sniper.SendMessage ("AddPointsByAds", "50");
		g.Do ("wait 0.1");
		Assert.Equal (4050, GameData.coinCount);
		Assert.Equal ("4050", Game.Text ("Coins"));
		Assert.Equal ("Get 50 coins", Game.Text ("MessageLabel"));
		sniper.SendMessage ("AddPointsByPay", "100");
		Assert.True (PreviewLabs.PlayerPrefs.GetBool ("bRemoveAds"));
		g.log.Clear ();
		U3dCallAndroid.showAllAds ();
		Assert.Empty (g.log);
		// ExitGame sets the engine's quit flag.
		sniper.SendMessage ("ExitGame", "");
		Assert.True (Engine.quit);
	}

	[Fact]
	public void PressedGuiTextureLightsUpAndReportsItsReleaseOnce ()
	{
		Game g = new Game ();
		GUITexture bg = new GameObject ("Bg").AddComponent<GUITexture> (), button = new GameObject ("Button").AddComponent<GUITexture> ();
		// Both textures cover 10 to 110 in x and y, so the mouse at 50,50 is inside them.
		bg.pixelInset = button.pixelInset = new Rect (10, 10, 100, 100);
		Input.SetMouse (true, new Vector3 (50, 50, 0));
		g.Do ("wait 0.02");
		// While the button is held down, hitGuiTexture returns false and the texture stays at 255.
		// The release returns true once and greys it, and the next call is false again.
		Assert.False (GameData.hitGuiTexture (button));
		Assert.Equal (255, button.color.r);
		Input.SetMouse (false, new Vector3 (50, 50, 0));
		g.Do ("wait 0.02");
		Assert.True (GameData.hitGuiTexture (button));
		Assert.Equal (Color.grey, button.color);
		Assert.False (GameData.hitGuiTexture (button));
		Input.SetMouse (true, new Vector3 (50, 50, 0));
		g.Do ("wait 0.02");
		Assert.False (GameData.hitGuiTextureBg (bg, button));
		Assert.Equal (255, bg.color.g);
		Assert.Equal (255, button.color.g);
		// Releasing at 150, outside both textures, returns false and greys the background.
		Input.SetMouse (false, new Vector3 (150, 50, 0));
		g.Do ("wait 0.02");
		Assert.False (GameData.hitGuiTextureBg (bg, button));
		Assert.Equal (Color.grey, bg.color);
	}
}
