/*
 * Each test starts a fresh Game with 4000 coins and sends commands through Do. It then checks
 * GameData statics, saved PlayerPrefs values, and the text or presence of named scene objects.
 * Purchases must change coins, clips or unlocks only when they go through.
 */
using UnityEngine;
using Xunit;

public class StoreTests
{
	/// <summary>
	/// GameObject.Find returns only active objects, so this reports whether the named object is
	/// currently shown.
	/// </summary>
	static bool Active (string name) { return GameObject.Find (name) != null; }

	[Fact]
	public void UpgradeBuysDefencePoints ()
	{
		Game g = new Game ();
		g.Do ("click SettingBtn", "type DefenseInput 100", "click Upgrade");
		// Buying 100 points costs 100 coins, so 4000 − 100 = 3900 both in memory and in saved
		// prefs.
		Assert.Equal (3900, GameData.coinCount);
		Assert.Equal (3900, PreviewLabs.PlayerPrefs.GetInt ("coinCount"));
		Assert.Equal ("Defense:100", Game.Text ("Defense"));
		Assert.Equal ("$100", Game.Text ("NeedCoins"));
		Assert.Equal ("3900", Game.Text ("Coins"));
		Assert.Equal (1 / 1.01f, GameData.defensePowerxs, 4);
	}

	/// <summary>
	/// Non-numeric input, zero, and more than the 4000 coins held must each show a message and
	/// leave coins and defence untouched.
	/// </summary>
	[Theory]
	[InlineData ("abc", "Please Input Number!")]
	[InlineData ("0", "Please input greater than 0")]
	[InlineData ("4001", "There is not enough coins.")]
	public void UpgradeRefusesWhatItCannotBuy (string count, string message)
	{
		Game g = new Game ();
		g.Do ("click SettingBtn", "type DefenseInput " + count, "click Upgrade");
		Assert.Equal (message, Game.Text ("MessageLabel"));
		Assert.Equal (4000, GameData.coinCount);
		Assert.Equal ("Defense:0", Game.Text ("Defense"));
	}

	[Fact]
	public void SensitivitySliderSetsTheSensitivityThatPlaySaves ()
	{
		Game g = new Game ();
		g.Do ("click SettingBtn", "slide SensitivitySlider 0.505");
		// 0.505 is expected to come out as 0.53, not as given, and the label shows the same
		// figure.
		Assert.Equal (0.53f, GameData.sensitivityValue, 4);
		Assert.Equal ("Adjust Sensitivity:0.53", Game.Text ("SensitivityLabel"));
		// The value reaches saved prefs only after leaving settings and pressing Play.
		g.Do ("click LlBtn", "click PlayBtn");
		Assert.Equal (0.53f, PreviewLabs.PlayerPrefs.GetFloat ("sensitivityValue"), 4);
	}

	[Fact]
	public void WeaponPagesWrapAndShowLocksAndClips ()
	{
		Game g = new Game ();
		g.Do ("click ShopBtn", "click WeaponsBtn");
		Assert.True (Active ("WeaponW1") && Active ("Lock1") && !Active ("Lock2") && !Active ("WeaponW4"));
		Assert.Equal ("20/X", Game.Text ("ClipCount2"));
		// Page 2 swaps in WeaponW4 and shows no selection frame until a weapon on it is picked.
		g.Do ("click W_Next");
		Assert.True (Active ("WeaponW4") && Active ("Lock1") && Active ("Lock2") && !Active ("Lock3") && !Active ("WeaponW1"));
		Assert.Null (GameObject.Find ("SelectedFrame"));
		g.Do ("click WeaponW6", "click W_Next", "click W_Pre");
		Assert.Equal (GameObject.Find ("WeaponW6").transform.position, GameObject.Find ("SelectedFrame").transform.position);
		g.Do ("click W_Next");
		Assert.True (Active ("WeaponW7") && !Active ("ClipCount2") && !Active ("Lock2"));
		// There are three pages: Next from page 3 wraps to 1, and Pre from 1 wraps back to 3.
		g.Do ("click W_Next");
		Assert.Equal ("1", Game.Text ("Page"));
		g.Do ("click W_Pre");
		Assert.Equal ("3", Game.Text ("Page"));
	}

	[Fact]
	public void SelectingAWeaponShowsItAndKeepsUnlockedOnes ()
	{
		Game g = new Game ();
		WeaponSniperNew w = Game.Get<WeaponSniperNew> ("WeaponSniperNew");
		g.Do ("click ShopBtn", "click WeaponsBtn", "click W_Next", "click WeaponW6");
		Assert.Equal (5, GameData.curSelectedGun);
		Assert.Equal (5, PreviewLabs.PlayerPrefs.GetInt ("curSelectedJiQiang"));
		Assert.True (w.dmgs [0].active && !w.dmgs [1].active && w.frates [4].active);
		Assert.Equal ("JiQiang_01", w.weaponSS.sprite.name);
		Assert.Equal ("700", Game.Text ("BulletPrice"));
		// WeaponW3 shows its 12000 unlock price and no BulletPrice, and the selected gun stays 5.
		g.Do ("click W_Pre", "click WeaponW3");
		Assert.Equal (5, GameData.curSelectedGun);
		Assert.Equal ("12000", Game.Text ("UnlockPrice"));
		Assert.Equal ("JuJi_03", w.weaponSS.sprite.name);
		Assert.Null (GameObject.Find ("BulletPrice"));
		g.Do ("click WeaponW2");
		Assert.Equal (1, PreviewLabs.PlayerPrefs.GetInt ("curSelectedAWP"));
		Assert.Equal (1, GameData.curSelectedGun);
	}

	[Fact]
	public void BuyingClipsAndUnlockingSpendCoinsOnlyWhenThereAreEnough ()
	{
		Game g = new Game ();
		g.Do ("click ShopBtn", "click WeaponsBtn", "click W_Next", "click WeaponW6", "click BuyBullet");
		Assert.Equal (30, GameData.gunsBulletsClip [5]);
		Assert.Equal ("30/X", Game.Text ("ClipCount3"));
		// One clip for gun 5 costs the 700 shown: 4000 − 700 = 3300.
		Assert.Equal (3300, GameData.coinCount);
		g.Do ("click W_Pre", "click WeaponW3", "click UnlockBtn");
		Assert.False (GameData.gunBActivate [2]);
		Assert.Equal ("There is not enough coins.", Game.Text ("MessageLabel"));
		// 12500 − 12000 leaves 500, so the second unlock press succeeds.
		GameData.saveCoinCount (12500);
		g.Do ("click UnlockBtn");
		Assert.True (PreviewLabs.PlayerPrefs.GetBool ("Juji3A"));
		Assert.Equal (500, GameData.coinCount);
		Assert.True (GameObject.Find ("BulletPrice") != null);
		g.Do ("click BuyBullet");
		Assert.Equal (20, GameData.gunsBulletsClip [2]);
		Assert.Equal (500, GameData.coinCount);
	}
}
