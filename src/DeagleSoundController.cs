/*
 * Plays a pistol's shot and reload sounds. Awake adds four AudioSources to this GameObject, one
 * per clip, so a shot and the reload clips can overlap without cutting each other off. ShootSound
 * restarts the shot once it is idle or has played longer than Player.ShootingInterval. ClipSound
 * starts a reload chain that runs by Invoke: clip-out after 0.3 s, clip-in 0.2 s later, then bolt
 * pull 0.8 s after that. Every play method returns at once when GameData.isSound is false.
 */
using UnityEngine;

public class DeagleSoundController : MonoBehaviour {
	
	public AudioClip Shoot;
	private AudioSource ShootAudio;
	private float ShootVolume = 1.0f;
	
	
	public AudioClip clipin;
	private AudioSource clipinAudio;
	private float clipinVolume = 1.0f;
	
	public AudioClip clipout;
	private AudioSource clipoutAudio;
	private float clipoutVolume = 1.0f;
	
	public AudioClip boltpull;
	private AudioSource boltpullAudio;
	private float boltpullVolume = 1.0f;
	
	// Use this for initialization
	void Awake () {
		// Each source is set up the same way: it plays once, stays silent on creation and is bound
		// to its own clip, so later code only has to call Play.
		ShootAudio = gameObject.AddComponent ("AudioSource") as AudioSource;
		ShootAudio.loop = false;
		ShootAudio.playOnAwake = false;
		ShootAudio.clip = Shoot;
		ShootAudio.volume = ShootVolume;
		
		clipinAudio = gameObject.AddComponent ("AudioSource") as AudioSource;
		clipinAudio.loop = false;
		clipinAudio.playOnAwake = false;
		clipinAudio.clip = clipin;
		clipinAudio.volume = clipinVolume;
		
		clipoutAudio = gameObject.AddComponent ("AudioSource") as AudioSource;
		clipoutAudio.loop = false;
		clipoutAudio.playOnAwake = false;
		clipoutAudio.clip = clipout;
		clipoutAudio.volume = clipoutVolume;
		
		boltpullAudio = gameObject.AddComponent ("AudioSource") as AudioSource;
		boltpullAudio.loop = false;
		boltpullAudio.playOnAwake = false;
		boltpullAudio.clip = boltpull;
		boltpullAudio.volume = boltpullVolume;
	}
	
	// Update is called once per frame
	void Update () {
		
		
	}
	
	public void ShootSound() {
		if (!GameData.isSound) {
			return;
		}
		// A new shot may interrupt the one still playing. For example, if the interval is 0.1 s
		// and the current shot is 0.15 s in, it restarts.
		if (!ShootAudio.isPlaying || ShootAudio.time > Player.ShootingInterval) {
			ShootAudio.Play ();
		}
	}
	
	public void ClipSound() {
		// Only schedules the chain. The sound switch is checked when each step actually runs.
		Invoke ("ClipOutSound", 0.3f);
	}
	public void ClipOutSound() {
		if (!GameData.isSound) {
			return;
		}
		if (!clipoutAudio.isPlaying) {
			clipoutAudio.Play();
			
			// The next step is scheduled only when this clip really starts. If clip-out is still
			// playing or sound is off, neither clip-in nor bolt pull follows.
			Invoke ("ClipInSound", 0.2f);
		}
	}
	public void ClipInSound() {
		if (!GameData.isSound) {
			return;
		}
		if (!clipinAudio.isPlaying) {
			clipinAudio.Play();
			
			Invoke ("BoltpullSound", 0.8f);
		}
	}
	
	public void BoltpullSound() {
		if (!GameData.isSound) {
			return;
		}
		if (!boltpullAudio.isPlaying) {
			boltpullAudio.Play();
		}
	}
}
