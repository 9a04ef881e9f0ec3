/*
 * Drives a played level and checks how gangsters spawn in waves, stay idle until the first hit,
 * trade fighting, reloading, waiting and looking for the player, pay coins when killed, and freeze
 * on game over. Each test starts from PlayTests.Play, turns the player controller with Aim and
 * shoots with Fire. It reads the living gangsters back by their "Gangsters" tag; a killed one is
 * retagged "GangstersDeath" and drops out of that list. The static GameData, Player and GameSniper
 * fields hold the shared state, and the tests both set and assert on them.
 */
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;
using static PlayTests;

public class GangsterTests
{
	/// <summary>
	/// Lists the GangsterNew components of the objects still tagged "Gangsters", so dead gangsters
	/// are left out.
	/// </summary>
	static GangsterNew[] Gangsters () { return GameObject.FindGameObjectsWithTag ("Gangsters").Select (x => x.GetComponent<GangsterNew> ()).ToArray (); }
	/// <summary>
	/// Matches a position against spawn points within a hundredth of a unit, to allow for float
	/// noise.
	/// </summary>
	static bool Near (GameObject[] points, Vector3 at) { return points.Any (p => Vector3.Distance (p.transform.position, at) < 0.01f); }

	/// <summary>
	/// Kills with a shot at the head object, then waits 0.6 so that a loop of these can fire one
	/// shot after another.
	/// </summary>
	static void HeadShot (Game g, GangsterNew target)
	{
		Aim (target.headobj.position);
		Fire (g);
		g.Do ("wait 0.6");
	}

	[Fact]
	public void LevelStartSpawnsAWaveAtDistinctPoints ()
	{
		Game g = Play ();
		// With the default start, a level holds six gangsters and no shot has been counted yet.
		Assert.Equal (6, GameData.gCountOneLevel_DefaultMode);
		Assert.Equal (0, GameData.shootCount);
		Assert.True (Game.Playing ("nextWave"));
		Assert.Empty (Gangsters ());
		// The first wave is up within 3.5 and holds 4 or 5 gangsters. The rest of the six come
		// later, which the wave-clearing test checks as 6 minus the first count.
		g.Do ("wait 3.5");
		GangsterNew[] wave = Gangsters ();
		Assert.InRange (wave.Length, 4, 5);
		// The count of distinct position strings equals the wave size, so no two gangsters share a
		// spawn point.
		Assert.Equal (wave.Length, wave.Select (x => x.transform.position.ToString ()).Distinct ().Count ());
		// A gangster's bTop flag decides which tagged point set it must stand on.
		Assert.All (wave, x => Assert.True (Near (GameObject.FindGameObjectsWithTag (x.bTop ? "GangstersTopPoint3" : "GangstersPoint3"), x.transform.position)));
		Assert.Contains (wave, x => x.bTop);
		// With 4 of the 6 marked killed, a new wave brings exactly 6 - 4 = 2 gangsters.
		GameData.gCountKilled_DefaultMode = 4;
		Messenger.Broadcast ("makeGangstersWaveDefaultMode");
		g.Do ("wait 4");
		Assert.Equal (2, Gangsters ().Length);
		// Selecting level 600 and rebuilding sets the per-level count to 500, so that count
		// follows the selected level rather than staying at 6.
		GameData.levelSelected_DefaultMode = 600;
		Messenger.Broadcast ("makeGangsters");
		Assert.Equal (500, GameData.gCountOneLevel_DefaultMode);
	}

	[Fact]
	public void GangstersIdleUntilTheFirstHit ()
	{
		// Gun 5's body shot wounds without killing, as the PlayTests head-shot test shows, so the
		// crossfire can start with nobody dead.
		Game g = Play (5);
		g.Do ("wait 7");
		Assert.All (Gangsters (), x => Assert.True (x.gState == GangsterStateSNew.Idle && x.animation.isPlaying));
		Assert.Equal (100, Player.lifeValue);
		Assert.Equal (CrossFireState.NO_CrossFire, GameSniper.crossFireState);
		GangsterNew target = Gangster ();
		// A shot 0.75 above the feet hits the body, and that first hit switches the crossfire
		// state on.
		Aim (target.transform.position + Vector3.up * 0.75f);
		Fire (g);
		Assert.Equal (CrossFireState.CrossFire, GameSniper.crossFireState);
	}

	[Fact]
	public void GangsterAnimSPlaysByNameAndReportsTheReloadEnd ()
	{
		Game g = Play ();
		g.Do ("wait 4");
		GangsterNew target = Gangster ();
		// Swaps in GangsterAnimS a frame before the state is set to Reload. This checks that it
		// plays stand_reload by name and, within about half a second, returns the gangster to
		// Fighting.
		Object.Destroy (target.GetComponent<GangsterAnimNew> ());
		target.gameObject.AddComponent<GangsterAnimS> ();
		g.Do ("wait 0.1");
		target.gState = GangsterStateSNew.Reload;
		g.Do ("wait 0.1");
		Assert.True (target.animation.IsPlaying ("stand_reload"));
		g.Do ("wait 0.5");
		Assert.Equal (GangsterStateSNew.Fighting, target.gState);
	}

	[Fact]
	public void InTheCrossfireFightersShootAndReloadAndTheOthersHide ()
	{
		Game g = Play (5);
		// The wound starts the crossfire. Fifteen seconds of 0.1 steps then record whether any
		// gangster shot (either rifle sound) or reloaded.
		GangsterNew wounded = WoundAGangster (g);
		bool shot = false, reloaded = false;
		for (int i = 0; i < 150; i++) {
			g.Do ("wait 0.1");
			shot |= Game.Playing ("Ak47Shoot") || Game.Playing ("m4a1Shoot");
			reloaded |= Gangsters ().Any (x => x.gState == GangsterStateSNew.Reload);
		}
		Assert.True (shot && reloaded);
		// Life strictly between 0 and 100 means the player was hit but survived.
		Assert.InRange (Player.lifeValue, 1, 99);
		// Some gangster is still held in ReadyFight while the others act.
		Assert.Contains (Gangsters (), x => x.gState == GangsterStateSNew.ReadyFight);
		// Once the wounded one is dead, one gangster fights, within the limit of one.
		HeadShot (g, wounded);
		g.Do ("wait 1");
		Assert.Single (Gangsters (), x => x.gState == GangsterStateSNew.Fighting || x.gState == GangsterStateSNew.Reload);
	}

	[Fact]
	public void AFighterBehindAWallGoesLookingForThePlayer ()
	{
		Game g = Play (5);
		GangsterNew target = WoundAGangster (g);
		// Forces Fighting, then puts a 30 by 10 collider halfway between the gangster and the
		// player. Within three seconds the gangster has turned to FindingPlayer.
		target.gState = GangsterStateSNew.Fighting;
		Vector3 between = (target.transform.position + Me ().transform.position) * 0.5f;
		GameObject wall = new GameObject ("Wall");
		wall.transform.position = between;
		wall.AddComponent<BoxCollider> ().size = new Vector3 (30, 10, 1);
		g.Do ("wait 3");
		Assert.Equal (GangsterStateSNew.FindingPlayer, target.gState);
		// It holds the one fighter's place, and its death frees it (a frame on, the seed lets the
		// hit find it still looking).
		Object.Destroy (wall);
		g.Do ("wait 0.02");
		HeadShot (g, target);
		g.Do ("wait 1");
		Assert.Contains (Gangsters (), x => x.gState == GangsterStateSNew.Fighting);
	}

	[Fact]
	public void AKillPaysCoinsAndTheHeadshotMore ()
	{
		Game g = Play ();
		g.Do ("wait 4");
		// rewardCoins is a private instance field, so it is read by reflection to work out each
		// gangster's pay.
		FieldInfo reward = typeof (GangsterNew).GetField ("rewardCoins", BindingFlags.Instance | BindingFlags.NonPublic);
		GangsterNew head = Gangster ();
		int coins = GameData.coinCount, r = (int)reward.GetValue (head);
		Aim (head.headobj.position);
		Fire (g);
		// A head kill pays the reward times 1.3, truncated to an int: a reward of 15 pays
		// (int)(1.3 × 15) = 19.
		Assert.Equal (coins + (int)(1.3f * r), GameData.coinCount);
		// The new total is already written to the PlayerPrefs store right after the shot.
		Assert.Equal (GameData.coinCount, PreviewLabs.PlayerPrefs.GetInt ("coinCount"));
		Assert.Equal ("GangstersDeath", head.gameObject.tag);
		// The killed gangster is still animating right after the shot.
		Assert.True (head.animation.isPlaying);
		g.Do ("wait 0.6");
		// The head-shot gangster no longer has the living tag, so index 0 is another one, which
		// gun 1's body shot kills for the plain reward.
		GangsterNew body = Gangsters () [0];
		coins = GameData.coinCount;
		r = (int)reward.GetValue (body);
		Aim (body.transform.position + Vector3.up * 0.75f);
		Fire (g);
		Assert.Equal (coins + r, GameData.coinCount);
		Assert.Equal (2, GameData.kills);
	}

	[Fact]
	public void ClearingAWaveBringsTheNextAndTheLevelEndsInAWin ()
	{
		Game g = Play ();
		g.Do ("wait 4");
		// The first wave's size varies, so the second wave is expected to bring the rest of the
		// six.
		int first = Gangsters ().Length;
		foreach (GangsterNew x in Gangsters ()) {
			HeadShot (g, x);
		}
		Assert.Empty (Gangsters ());
		g.Do ("wait 4");
		Assert.Equal (6 - first, Gangsters ().Length);
		foreach (GangsterNew x in Gangsters ()) {
			HeadShot (g, x);
		}
		// Right after the last kill the game is still in play. The win result and the next-level
		// sound come within 1.5.
		Assert.Equal (GameState.GAMEPLAY, GameData.gameState);
		g.Do ("wait 1.5");
		Assert.Equal ("MISSION COMPLETE", Game.Text ("Result"));
		Assert.True (Game.Playing ("nextLevel"));
	}

	[Fact]
	public void OnGameOverGangstersStopMovingAndAnimating ()
	{
		Game g = Play ();
		g.Do ("wait 4");
		// Forcing the walk_free1 idle makes a top gangster cover more than half a unit in half a
		// second, so a later standstill shows the freeze.
		GangsterNew walker = Gangsters ().First (x => x.bTop);
		walker.gIdle = IDLENew.walk_free1;
		Vector3 from = walker.transform.position;
		g.Do ("wait 0.5");
		Assert.True (Vector3.Distance (from, walker.transform.position) > 0.5f);
		// 1000 damage ends the game. After 0.1 to settle, the walker must not move for two seconds
		// and no gangster may be animating.
		Me ().SendMessage ("ApplyDamage", 1000f);
		g.Do ("wait 0.1");
		Vector3 at = walker.transform.position;
		g.Do ("wait 2");
		Assert.Equal (at, walker.transform.position);
		Assert.All (Gangsters (), x => Assert.False (x.animation.isPlaying));
	}
}
