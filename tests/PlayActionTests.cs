/*
 * Starts a level with PlayTests.Play and uses the play screen's buttons. It covers reloading, dry
 * fire, the scope and zoom, crouching, weapon switching, grenades, buying clips and medkits, the
 * medkit pickup, leaving with Back, damage and a failed level. Ammo is read from
 * GameData.gunBullets (rounds in the gun) and gunsBulletsClip (spare clips), both indexed by gun
 * number. The GunClip label shows these two values as rounds/clips.
 */
using System.Linq;
using UnityEngine;
using Xunit;
using static PlayTests;

public class PlayActionTests
{
	[Fact]
	public void ReloadRefillsTheMagazineFromASpareClip ()
	{
		Game g = Play ();
		// Reloading a full magazine uses no clip. After one shot, a reload refills it to 15 from a
		// spare clip, 19 → 18, and saves that under Juji2.
		g.Do ("click ReloadBtn", "wait 0.6");
		Assert.Equal ("15/19", Game.Text ("GunClip"));
		Fire (g);
		g.Do ("wait 0.6", "click ReloadBtn", "wait 0.6");
		Assert.Equal ("15/18", Game.Text ("GunClip"));
		Assert.Equal (18, PreviewLabs.PlayerPrefs.GetInt ("Juji2"));
		// Scoping in mid-reload does not let the gun fire before the reload ends.
		Fire (g);
		g.Do ("wait 0.6", "click ReloadBtn", "click SlightBtn");
		Fire (g);
		Assert.Equal (14, GameData.gunBullets [1]);
		// Leaving the scope and waiting lets the interrupted reload finish, taking one more clip.
		g.Do ("click SlightBtn", "wait 0.6");
		Assert.Equal ("15/17", Game.Text ("GunClip"));
		GameData.gunBullets [1] = 0;
		GameData.gunsBulletsClip [1] = 0;
		// With no rounds and no clips, firing only plays the dry-fire sound.
		Fire (g);
		Assert.True (Game.Playing ("dryFire"));
	}

	[Fact]
	public void EmptyPistolDryFiresWithItsEmptyClip ()
	{
		// Gun 8 with an empty magazine plays shoot_empty on its Sniper model.
		Game g = Play (8);
		GameData.gunBullets [8] = 0;
		Fire (g);
		Assert.True (Game.Playing ("dryFire"));
		Assert.True (GameObject.Find ("Sniper").animation.IsPlaying ("shoot_empty"));
	}

	[Fact]
	public void ScopeZoomsAndAShotDropsItUntilTheClipEnds ()
	{
		Game g = Play ();
		// Scoping replaces the Sniper arm with the Sight object, hides the arm texture and sets
		// the camera to GameData.fov. The slider at 1 zooms to 42.
		g.Do ("click SlightBtn", "wait 0.1");
		Assert.NotNull (GameObject.Find ("Sight"));
		Assert.Null (GameObject.Find ("Sniper"));
		Assert.False (GameObject.Find ("Arm(Clone)").GetComponent<GUITexture> ().enabled);
		Assert.Equal (GameData.fov, Camera.mainCamera.fov);
		g.Do ("slide ZoomSlider 1");
		Assert.Equal (42, Camera.mainCamera.fov);
		// A shot drops the scope and resets the view to 60. A second shot within 0.5 fires nothing
		// (14 left); afterwards the scope is back and firing works again.
		Fire (g);
		Assert.Null (GameObject.Find ("Sight"));
		Assert.Equal (60, Camera.mainCamera.fov);
		Fire (g);
		Assert.Equal (14, GameData.gunBullets [1]);
		g.Do ("wait 0.5");
		Assert.NotNull (GameObject.Find ("Sight"));
		Fire (g);
		Assert.Equal (13, GameData.gunBullets [1]);
	}

	[Fact]
	public void CrouchLowersTheViewAndHideStands ()
	{
		Game g = Play ();
		float y = GameSniper.playerController.position.y;
		g.Do ("click ShootBtn");
		// ShootBtn crouches 0.7 lower and shows HideBtn, which stands the player back up.
		Assert.Equal (y - 0.7f, GameSniper.playerController.position.y, 4);
		Assert.NotNull (GameObject.Find ("HideBtn"));
		g.Do ("click HideBtn");
		Assert.Equal (y, GameSniper.playerController.position.y, 4);
	}

	[Fact]
	public void SwitchCyclesTheWeaponsAtMostOnceASecond ()
	{
		Game g = Play ();
		g.Do ("wait 1");
		int[] seen = new int[5];
		for (int i = 0; i < 5; i++) {
			seen [i] = GameData.curSelectedGun;
			// Two quick clicks count as one switch, because only one switch a second goes through.
			// The guns cycle 1, 5, 8, 7 and back to 1, and one Player object remains.
			g.Do ("click SwitchBtn", "click SwitchBtn", "wait 1");
		}
		Assert.Equal (new[] { 1, 5, 8, 7, 1 }, seen);
		Assert.Single (GameObject.FindGameObjectsWithTag ("Player"));
	}

	[Fact]
	public void GrenadeIsThrownForwardAndBoughtWhenHeld ()
	{
		Game g = Play ();
		g.Do ("click GenageBtn", "wait 1");
		Assert.Equal (7, GameData.curSelectedGun);
		// A second press while gun 7 is held buys grenades: gunsBulletsClip[7] becomes 5 and 400
		// of the 4000 coins are spent.
		g.Do ("click GenageBtn");
		Assert.Equal (5, GameData.gunsBulletsClip [7]);
		Assert.Equal (3600, GameData.coinCount);
		Vector3 from = Me ().transform.position;
		Fire (g);
		// The grenade object appears between 1.3 and 1.5 after the throw, and 0.3 later it lies
		// more than 3 units past the player's start in z.
		g.Do ("wait 1.3");
		Assert.Null (GameObject.Find ("Grenade(Clone)"));
		g.Do ("wait 0.2");
		GameObject bomb = GameObject.Find ("Grenade(Clone)");
		g.Do ("wait 0.3");
		Assert.True (bomb.transform.position.z - from.z > 3);
	}

	[Fact]
	public void ClipsAndMedkitsAreBoughtWithTheCoinsThereAre ()
	{
		Game g = Play ();
		// ClipBtn buys 5 clips at 100 each, so 15/19 becomes 15/24 and 4000 becomes 3500. With 250
		// coins it buys the 2 it can afford for 200, and with 50 left it shows the not-enough
		// message.
		g.Do ("click ClipBtn");
		Assert.Equal ("15/24", Game.Text ("GunClip"));
		Assert.Equal (3500, GameData.coinCount);
		GameData.saveCoinCount (250);
		g.Do ("click ClipBtn");
		Assert.Equal (26, GameData.gunsBulletsClip [1]);
		Assert.Equal (50, GameData.coinCount);
		g.Do ("click ClipBtn");
		Assert.Equal ("There is not enough coins.", Game.Text ("MessageLabel"));
		Player.lifeValue = 50;
		// A medkit heals 40, from 50 to 90, and uses one of 5, and a second caps life at 100. With
		// none left, the button buys 5 for 450.
		g.Do ("click MedicalBtn");
		Assert.Equal ("90/100", Game.Text ("Life"));
		Assert.Equal ("4", Game.Text ("MedicalCount"));
		g.Do ("click MedicalBtn");
		Assert.Equal (100, Player.lifeValue);
		GameData.saveMedical (0);
		GameData.saveCoinCount (1000);
		g.Do ("click MedicalBtn");
		Assert.Equal (5, GameData.medicalCount);
		Assert.Equal (550, GameData.coinCount);
	}

	[Fact]
	public void OneMedkitAppearsWhenLifeIsLow ()
	{
		Game g = Play ();
		// No medkit appears in 30 at full life. At 70 life exactly one appears within 60, at the
		// MedicalPos3 point.
		g.Do ("wait 30");
		Assert.Null (GameObject.FindGameObjectWithTag ("Medical"));
		Player.lifeValue = 70;
		g.Do ("wait 60");
		GameObject kit = GameObject.FindGameObjectsWithTag ("Medical").Single ();
		Assert.Equal (GameObject.FindGameObjectWithTag ("MedicalPos3").transform.position, kit.transform.position);
	}

	[Fact]
	public void BackSavesTheBulletsRemovesTheGangstersAndShowsAnAd ()
	{
		Game g = Play ();
		Fire (g);
		g.Do ("wait 4", "click BackBtn");
		// Back saves the 14 rounds left under Juji2G, removes the gangsters, returns to the menu
		// and logs an Android call.
		Assert.Equal (14, PreviewLabs.PlayerPrefs.GetInt ("Juji2G"));
		Assert.Empty (GameObject.FindGameObjectsWithTag ("Gangsters"));
		Assert.Equal ("panels: MenuPanel", g.Panels ());
		Assert.Contains (g.log, l => l.StartsWith ("Android: "));
	}

	[Fact]
	public void GangsterHitsTakeLifeUntilThePlayerDies ()
	{
		Game g = Play ();
		// With defense 10000, 25 damage costs 13 life, and 200 more ends the game.
		GameData.saveDefensePower (10000);
		Me ().SendMessage ("ApplyDamage", 25f);
		Assert.Equal (87, Player.lifeValue);
		Me ().SendMessage ("ApplyDamage", 200f);
		Assert.True (Player.bGameOver);
		Assert.Equal ("MISSION FAIL", Game.Text ("Result"));
	}

	[Fact]
	public void FailLevelPutsTheWeaponAway ()
	{
		Game g = Play ();
		// FailLevel removes the Player component and the Sniper arm, but one Player-tagged object
		// stays and no error is logged.
		Messenger.Broadcast ("FailLevel");
		g.Do ("wait 0.1");
		Assert.Single (GameObject.FindGameObjectsWithTag ("Player"));
		Assert.Null (Me ().GetComponent<Player> ());
		Assert.Null (GameObject.Find ("Sniper"));
		Assert.Empty (g.Errors ());
	}
}
