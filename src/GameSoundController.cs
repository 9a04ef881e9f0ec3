/*
 * Creates two AudioSources in Awake. A shared source swaps its clip to play the button, medkit,
 * money or switch-shot sound on the matching message, and a separate source plays the dry-fire
 * clip. Every player returns early when GameData.isSound is false. The public die and weapon clips
 * are copied by GangsterSoundControllerS rather than played here.
 */
using UnityEngine;

public class GameSoundController : MonoBehaviour {
	public AudioClip button;
	private AudioSource commonAudio;
	
	 public AudioClip dryFireClip;			
	 private AudioSource dryFireAudio;		
	
	public AudioClip[] dieClips;

	public AudioClip Ak47Shoot;
	public AudioClip Ak47clipin;
	public AudioClip Ak47clipout;
	public AudioClip Ak47boltpull;
	public AudioClip Shoot;
	public AudioClip clipin;
	public AudioClip clipout;
	public AudioClip boltpull;		
	public AudioClip drinkMedkit;	
	public AudioClip moneyTake;	
	public AudioClip switchShot;	
	
	private float buttonVolume = 1.0f;
	private float dryFireVolume = 1.0f;
	
	void Awake () {
		// Listeners are registered in Awake, which Unity runs before any Start, so they exist
		// before other objects begin sending messages.
		commonAudio = gameObject.AddComponent("AudioSource") as AudioSource;
		commonAudio.loop 		= false;
		commonAudio.playOnAwake = false;
		commonAudio.clip 		= button;
		commonAudio.volume 		= buttonVolume;
		commonAudio.rolloffMode = AudioRolloffMode.Linear;
		Messenger.AddListener("buttonClick",buttonClick);
		
		dryFireAudio = gameObject.AddComponent("AudioSource") as AudioSource;
		dryFireAudio.loop 			= false;
		dryFireAudio.playOnAwake 	= false;
		dryFireAudio.clip 			=dryFireClip;
		dryFireAudio.volume         = dryFireVolume;
		dryFireAudio.rolloffMode 	= AudioRolloffMode.Linear;
		Messenger.AddListener("dryFire",dryFire);
	
		
		Messenger.AddListener("DrinkMedkitSound",DrinkMedkitSound);
		Messenger.AddListener("MoneyTakeSound",MoneyTakeSound);
		Messenger.AddListener("DrinkMedkitSound",DrinkMedkitSound);
		Messenger.AddListener("SwitchShotSound",SwitchShotSound);
	}
	
	// Update is called once per frame
	void Update () {
	}
	
	
	public void buttonClick ()
	{
		if(!GameData.isSound) return ;
			// The shared source is reused, so starting any of these four sounds cuts off whichever
			// one was still playing.
			commonAudio.clip 	= button;
			commonAudio.Play()	;
	}
	
	public void DrinkMedkitSound()	
	{
		if(!GameData.isSound) return ;
			commonAudio.clip 	= drinkMedkit;
			commonAudio.Play()	;
	}
	
	public void MoneyTakeSound()
	{
		if(!GameData.isSound) return ;
		commonAudio.clip 	= moneyTake;
		commonAudio.Play()	;
	}
	
	
	public void SwitchShotSound()
	{
		if(!GameData.isSound) return ;
		commonAudio.clip 	= switchShot;
		commonAudio.Play()	;
	}
	
	
	public void dryFire ()
	{
		
		if(!GameData.isSound) return ;
		// Dry fire is not restarted while it is already playing, so rapid trigger pulls on an
		// empty gun do not stack the click.
		if(dryFireAudio.isPlaying==false)
		{
			dryFireAudio.Play()	;
		}
		
	}
}
