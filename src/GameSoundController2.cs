/*
 * Plays level-flow and ambient sounds on six AudioSources set up in Start, each triggered by a
 * Messenger event and skipped when GameData.isSound is false. Update ties them to the game state.
 * During GAMEPLAY it pauses the looping menu music, replays a heartbeat while Player.lifeValue is
 * from 1 to 50, and paces random radio chatter through PlayRadioTime, which it shares with
 * PlayRadio. In any other state it starts the menu loop again.
 */
using UnityEngine;

public class GameSoundController2 : MonoBehaviour {
	public AudioClip nextWave;
	private AudioSource commonAudio;

	public AudioClip nextLevel;
	public AudioClip[] hit;
	private AudioSource hitAudio;
	
	public AudioClip[] radio;
	private AudioSource radioAudio;
	public AudioClip menuSound;
	private AudioSource menuSoundAudio;
	
	public AudioClip[] niceSound;
	private AudioSource niceSoundAudio;
	
	public AudioClip heart_beatSound;
	private AudioSource heart_beatSoundAudio;
	
	
	void Start () {
		commonAudio = gameObject.AddComponent("AudioSource") as AudioSource;
		commonAudio.loop = false;
		commonAudio.playOnAwake = false;
		commonAudio.clip = nextWave;
		commonAudio.volume = 1.0f;
		commonAudio.rolloffMode = AudioRolloffMode.Linear;
		
		Messenger.AddListener("PlayNextWaveSound",PlayNextWaveSound);
		Messenger.AddListener("PlayNextLevelSound",PlayNextLevelSound);
		
		
		hitAudio = gameObject.AddComponent("AudioSource") as AudioSource;
		hitAudio.loop 			= false;
		hitAudio.playOnAwake 	= false;
		// Index 0 of hit and radio is read here, so both arrays need at least one clip or Start
		// throws.
		hitAudio.clip 			= hit[0];
		hitAudio.volume         = 1.0f;
		hitAudio.rolloffMode 	= AudioRolloffMode.Linear;
		
		Messenger.AddListener("PlayHit",PlayHit);
		
		
		radioAudio = gameObject.AddComponent("AudioSource") as AudioSource;
		radioAudio.loop 		= false;
		radioAudio.playOnAwake 	= false;
		radioAudio.clip 		= radio[0];
		radioAudio.volume       = 1.0f;
		radioAudio.rolloffMode 	= AudioRolloffMode.Linear;		
		
		Messenger.AddListener("PlayRadio",PlayRadio);
		
		
		menuSoundAudio = gameObject.AddComponent("AudioSource") as AudioSource;
		// This is the only looping source; Update pauses and restarts it as the game state
		// changes.
		menuSoundAudio.loop 		= true;
		menuSoundAudio.playOnAwake 	= false;
		menuSoundAudio.clip 		= menuSound;
		menuSoundAudio.volume       = 1.0f;
		menuSoundAudio.rolloffMode 	= AudioRolloffMode.Linear;		
		
		Messenger.AddListener("PlayMenuSoundAudio",PlayMenuSoundAudio);
		//niceSound
		niceSoundAudio = gameObject.AddComponent("AudioSource") as AudioSource;
		niceSoundAudio.loop 		= false;
		niceSoundAudio.playOnAwake 	= false;
		// No clip is set here because PlayNiceSound picks one at random on each call.
		niceSoundAudio.volume       = 1.0f;
		niceSoundAudio.rolloffMode 	= AudioRolloffMode.Linear;		
		
		Messenger.AddListener("PlayNiceSound",PlayNiceSound);
		
		heart_beatSoundAudio = gameObject.AddComponent("AudioSource") as AudioSource;
		heart_beatSoundAudio.loop 			= false;
		heart_beatSoundAudio.playOnAwake 	= false;
		heart_beatSoundAudio.clip 			= heart_beatSound;
		heart_beatSoundAudio.volume       = 1.0f;
		heart_beatSoundAudio.rolloffMode 	= AudioRolloffMode.Linear;		
		
		Messenger.AddListener("PlayHeart_beatSound",PlayHeart_beatSound);
	}
	
	public void PlayNextWaveSound()
	{
		if(!GameData.isSound) return ;
		commonAudio.clip 	= nextWave;
		commonAudio.Play()	;
	}
	
	
	public void PlayNextLevelSound()
	{
		if(!GameData.isSound) return ;
		commonAudio.clip 	= nextLevel;
		commonAudio.Play()	;
	}
	
	
	public void PlayHit()
	{
		if(!GameData.isSound) return ;
		// Integer Random.Range excludes its maximum, so any index from 0 to hit.Length - 1 can be
		// chosen.
		hitAudio.clip 	= hit[Random.Range(0,hit.Length)];
		hitAudio.Play()	;
	}
	
	
	
	
	public void PlayRadio()
	{
		// The timestamp is taken before the guard, so a call that is skipped (sound off or not in
		// gameplay) still restarts the 15-second wait.
		PlayRadioTime 	=Time.time;
		if(!GameData.isSound||GameData.gameState!=GameState.GAMEPLAY) return ;
		radioAudio.clip 	= radio[Random.Range(0,radio.Length)];
		radioAudio.Play()	;
	}
	
	
	public void PlayMenuSoundAudio(){
		if(!GameData.isSound) return ;
		
		menuSoundAudio.Play()	;
	}
	
	
	
	public void PlayNiceSound()
	{
		if(!GameData.isSound) return ;
		niceSoundAudio.clip = niceSound[Random.Range(0,niceSound.Length)];
		niceSoundAudio.Play();	
	}
	
	
	private void PlayHeart_beatSound()
	{
		if(!GameData.isSound) return ;
		
		heart_beatSoundAudio.Play()	;
	}
	
	
	private float PlayRadioTime;
	void Update()
	{
		if(GameData.gameState==GameState.GAMEPLAY)
		{
			if(menuSoundAudio.isPlaying)
				menuSoundAudio.Pause()	;
			
			// A lifeValue of 0 is excluded, so the heartbeat is not retriggered after death. The
			// source does not loop, so it is replayed on the first frame after each play finishes.
			if(Player.lifeValue<=50&&Player.lifeValue!=0)
			{
				if(!heart_beatSoundAudio.isPlaying)
					PlayHeart_beatSound();
			}
			
			// PlayRadioTime is 0 before the first gameplay frame. Entering play at t=10 stores 10
			// and schedules radio for t=15, where PlayRadio stores 15. The next radio then comes
			// at t=30, and every 15 seconds after that.
			if(PlayRadioTime==0) 
				{
				Invoke("PlayRadio",5);
				
				PlayRadioTime=Time.time;
				}
			else if(Time.time-PlayRadioTime>=15) 
				{
				
				PlayRadio();
				}
		}
		else
		if(!menuSoundAudio.isPlaying&&GameData.isSound)
		{
			menuSoundAudio.Play()	;
		}
	}
}
