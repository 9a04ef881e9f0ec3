/*
 * Gives each gunman one AudioSource, added in Start, and plays death, shot and reload clips taken
 * from the GameSoundController on the object named "GameSniper". All sounds share that one source,
 * so starting any clip cuts off the one playing. Shots restart only when the source is silent or
 * more than 0.11 s in. Reloads chain by Invoke: for the AK47, clip-out then clip-in 1.7 s later;
 * for the M4A1, a 0.5 s wait, clip-out, then clip-in 1.3 s later. Every method returns at once
 * when GameData.isSound is false.
 */
using UnityEngine;

public class GangsterSoundControllerNew : MonoBehaviour {
			
	private AudioClip[] dieClips;
	
	private AudioSource gAudio;
	private float dieVolume = 1.0f;
			
	int st = 1;
	float steptime=0;
	int index = 0;
	
	private AudioClip Ak47ShootClip;
	private AudioClip Ak47clipinClip;
	private AudioClip Ak47clipoutClip;
	private AudioClip Ak47boltpullClip;
	
	private AudioClip m4a1ShootClip;
	private AudioClip m4a1ClipinClip;
	private AudioClip m4a1ClipoutClip;
	private AudioClip m4a1BoltpullClip;
	
	// Use this for initialization
	void Start () {
		// Start requires an object named "GameSniper" with a GameSoundController, and the clips
		// are copied from it once.
		GameSoundController soundc = GameObject.Find("GameSniper").GetComponent<GameSoundController>();
		dieClips = soundc.dieClips;
		
		gAudio = gameObject.AddComponent ("AudioSource") as AudioSource;
		gAudio.loop = false;
		gAudio.playOnAwake = false;
		gAudio.volume = 1.0f;		
		// Linear rolloff fades this gunman's sounds steadily with distance from the listener.
		gAudio.rolloffMode = AudioRolloffMode.Linear;
		
		Ak47ShootClip = soundc.Ak47Shoot;
		Ak47clipinClip = soundc.Ak47clipin;
		Ak47clipoutClip = soundc.Ak47clipout;
		Ak47boltpullClip = soundc.Ak47boltpull;
				
		m4a1ShootClip = soundc.Shoot;
		m4a1ClipinClip = soundc.clipin;
		m4a1ClipoutClip = soundc.clipout;
		m4a1BoltpullClip = soundc.boltpull;
	}
	
	// Update is called once per frame
	void Update () {
		
	}
	
	public void PlayerdDie() {
		if (!GameData.isSound) {
			return;
		}
		// The integer overload excludes Length, so any death clip can be picked.
		int ri = Random.Range (0, dieClips.Length);
		gAudio.clip = dieClips [ri];
		gAudio.Play ();
	}
	
	public void AK47ShootSound() {
		if (!GameData.isSound) {
			return;
		}
		// Throttles rapid fire. A shot 0.05 s into the previous one is skipped; at 0.12 s the shot
		// restarts.
		if (!gAudio.isPlaying || gAudio.time > 0.11) {
			gAudio.clip = Ak47ShootClip;
			gAudio.Play();
		}
	}
		
	public void AK47ClipSound() {
		if (!GameData.isSound) {
			return;
		}

		gAudio.clip = Ak47clipoutClip;
		gAudio.Play();
		
		Invoke ("AK47ClipInSound", 1.7f);
	}

	public void AK47ClipInSound() {
		if (!GameData.isSound) {
			return;
		}

		gAudio.clip = Ak47clipinClip;
		gAudio.Play();
	}
	
		
	public void M4a1ShootSound() {
		if (!GameData.isSound) {
			return;
		}

		if (!gAudio.isPlaying || gAudio.time > 0.11) {
			gAudio.clip = m4a1ShootClip;
			gAudio.Play();
		}
	}
		
	public void M4a1ClipSound() {
		Invoke ("M4a1ClipOutSound", 0.5f);
	}
	
	public void M4a1ClipOutSound() {
		if (!GameData.isSound) {
			return;
		}

		gAudio.clip = m4a1ClipoutClip;
		gAudio.Play();
		
		Invoke ("M4a1ClipInSound", 1.3f);
	}

	public void M4a1ClipInSound() {
		if (!GameData.isSound) {
			return;
		}

		gAudio.clip = m4a1ClipinClip;
		gAudio.Play();
				
		Invoke ("DestorySound", 1.2f);
	}
}
