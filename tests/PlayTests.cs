/*
 * Holds the helpers that the other test classes import with using static, plus tests of starting
 * play, moving, turning, hits and fire rates. Play opens the store with PlayBtn and sets the gun.
 * The second PlayBtn starts the level, and a 0.6 wait lets the gun be drawn. Aim turns
 * GameSniper.playerController toward a point, and Fire holds the fire button for 0.05, so the shot
 * has landed by the next assertion.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class PlayTests
{
	// Play from the store's PlayBtn with the given gun, once the gun is drawn.
	public static Game Play (int gun = 1)
	{
		Game g = new Game (true);
		g.Do ("click PlayBtn");
		// The gun is set between the two clicks, before the second click starts play with it.
		GameData.curSelectedGun = gun;
		g.Do ("click PlayBtn", "wait 0.6");
		return g;
	}

	public static void Aim (Vector3 at)
	{
		Transform c = GameSniper.playerController;
		// LookRotation with world up points the view straight at the point, height included.
		c.rotation = Quaternion.LookRotation (at - c.position, Vector3.up);
	}

	public static void Fire (Game g) { g.Do ("press FireBtn", "wait 0.05", "release FireBtn"); }
	public static GameObject Me () { return GameObject.Find ("_Player"); }
	/// <summary>
	/// Returns the first living gangster whose bTop flag is false.
	/// </summary>
	public static GangsterNew Gangster () { return GameObject.FindGameObjectsWithTag ("Gangsters").Select (x => x.GetComponent<GangsterNew> ()).First (x => !x.bTop); }
	// The first hit on a gangster of the first wave, with a machine gun, at its body.
	public static GangsterNew WoundAGangster (Game g)
	{
		// Waits 4 for the first wave, then shoots 0.75 above the target's feet.
		g.Do ("wait 4");
		GangsterNew target = Gangster ();
		Aim (target.transform.position + Vector3.up * 0.75f);
		Fire (g);
		return target;
	}

	/// <summary>
	/// The Sniper arm's local position sways while the player walks and settles once they stop.
	/// </summary>
	static Vector3 Arm () { return GameObject.Find ("Sniper").transform.localPosition; }

	[Fact]
	public void StartPlacesThePlayerWithADrawnLoadedGun ()
	{
		Game g = Play ();
		Vector3 at = Me ().transform.position;
		// The player stands within 0.01 of a PlayerPos3 point with one Player object and its
		// Player component. The gun shows 15 rounds and 19 clips, with no arm animation playing.
		Assert.Contains (GameObject.FindGameObjectsWithTag ("PlayerPos3"), p => Vector3.Distance (p.transform.position, at) < 0.01f);
		Assert.Single (GameObject.FindGameObjectsWithTag ("Player"));
		Assert.NotNull (Me ().GetComponent<Player> ());
		Assert.False (GameObject.Find ("Sniper").animation.isPlaying);
		Assert.Equal ("15/19", Game.Text ("GunClip"));
		Assert.Equal (new[] { "5", "4000", "100/100", "25" }, new[] { Game.Text ("MedicalCount"), Game.Text ("CoinsCount"), Game.Text ("Life"), Game.Text ("Grenades") });
		Assert.Empty (g.Errors ());
	}

	[Fact]
	public void KeysMoveThePlayerInTheViewsDirectionOnTheGround ()
	{
		Game g = Play ();
		Transform p = Me ().transform;
		Vector3 from = p.position, arm = Arm ();
		// Holding w for 1 moves the player 3 to 5 along z with x unchanged. The arm sways
		// meanwhile and is back within 0.0001 a tenth after release.
		Input.SetKey ("w", true);
		g.Do ("wait 0.3");
		Assert.True (Vector3.Distance (arm, Arm ()) > 0.001f);
		g.Do ("wait 0.7");
		Input.SetKey ("w", false);
		g.Do ("wait 0.1");
		Assert.True (Vector3.Distance (arm, Arm ()) < 0.0001f);
		Assert.InRange (p.position.z - from.z, 3, 5);
		Assert.Equal (from.x, p.position.x, 3);
		// Facing +x and crouched, w held for 2 moves 3 to 5.01 along x, so movement follows the
		// view. Lifted 2 units, the player is back at height 0 within a second.
		Aim (p.position + Vector3.right * 10 + Vector3.up * 1.6f);
		from = p.position;
		g.Do ("click ShootBtn", "key w 2");
		Assert.InRange (p.position.x - from.x, 3, 5.01f);
		p.position = p.position + Vector3.up * 2;
		g.Do ("wait 1");
		Assert.Equal (0, p.position.y);
	}

	[Fact]
	public void DraggingTurnsTheViewByTheSensitivity ()
	{
		Game g = Play ();
		// A 100 pixel drag turns about 18 degrees at the default 0.18 sensitivity, and about 50 at
		// 0.5, so the turn is the drag times the sensitivity.
		g.Do ("drag 100 0", "wait 0.5");
		float small = GameSniper.playerController.eulerAngles.y;
		Assert.InRange (small, 17, 18.01f);
		GameData.sensitivityValue = 0.5f;
		g.Do ("drag 100 0", "wait 0.5");
		Assert.InRange (GameSniper.playerController.eulerAngles.y - small, 49, 50.01f);
	}

	[Fact]
	public void AHeadShotKillsAndABodyShotWounds ()
	{
		Game g = Play (5);
		GangsterNew target = WoundAGangster (g);
		// One of 30 rounds is used. The body shot counts a hit but no kill, plays the hit sound
		// and starts the crossfire; the head shot then kills.
		Assert.Equal (29, GameData.gunBullets [5]);
		Assert.True (GameObject.Find ("FireEffect").GetComponent<ParticleSystem> ().isPlaying);
		Assert.Equal (1, GameData.shoothited);
		Assert.Equal (0, GameData.kills);
		Assert.True (Game.Playing ("hit"));
		Assert.Equal (CrossFireState.CrossFire, GameSniper.crossFireState);
		g.Do ("wait 0.2");
		Aim (target.headobj.position);
		Fire (g);
		Assert.Equal (1, GameData.headshots);
		Assert.Equal ("GangstersDeath", target.gameObject.tag);
	}

	[Theory]
	[InlineData (5, 7)]
	[InlineData (8, 4)]
	public void HeldFireShootsAtTheGunsRate (int gun, int shots)
	{
		Game g = Play (gun);
		GameData.gunBullets [gun] = 15;
		// Held for 0.98, gun 5 fires 7 rounds and gun 8 fires 4.
		g.Do ("press FireBtn", "wait 0.98", "release FireBtn");
		Assert.Equal (15 - shots, GameData.gunBullets [gun]);
		// Released off the button, NGUI sends no click: the press ends all the same.
		g.Do ("press FireBtn");
		// OnPress false sent straight to the button must stop the firing, so no round is used in
		// the next 0.5.
		GameObject.Find ("FireBtn").SendMessage ("OnPress", false);
		int left = GameData.gunBullets [gun];
		g.Do ("wait 0.5");
		Assert.Equal (left, GameData.gunBullets [gun]);
	}

	[Fact]
	public void ShootingAMedkitHealsAndAWallShowsTheEffect ()
	{
		Game g = Play ();
		Transform p = Me ().transform;
		// A medkit placed 5 ahead at eye height and shot heals 30 to 100 and disappears. After the
		// second shot, two HitWallEffect clones are live.
		Object.Instantiate (Game.Get<GameSniper> ("GameSniper").medical, p.position + new Vector3 (0, 1.6f, 5), Quaternion.identity);
		Player.lifeValue = 30;
		Aim (p.position + new Vector3 (0, 1.6f, 5));
		Fire (g);
		g.Do ("wait 0.1");
		Assert.Equal (100, Player.lifeValue);
		Assert.Null (GameObject.FindGameObjectWithTag ("Medical"));
		g.Do ("wait 0.6");
		Fire (g);
		Assert.Equal (2, Engine.Live ().Count (x => x.name == "HitWallEffect(Clone)"));
	}
}
