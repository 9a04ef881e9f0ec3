/*
 * Gives its object its own death and weapon sounds. Start looks up the GameSniper object's
 * GameSoundController, copies its clips into nine new AudioSources, and sets both shot sources to
 * 0.4 volume. The public methods play these sources and return early when GameData.isSound is
 * false. Reload sounds are chained through Invoke by method name, so each step schedules the next
 * with a fixed delay.
 */
using UnityEngine;

public class GangsterSoundControllerS : MonoBehaviour {
	private  AudioClip[] dieClips;

	public AudioClip 	Ak47Shoot;
	public AudioClip 	Ak47clipin;
	public AudioClip 	Ak47clipout;
	public AudioClip 	Ak47boltpull;
	public AudioClip 	Shoot;
	public AudioClip 	clipin;
	public AudioClip 	clipout;
	public AudioClip 	boltpull;
	
	private float dieVolume = 1.0f;
	
	private AudioSource dieAudio;
	
	private AudioSource 	Ak47ShootAudio;
	private AudioSource 	Ak47clipinAudio;
	private AudioSource 	Ak47clipoutAudio;
	private AudioSource 	Ak47boltpullAudio;
	
	private AudioSource 	ShootAudio;
	private AudioSource 	clipinAudio;
	private AudioSource 	clipoutAudio;
	private AudioSource 	boltpullAudio;
	
	private float Ak47ShootVolume = 0.4f;
	private float Ak47clipinVolume = 1.0f;
	private float Ak47clipoutVolume =1.0f;
	private float Ak47boltpullVolume = 1.0f;   
	
	
	private float ShootVolume = 0.4f;
	private float clipinVolume = 1.0f;
	private float clipoutVolume =1.0f;
	private float boltpullVolume = 1.0f;   
	// Use this for initialization
	void Start () {
		// The lookup runs once. The scene must contain an object named GameSniper with a
		// GameSoundController whose dieClips has at least one entry, or the lines below throw.
		GameSoundController myGSc = GameObject.Find("GameSniper").GetComponent<GameSoundController>();
		
		dieClips 		= myGSc.dieClips;

		dieAudio = gameObject.AddComponent("AudioSource") as AudioSource;
		dieAudio.loop 			= false;
		dieAudio.playOnAwake 	= false;
		dieAudio.clip 			= dieClips[0];
		dieAudio.volume         = dieVolume;
		dieAudio.rolloffMode 	= AudioRolloffMode.Linear;

		Ak47ShootAudio = gameObject.AddComponent("AudioSource") as AudioSource;
		Ak47ShootAudio.loop 		= false;
		Ak47ShootAudio.playOnAwake 	= false;
		Ak47ShootAudio.clip 		= myGSc.Ak47Shoot;
		Ak47ShootAudio.volume         = Ak47ShootVolume;
		Ak47ShootAudio.rolloffMode 	= AudioRolloffMode.Linear;
		
		Ak47clipinAudio = gameObject.AddComponent("AudioSource") as AudioSource;
		Ak47clipinAudio.loop 		= false;
		Ak47clipinAudio.playOnAwake 	= false;
		Ak47clipinAudio.clip 			= myGSc.Ak47clipin;
		Ak47clipinAudio.volume         = Ak47clipinVolume;
		Ak47clipinAudio.rolloffMode 	= AudioRolloffMode.Linear;
		
		Ak47clipoutAudio = gameObject.AddComponent("AudioSource") as AudioSource;
		Ak47clipoutAudio.loop 			= false;
		Ak47clipoutAudio.playOnAwake 	= false;
		Ak47clipoutAudio.clip 			= myGSc.Ak47clipout;
		Ak47clipoutAudio.volume         = Ak47clipoutVolume;
		Ak47clipoutAudio.rolloffMode 	= AudioRolloffMode.Linear;
		
		Ak47boltpullAudio = gameObject.AddComponent("AudioSource") as AudioSource;
		Ak47boltpullAudio.loop 			= false;
		Ak47boltpullAudio.playOnAwake 	= false;
		Ak47boltpullAudio.clip 			= myGSc.Ak47boltpull;
		Ak47boltpullAudio.volume         = Ak47boltpullVolume;
		Ak47boltpullAudio.rolloffMode 	= AudioRolloffMode.Linear;
		ShootAudio = gameObject.AddComponent("AudioSource") as AudioSource;
		ShootAudio.loop 		= false;
		ShootAudio.playOnAwake 	= false;
		ShootAudio.clip 		= myGSc.Shoot;
		ShootAudio.volume         = ShootVolume;
		ShootAudio.rolloffMode 	= AudioRolloffMode.Linear;
		
		clipinAudio = gameObject.AddComponent("AudioSource") as AudioSource;
		clipinAudio.loop 			= false;
		clipinAudio.playOnAwake 	= false;
		clipinAudio.clip 			= myGSc.clipin;
		clipinAudio.volume         = clipinVolume;
		clipinAudio.rolloffMode 	= AudioRolloffMode.Linear;
		

		clipoutAudio = gameObject.AddComponent("AudioSource") as AudioSource;
		clipoutAudio.loop 			= false;
		clipoutAudio.playOnAwake 	= false;
		clipoutAudio.clip 			= myGSc.clipout;
		clipoutAudio.volume         = clipoutVolume;
		clipoutAudio.rolloffMode 	= AudioRolloffMode.Linear;

		boltpullAudio = gameObject.AddComponent("AudioSource") as AudioSource;
		boltpullAudio.loop 			= false;
		boltpullAudio.playOnAwake 	= false;
		boltpullAudio.clip 			= myGSc.boltpull;
		boltpullAudio.volume         = boltpullVolume;
		boltpullAudio.rolloffMode 	= AudioRolloffMode.Linear;
	}
	
	private int index;
	
	private float steptime = 0;
			 
	
	// Update is called once per frame
	void Update () {
	}
	public void PlayerdDie()
	{
		if(!GameData.isSound) return ;
		if(dieAudio.isPlaying==false)
		{
			// A new random death clip is chosen only after the previous one has finished, so
			// overlapping calls produce a single sound.
			index = Random.Range(0,dieClips.Length);
			dieAudio.clip = dieClips[index];
			dieAudio.Play()	;
		}
	}
	private int st = 1;
	/*
	 * 武器声音播放
	 */
	
	public void AK47ShootSound()//	枪射击声音
	{
		if(!GameData.isSound) return ;
		
		// The shot restarts once more than 0.11 seconds of the current one has played, so rapid
		// fire can retrigger without waiting for the whole clip. Calls that arrive earlier are
		// dropped.
		if(Ak47ShootAudio.isPlaying==false || Ak47ShootAudio.time>0.11)
		{
			
			Ak47ShootAudio.Play();
		}
		
	}
	
	public void AK47ClipSound()//	枪换弹声音（上弹）
	{
		if(!GameData.isSound) return ;
		
		if(Ak47clipoutAudio.isPlaying==false)
		{
			Ak47clipoutAudio.Play();
			// Clip-in follows 1.7 seconds after clip-out starts. Invoke finds the method by its
			// string name, so renaming AK47ClipInSound stops the chain without a compile error.
			Invoke("AK47ClipInSound",1.7f);
			
		}
	}
	
	public void AK47ClipInSound()//	枪换弹声音（上弹）
	{
		
		if(!GameData.isSound) return ;
		
		if(Ak47clipinAudio.isPlaying==false)
		{
			
			Ak47clipinAudio.Play();
		}
	}
	
	
	
	
	/// <summary>
	/// The AK-47 reload chain does not include this bolt pull; it plays only when called directly.
	/// </summary>
	public void AK47BoltpullSound()//	拉枪栓声音
	{
		if(!GameData.isSound) return ;
		if(Ak47boltpullAudio.isPlaying==false)
		{
			Ak47boltpullAudio.Play();
		}
	}
	
	/*
	 * 手枪声音
	 */
	
	
	public void GunShootSound()//	手枪射击声音
	{
		if(!GameData.isSound) return ;
		// Uses the same retrigger rule as the AK-47, but the threshold is Player.ShootingInterval,
		// which ties the sound cadence to the fire rate.
		if(ShootAudio.isPlaying==false||ShootAudio.time>Player.ShootingInterval)
		{
			
			ShootAudio.Play();
		}
	}//手枪射击声音结束
	

	
	
	
	public void GunClipSound()//枪换弹声音（上弹）
	{
		// Full timeline from this call: clip-out at 0.3 s, clip-in at 0.5 s and bolt pull at 1.3
		// s. This holds only while each source is idle and sound stays on.
		Invoke("GunClipOutSound",0.3f);
	}
	
	
	public void GunClipOutSound()//枪换弹声音（从弹夹中拿出弹夹）		
	{
		
		
		if(!GameData.isSound) return ;
		if(clipoutAudio.isPlaying==false)//从弹夹槽中拿出弹夹
		{
			clipoutAudio.Play();
			// When clip-out is skipped, nothing is invoked, so the clip-in and bolt-pull steps are
			// dropped too.
			Invoke("GunClipInSound",0.2f);
			
		}
	}
	
	public void GunClipInSound()//枪换弹声音（把弹夹放入弹夹槽）
	{
		if(!GameData.isSound) return ;
		
		if(clipinAudio.isPlaying==false)
		{
			clipinAudio.Play();
			Invoke("GunBoltpullSound",0.8f);
		}
	}
	
		public void GunBoltpullSound()//拉枪栓声音
	{
		if(!GameData.isSound) return ;
		
		if(boltpullAudio.isPlaying==false)
		{
			boltpullAudio.Play();
		}
		}
	
}
