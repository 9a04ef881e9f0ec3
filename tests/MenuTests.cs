/*
 * Clicks through the main menu and the store tabs. It checks which panels are open, the game state
 * each screen sets, and which calls reach the Android side, read through g.Called and the g.log
 * entries. One test switches the current culture to check which payment list the shop opens, and
 * puts the culture back afterwards.
 */
using System.Globalization;
using UnityEngine;
using Xunit;

public class MenuTests
{
	[Fact]
	public void MenuButtonsOpenTheStoreScreens ()
	{
		Game g = new Game ();
		g.Do ("click PlayBtn");
		// Panels reports the open panels as one string, in the order checked here.
		Assert.Equal ("panels: StorePanel LevelPanel", g.Panels ());
		g.Do ("click BackBtn", "click ShopBtn");
		Assert.Equal (GameState.GAMESHOP, GameData.gameState);
		Assert.Equal ("panels: StorePanel ShopPanel", g.Panels ());
		g.Do ("click BackBtn", "click SettingBtn");
		Assert.Equal (GameState.GAMESETTING, GameData.gameState);
		// The settings screen shows the saved defense value, 0 in a fresh game.
		Assert.Equal ("Defense:0", Game.Text ("Defense"));
	}

	[Fact]
	public void StoreTabsSwitchScreensAndBackCallsOneAd ()
	{
		Game g = new Game ();
		g.Do ("click ShopBtn", "click LlBtn");
		Assert.Equal ("panels: StorePanel LevelPanel", g.Panels ());
		g.Do ("click CoinsBtn");
		Assert.Equal ("panels: StorePanel ShopPanel", g.Panels ());
		g.Do ("click SettingsBtn");
		Assert.Equal ("panels: StorePanel SettingPanel", g.Panels ());
		g.Do ("click LlBtn", "click SettingsBtn");
		// The sensitivity label is parsed after its colon and compared to 4 decimal places, as is
		// GameData.sensitivityValue.
		Assert.Equal (0.18f, float.Parse (Game.Text ("SensitivityLabel").Split (':') [1]), 4);
		Assert.Equal (0.18f, GameData.sensitivityValue, 4);
		g.Do ("click WeaponsBtn");
		Assert.Equal (GameState.GAMESWITCHWEAPONS, GameData.gameState);
		Assert.Equal ("panels: StorePanel WeaponPanel", g.Panels ());
		g.Do ("click BackBtn");
		// Back from the weapons tab returns to the menu and logs exactly one of the two
		// interstitial ad calls.
		Assert.Equal ("panels: MenuPanel", g.Panels ());
		Assert.Single (g.log, l => l == "Android: showAdMobInterstitial" || l == "Android: showChartboostAds");
	}

	[Fact]
	public void ShareRateAndExitCallTheAndroidSide ()
	{
		Game g = new Game ();
		g.Do ("click ShareBtn", "click RateBtn", "click ExitBtn");
		// Each button leaves its call in the log, and leaving the menu this way also logs exactly
		// one interstitial.
		Assert.True (g.Called ("ShareOther") && g.Called ("rateGame") && g.Called ("OpenExitAds"));
		Assert.Single (g.log, l => l == "Android: showAdMobInterstitial" || l == "Android: showChartboostAds");
	}

	[Fact]
	public void ShopOpensTheOfferWallAndThePaymentList ()
	{
		Game g = new Game ();
		g.Do ("click ShopBtn", "click FreeCoinsBtn", "click PayCoinsBtn");
		Assert.True (g.Called ("showTapjoy") && g.Called ("OpenIabList"));
		// Opening the shop's coin screens spends nothing, so the 4000 starting coins stay.
		Assert.Equal (4000, GameData.coinCount);
	}

	[Fact]
	public void ChinesePaymentListChangesAfterFiveMinutes ()
	{
		CultureInfo culture = CultureInfo.CurrentCulture;
		// The finally block puts the old culture back, so later tests keep it even when an
		// assertion fails.
		CultureInfo.CurrentCulture = new CultureInfo ("zh-CN");
		try {
			Game g = new Game ();
			g.Do ("click ShopBtn", "click PayCoinsBtn");
			Assert.True (g.Called ("OpenIabList") && !g.Called ("OpenWanpuList"));
			// Before 300 have passed, the Chinese culture still gets the default list; after
			// waiting 300 the next click opens the other list.
			g.Do ("wait 300", "click PayCoinsBtn");
			Assert.True (g.Called ("OpenWanpuList"));
		} finally {
			CultureInfo.CurrentCulture = culture;
		}
	}

	[Fact]
	public void EscapeGoesBackByState ()
	{
		Game g = new Game ();
		// Escape acts by state: it opens the exit ads from the menu and returns to the menu from
		// the store. In play it goes to GAMEMENU, and after a showGameOver broadcast it goes to
		// settings or weapons.
		g.Do ("key escape");
		Assert.True (g.Called ("OpenExitAds"));
		g.Do ("click ShopBtn", "key escape");
		Assert.Equal ("panels: MenuPanel", g.Panels ());
		g.Do ("click PlayBtn", "click PlayBtn");
		Assert.Equal (GameState.GAMEPLAY, GameData.gameState);
		g.Do ("key escape");
		Assert.Equal (GameState.GAMEMENU, GameData.gameState);
		Messenger<bool>.Broadcast ("showGameOver", false);
		g.Do ("key escape");
		Assert.True (GameData.gameState == GameState.GAMESETTING || GameData.gameState == GameState.GAMESWITCHWEAPONS);
	}

	[Fact]
	public void MessageShowsForSixSeconds ()
	{
		Game g = new Game ();
		Messenger<string>.Broadcast ("showMsg", "Hello");
		// The message is still shown at 5.9 and gone by 6.1.
		g.Do ("wait 5.9");
		Assert.Equal ("Hello", Game.Text ("MessageLabel"));
		g.Do ("wait 0.2");
		Assert.Null (GameObject.Find ("MessageLabel"));
	}
}
