/*
 * Checks which named clips Game.Playing reports at each step of the menu and of play. It covers
 * button clicks, menu music, wave, scope, radio and heartbeat sounds, the medkit and dry fire, and
 * the reward for a head-shot kill. It also covers the sniper's and pistol's shot, bolt and clip
 * timings and the gangsters' own sounds. Setting GameData.isSound to false stops new sounds from
 * starting.
 */
using System.Linq;
using UnityEngine;
using Xunit;
using static PlayTests;

public class SoundTests
{
	[Fact]
	public void MenuMusicButtonClicksAndNoSoundWhenOff ()
	{
		Game g = new Game ();
		Assert.True (Game.Playing ("menuSound"));
		g.Do ("click ShopBtn");
		Assert.True (Game.Playing ("button"));
		// The wait lets the first click sound end before sound is turned off.
		g.Do ("click BackBtn", "wait 1.1");
		GameData.isSound = false;
		g.Do ("click ShopBtn", "click FreeCoinsBtn");
		Assert.False (Game.Playing ("button"));
	}

	[Fact]
	public void PlaySoundsFollowWhatHappens ()
	{
		Game g = Play ();
		Assert.False (Game.Playing ("menuSound"));
		Assert.True (Game.Playing ("nextWave"));
		g.Do ("click SlightBtn");
		Assert.True (Game.Playing ("switchShot"));
		// The radio first plays between 3.9 and 4.5 into play, has stopped a second later, and
		// plays again 14 after that.
		g.Do ("wait 3.9");
		Assert.False (Game.Playing ("radio"));
		g.Do ("wait 0.6");
		Assert.True (Game.Playing ("radio"));
		g.Do ("wait 1");
		Assert.False (Game.Playing ("radio"));
		g.Do ("wait 14");
		Assert.True (Game.Playing ("radio"));
		// Half life starts the heartbeat.
		Player.lifeValue = 50;
		g.Do ("wait 0.1");
		Assert.True (Game.Playing ("heartBeat"));
		g.Do ("click MedicalBtn");
		Assert.True (Game.Playing ("drinkMedkit"));
		// Gun 1 is emptied, and the shot comes after a wait and scoping, so it dry fires.
		GameData.gunBullets [1] = 0;
		GameData.gunsBulletsClip [1] = 0;
		g.Do ("wait 1", "click SlightBtn", "wait 0.6");
		Fire (g);
		Assert.True (Game.Playing ("dryFire"));
	}

	[Fact]
	public void AHeadshotKillPaysWithMoneyAndNiceSounds ()
	{
		Game g = Play ();
		g.Do ("wait 4");
		Aim (Gangster ().headobj.position);
		Fire (g);
		Assert.True (Game.Playing ("moneyTake") && Game.Playing ("nice"));
	}

	[Fact]
	public void SniperSoundsShotBoltAndClip ()
	{
		Game g = Play ();
		Fire (g);
		Assert.True (Game.Playing ("Juji2Shoot"));
		// The bolt pull follows the shot within 0.6. A reload plays clip-out at once and clip-in
		// 1.15 later.
		g.Do ("wait 0.6");
		Assert.True (Game.Playing ("Juji2boltpull"));
		g.Do ("wait 1", "click ReloadBtn");
		Assert.True (Game.Playing ("Juji2clipout"));
		g.Do ("wait 1.15");
		Assert.True (Game.Playing ("Juji2clipin"));
	}

	[Fact]
	public void PistolSoundsShotClipAndBolt ()
	{
		Game g = Play (8);
		// Gun 8 with two spare clips: after the shot, a reload plays clip-out by 0.35, clip-in 0.2
		// later and the bolt pull 0.85 after that.
		GameData.gunBullets [8] = 15;
		GameData.gunsBulletsClip [8] = 2;
		g.Do ("wait 1");
		Fire (g);
		Assert.True (Game.Playing ("DESERTEAGLEShoot"));
		g.Do ("wait 1.1", "click ReloadBtn", "wait 0.35");
		Assert.True (Game.Playing ("DESERTEAGLEclipout"));
		g.Do ("wait 0.2");
		Assert.True (Game.Playing ("DESERTEAGLEclipin"));
		g.Do ("wait 0.85");
		Assert.True (Game.Playing ("DESERTEAGLEboltpull"));
	}

	[Fact]
	public void GangsterSoundsShotsAndClips ()
	{
		Game g = Play ();
		g.Do ("wait 4");
		// The first gangster's M4a1 clip sound plays clip-out after 0.55 and clip-in 1.3 later.
		// The second, given GangsterSoundControllerS in place of its controller, plays Ak47clipout
		// and then Ak47clipin 1.75 later, one of its AudioSources at a time.
		GameObject a = GameObject.FindGameObjectsWithTag ("Gangsters") [0], b = GameObject.FindGameObjectsWithTag ("Gangsters") [1];
		a.SendMessage ("AK47ShootSound");
		Assert.True (Game.Playing ("Ak47Shoot"));
		a.SendMessage ("M4a1ClipSound");
		g.Do ("wait 0.55");
		Assert.True (Game.Playing ("m4a1clipout"));
		g.Do ("wait 1.3");
		Assert.True (Game.Playing ("m4a1clipin"));
		Object.Destroy (b.GetComponent<GangsterSoundControllerNew> ());
		b.AddComponent<GangsterSoundControllerS> ();
		g.Do ("wait 1.1");
		b.SendMessage ("AK47ClipSound");
		Assert.True (b.GetComponents<AudioSource> ().Single (s => s.isPlaying).clip.name == "Ak47clipout");
		g.Do ("wait 1.75");
		Assert.True (b.GetComponents<AudioSource> ().Single (s => s.isPlaying).clip.name == "Ak47clipin");
		// With sound off, neither gangster's shot sound starts.
		GameData.isSound = false;
		b.SendMessage ("AK47ShootSound");
		a.SendMessage ("M4a1ShootSound");
		Assert.False (Game.Playing ("Ak47Shoot") || Game.Playing ("m4a1Shoot"));
	}
}
