/*
 * Drives an enemy gunman. Each frame during gameplay, DoPlay picks a concrete animation variant
 * for the current state and sends its name as "playAnimByName". DoAi then moves the gunman with a
 * NavMeshAgent toward random points, turns it toward the object named "towardto" and shoots.
 * Static counters shared by every instance cap how many gunmen fight at once when a crossfire
 * starts; the rest hide. ShootGun spends bulletsPerClip and switches to Reload at zero, and
 * ReloadComplete refills the clip. Killed lowers blood, pays coins, and starts the next wave or
 * level when no "Gangsters"-tagged objects remain.
 */
using UnityEngine;

/// <summary>
/// Variants are picked with Random.Range over the enum's integer values, and the upper bound is
/// exclusive, so the member order here decides which variants can be chosen. Each member's name is
/// also sent as the animation name.
/// </summary>
public enum IDLENew { 
	None,
	rifle,
	stand_gun,
	stand_down,
	walk_free1,
	walk_free2,
}

public enum READYFIGHTNew { 
	None,
	stand_rifle,
	stand_rifle_blind,
}
/// <summary>
/// Order matters: None 0, stand_ShootFront 1 up to crouch_ShootUp 8, then run_free1 9, run_free2
/// 10, run_free3 11 and run_free 12. The Random.Range calls below depend on these values.
/// </summary>
public enum FIGHTINGNew { 
	None,
	
	stand_ShootFront,
	walk_ShootFront,
	run_ShootFront,
	
	crouch_ShootFront,
	
	stand_ShootUp,
	walk_ShootUp,
	run_ShootUp,
	
	crouch_ShootUp,
	
	run_free1,
	run_free2,
	run_free3,
	run_free,
} 

public enum RELOADNew { 
	None,
	
	stand_reload,
	run_reload,
	crouch_reload,
	
} 

public enum DIENew { 
	None,
	
	 die_big_shot,
	 die_andfall,
	 die_falldirect,
	 die_fallside,
	 die_forword,
	
}
public enum HIDENew{
	None,
	stand_hideleft_rifle,
	stand_hideright_rifle,
}

public enum FINDINGPLAYERNew{
	None,
	run_free,
}

public enum GangsterStateSNew { // 枪手
	Idle, 
	ReadyFight,
	Fighting, Reload,
	Die,
	Hide,
	FindingPlayer,
	
}
public enum GunTypeNew {
	AK47,
	M4A1,
}
/// <summary>
/// Animation and AI state run on two levels: gState is the broad state, and one variant field per
/// state holds the concrete animation.
/// </summary>
public class GangsterNew : MonoBehaviour {
	CharacterController cc;
	/// <summary>
	/// Health starts at 100. A headshot sets it to 0; any other hit subtracts the gun's power times
	/// defense.
	/// </summary>
	private float gBlood = 100f;
	private float defense = 1.0f;
	private float attackforce = 5f;
	/// <summary>
	/// The chance that each shot fired damages the player. It is re-rolled in Start.
	/// </summary>
	private float hitPlayRandom = 0.5f;
	public GameObject fireEffect;
	private ParticleSystem fireEffectParticleSystem;
	public Transform ak47ShootPos;
	public Transform m4a1ShootPos;
	private Transform shootPos;
	public GangsterStateSNew gState = GangsterStateSNew.Idle; 	
	public IDLENew gIdle = IDLENew.None;
	
	public READYFIGHTNew gReadyFight = READYFIGHTNew.None;
	
	public FIGHTINGNew gFighting = FIGHTINGNew.None;
	
	DIENew gDie = DIENew.None;
	
	public HIDENew gHide = HIDENew.None;
	RELOADNew gReload = RELOADNew.None;
	public FINDINGPLAYERNew gFindingPlayer = FINDINGPLAYERNew.None;
	/// <summary>
	/// startTime and duration form one timer shared by the Idle, Fighting and FindingPlayer logic.
	/// A startTime of 0 means the timer is not running.
	/// </summary>
	float duration = 10.5f;
	float shootTimeInterval = 10f;
	/// <summary>
	/// Counts down once per shot. At zero ShootGun switches to Reload, and ReloadComplete refills
	/// it to 20 or 12 depending on the gun.
	/// </summary>
	float bulletsPerClip = 20f; // Initialize the clipsize
        //用作枪支类型区分
	private GunTypeNew gunType = GunTypeNew.AK47;
	public GameObject ak47Obj;
	public GameObject m4a1Obj;
	public GameObject bfObj;
	NavMeshAgent agent;

	private Transform moveTarget = null;
	private Transform hideTarget = null;
        //存放地点
	public static GameObject[] gangsterPoints;
	public static GameObject[] hidePoints;
	int rewardCoins = 0;
        //playerObj用作检索定位GameObject名称=_Player的玩家,(其目的是枪手可以直接瞄准玩家开枪不是盲射)
	private static GameObject playerObj = null;
        private float startTime = 0f, beginShootTime = 0f;
        //fightingGCount 对战GameObject最大数量
	public static int fightingGCount = 1;
	private static int hasFightingGCount = 0;
        //readyFightGCount 调整GameObject最大数量
	private static int readyFightGCount = 2;
	private static int hasReadyFightGCount = 0;
	private float intervalShootingTime = 0f;
	/// <summary>
	/// Static, yet every Start reassigns it, so all gunmen use the value set by the most recent
	/// Start.
	/// </summary>
	private static float moveFight = 0.3f;
	private static float moveToMoveFight = 0.15f;
	private static Transform towardPlayer;
        //float 提供的时间占用计数总值
	private float DoPlayTime = 0f;
	private float DoNavTime = 0f;
    public bool bTop = false;
	/// <summary>
	/// Name of the last animation sent. The Play methods skip sending when the name is unchanged,
	/// so a looping animation is not restarted every frame.
	/// </summary>
	private string prePlayAnimName = string.Empty;
	public Transform headobj;
	public LayerMask layerMask;
	/// <summary>
	/// Re-rolls the pause between shots to a random value from 0.25 to 0.8 s. Fighting AI calls it
	/// every frame.
	/// </summary>
	void setGunProperty() {
		if (gunType == GunTypeNew.AK47) {
			shootTimeInterval = Random.Range (0.25f, 0.8f);
		} else {
			shootTimeInterval = Random.Range (0.25f, 0.8f);
		}
	}
	// Use this for initialization
	void Start () {
		cc = GetComponent<CharacterController> ();
		fireEffectParticleSystem = fireEffect.GetComponent<ParticleSystem>();
		
		// The integer overload excludes 2, so this yields 0 or 1, which is AK47 or M4A1.
		gunType = (GunTypeNew) Random.Range (0, 2);
		if (gunType == GunTypeNew.AK47) {
			m4a1Obj.SetActiveRecursively (false);
		bulletsPerClip = 20f; 
			shootPos = ak47ShootPos;
		} else {
			ak47Obj.SetActiveRecursively (false);
			bulletsPerClip = 12f; 
			shootPos = m4a1ShootPos;
		}
		// The tag includes the current map, so only that map's spawn and hide points are used.
		if( gangsterPoints == null) {
			gangsterPoints = GameObject.FindGameObjectsWithTag ("GangstersPoint"+GameData.curMap);
		}
		
		if (hidePoints == null) {
			hidePoints = GameObject.FindGameObjectsWithTag ("GangstersHidePoint"+GameData.curMap);
		}
		
		agent = GetComponent<NavMeshAgent> ();
		
		BfTexture ();
		
		
		int level = 0;
		if( GameData.curMode == GameMode.DefaultMode ) {
			level = GameData.levelSelected_DefaultMode;
		} else {
			level = (int)GameData.terroristsIntelligent;
		}
		
		// Lower defense means less damage taken in Killed. At level 10, df is 0.5 and defense
		// falls between 0.5 and 1.1. From level 16 on, df stays at its 0.2 floor.
		float df = 1 - level * 0.05f;
		if (df < 0.2f) {
			df = 0.2f;
		}
		defense = Random.Range (df, 1.1f);
		
		// At level 10 the cap is 0.3, so moveFight is rolled between 0.1 and 0.3. It is the chance
		// of choosing a moving fight variant in DoPlay.
		moveFight = level * 0.02f + 0.1f; if (moveFight > 0.5f) moveFight = 0.5f;
		moveFight = Random.Range (0.1f, moveFight);
		moveToMoveFight = level * 0.05f + 0.1f;if (moveToMoveFight >= 0.8f) moveToMoveFight = 0.8f;
		moveToMoveFight = Random.Range (0.1f, moveToMoveFight);
		
		
		// At level 10 the upper bound is 4, so each hit on the player deals between 2 and 4.
		attackforce = level*0.1f +3.0f; if (attackforce > 45) attackforce = 45;
		attackforce = Random.Range (2f, attackforce);
		
		// At level 20 the bound is 0.6, giving a hit chance between 0.45 and 0.6.
		hitPlayRandom = 0.3f + level*0.015f; if (hitPlayRandom > 0.8f) hitPlayRandom = 0.8f;
		hitPlayRandom = Random.Range (0.45f, hitPlayRandom);
		
		if (GameData.curMode == GameMode.DefaultMode) {
			// Tougher gunmen pay more. With defense 0.5, the default mode gives (int)16 coins and
			// the other mode 8.
			rewardCoins = (int)(8.0f/defense);
		} else {
			rewardCoins = (int)(4.0f/defense);
		}
		
		setGunProperty ();
	}
	
	// Update is called once per frame
	void Update () {
		// Outside gameplay, or after game over, the agent is stopped and no animation or AI runs.
		if (GameData.gameState != GameState.GAMEPLAY || Player.bGameOver) { 
			if (agent) {
				agent.Stop ();
			}
			return;
		}
		if (gState == GangsterStateSNew.Idle && GameSniper.crossFireState == CrossFireState.NO_CrossFire) {
			gState = GangsterStateSNew.Idle;
		}		
		
		// DoPlay runs first because it fills in the None variants that DoAi's switches read this
		// frame.
		DoPlay ();
		DoAi ();
	}
	
	void DoAi() {
		// Whenever the target has been cleared, a new one is drawn: half the time a spawn point,
		// otherwise a hide point.
		if (! moveTarget) {
			GameObject go;
			if (Random.value > 0.5f)
				go = gangsterPoints [Random.Range (0, gangsterPoints.Length)];
			else
				go = hidePoints [Random.Range (0, hidePoints.Length)];
			if (go) {
				moveTarget = go.transform;
			}
		}
		// During a crossfire, Idle or ReadyFight gunmen join the fight while the shared count is
		// under the cap. For example, with a cap of 1, the first one fights and every later Idle
		// one switches to Hide.
		if (GameSniper.crossFireState == CrossFireState.CrossFire) {
			if (hasFightingGCount < fightingGCount) {
				if (gState == GangsterStateSNew.Idle || gState == GangsterStateSNew.ReadyFight) {
					gState = GangsterStateSNew.Fighting;
					hasFightingGCount++;
				}
			} else if (gState == GangsterStateSNew.Idle) {
				gState = GangsterStateSNew.Hide;
			}
		}
		
		switch (gState) {
		case GangsterStateSNew.Idle:
			DoIdleAi ();
			break;
		case GangsterStateSNew.Fighting:
			DoFightingAi ();
			break;
		case GangsterStateSNew.ReadyFight:
			DoReadyFightAi ();
			break;
		case GangsterStateSNew.Hide:
			DoHideAi ();
			break;
		case GangsterStateSNew.FindingPlayer:
			DoFindingPlayerAi ();
			break;
		}
	}
	
	void DoFindingPlayerAi() {
		
		if( ! playerObj ) {
			playerObj = GameObject.Find("_Player");
		}
		
		// After 3 to 5 s the target is dropped, so DoAi picks a new point next frame and the
		// search keeps moving.
		if( startTime == 0 ) {
			startTime = Time.time;
			duration = Random.Range (3.0f, 5.0f);
		}
		if( Time.time - startTime >= duration ) {
			moveTarget = null;
			startTime = 0;
		}
		
		switch (gFindingPlayer) {
		case FINDINGPLAYERNew.run_free:
			if (moveTarget) {
				agent.SetDestination (moveTarget.position);
			}
			agent.speed = 3.5f;
			// Once there is line of sight, the gunman goes back to Fighting with no variant, so
			// DoPlay rolls a new one.
			if (FindPlayer ()) {
				gState = GangsterStateSNew.Fighting;
				gFighting = FIGHTINGNew.None;
			}
			break;
		}
	}
	
	void DoHideAi() {
		// bTop gunmen skip moving and go straight to ReadyFight.
		if(bTop) {
			gState = GangsterStateSNew.ReadyFight;
		} else {
			if (!hideTarget) {
				hideTarget = hidePoints [Random.Range (0, hidePoints.Length)].transform;
			}
			agent.SetDestination (hideTarget.position);
			agent.speed = 3.5f;
			// TowardPlayer2 runs, and turns the gunman, only once it is within 1 unit. The state
			// changes when the turn has settled.
			if (Vector3.Distance (transform.position, agent.destination) < 1.0f && !TowardPlayer2 ()) {
				gState = GangsterStateSNew.ReadyFight;
			}
		}
	}
	
	void DoReadyFightAi() {
		agent.Stop ();
	}
	
	void DoFightingAi() {
		switch (gFighting) {
		// Moving variants walk at 1.8 or run at 3.5 toward moveTarget. DoAi set that target
		// earlier in the frame whenever it was empty.
		case FIGHTINGNew.walk_ShootFront:
		case FIGHTINGNew.run_ShootFront:
		case FIGHTINGNew.run_free1:
		case FIGHTINGNew.run_free2:
			agent.SetDestination (moveTarget.position);
			if (gFighting == FIGHTINGNew.walk_ShootFront) {
				agent.speed = 1.8f;
			} else {
				agent.speed = 3.5f;
			}
			if (Distance2Pos (transform.position, agent.destination) < 1) {
				// On arrival, Range(4, 6) picks crouch_ShootFront or stand_ShootUp, which are
				// stationary variants handled by default. The timer is already running, so the 5.1
				// to 10.1 s duration set here holds.
				gFighting = (FIGHTINGNew)Random.Range( (int)FIGHTINGNew.crouch_ShootFront, (int)FIGHTINGNew.walk_ShootUp);
				moveTarget = null;
				startTime = Time.time;
				duration = Random.Range (5.1f, 10.1f);								
			}
			
			setGunProperty();
			break;
		case FIGHTINGNew.walk_ShootUp:
		case FIGHTINGNew.run_ShootUp:
		case FIGHTINGNew.run_free3:
		case FIGHTINGNew.run_free:
			agent.SetDestination (moveTarget.position);
			if (gFighting == FIGHTINGNew.walk_ShootUp) {
				agent.speed = 1.8f;
			} else {
				agent.speed = 3.5f;
			}
			if (Distance2Pos (transform.position, agent.destination) < 1) {
				// Range(10, 12) yields run_free2 or run_free3, so the gunman keeps running to a
				// fresh target without shooting.
				gFighting = (FIGHTINGNew)Random.Range( (int)FIGHTINGNew.run_free2, (int)FIGHTINGNew.run_free);
				moveTarget = null;
				startTime = Time.time;
				duration = Random.Range (5.1f, 10.1f);												
			}
			
			setGunProperty();
			break;
		// Stationary variants hold position until the timer runs out. Then the variant is cleared
		// so DoPlay rolls a new one.
		default:
			agent.Stop ();
			if( startTime == 0 ) {
				startTime = Time.time;
				duration = Random.Range (5.5f, 10.5f);
			}
			if( Time.time - startTime >= duration ) {
				gFighting = FIGHTINGNew.None;
				startTime = 0;
			}
			
			setGunProperty();
			break;
		}
		
		// Gunmen never shoot while in a run_free variant. TowardPlayer also turns them each frame,
		// and returns false when they face the target or when its 0.8 s allowance lets a shot
		// through mid-turn.
		if(gFighting != FIGHTINGNew.run_free && gFighting != FIGHTINGNew.run_free1 && gFighting != FIGHTINGNew.run_free2 
				&& gFighting != FIGHTINGNew.run_free3 && ! TowardPlayer ()) {
			ShootGun();
		}
	}
	
	void DoIdleAi() {
		switch (gIdle) {
		case IDLENew.walk_free1:
		case IDLENew.walk_free2:
			agent.SetDestination (moveTarget.position);
			
			agent.speed = 1.8f;
			// On arrival, Range(3, 5) yields stand_down or walk_free1, with a 2 to 5.1 s timer
			// that the default branch then honours.
			if (Distance2Pos (transform.position, agent.destination) < 1) {
				gIdle = (IDLENew)Random.Range( (int)IDLENew.stand_down, (int)IDLENew.walk_free2);
				moveTarget = null;
				
				startTime = Time.time;
				duration = Random.Range (2.0f, 5.1f);
			}
			break;
		default:
			agent.Stop ();
			
			if( startTime == 0 ) {
				startTime = Time.time;
				duration = Random.Range (5.5f, 10.5f);
			}
			if( Time.time - startTime >= duration ) {
				gIdle = IDLENew.None;
				startTime = 0;
			}
			break;
		}
	}
	
	void DoPlay() {
		switch (gState) {
		case GangsterStateSNew.Idle:
			if (gIdle == IDLENew.None) {
				if(bTop) {
					// bTop gunmen get stand_down or walk_free1. The others get rifle or stand_gun,
					// which are stationary, so only bTop gunmen ever walk while Idle.
					gIdle = (IDLENew)Random.Range( (int)IDLENew.stand_down, (int)IDLENew.walk_free2);
				} else {
					gIdle = (IDLENew)Random.Range( (int)IDLENew.rifle, (int)IDLENew.stand_down);
				}
			}
			
			PlayIdle ();
			break;
		case GangsterStateSNew.ReadyFight:
			if (gReadyFight == READYFIGHTNew.None) {
				// The +1 makes the last member reachable, giving either stand_rifle or
				// stand_rifle_blind.
				gReadyFight = (READYFIGHTNew)Random.Range( (int)READYFIGHTNew.stand_rifle, (int)READYFIGHTNew.stand_rifle_blind + 1);
			}
			
			PlayReadyFight ();
			break;
		case GangsterStateSNew.Hide:
			if (gHide == HIDENew.None) {
				gHide = (HIDENew)Random.Range( (int)HIDENew.stand_hideleft_rifle, (int)HIDENew.stand_hideright_rifle + 1);
			}
			
			PlayHide ();
			break;
		case GangsterStateSNew.Fighting:
			if (gFighting == FIGHTINGNew.None) {
				if (GameData.bLookDownMap) {
					if(bTop) {
				gFighting = (FIGHTINGNew)Random.Range((int)FIGHTINGNew.crouch_ShootFront, (int)FIGHTINGNew.walk_ShootUp);
				}else  if (Random.value < moveFight) {
						gFighting = (FIGHTINGNew)Random.Range((int)FIGHTINGNew.run_ShootUp, (int)FIGHTINGNew.run_free2);
					} else {
						gFighting = (FIGHTINGNew)Random.Range((int)FIGHTINGNew.run_free2, (int)FIGHTINGNew.run_free + 1);
					}
				} else {
					if(bTop) {
				gFighting = (FIGHTINGNew)Random.Range((int)FIGHTINGNew.crouch_ShootFront, (int)FIGHTINGNew.walk_ShootUp);
				}else if (Random.value < moveFight) {
						gFighting = (FIGHTINGNew)Random.Range((int)FIGHTINGNew.stand_ShootFront, (int)FIGHTINGNew.crouch_ShootFront);
					} else {
						gFighting = (FIGHTINGNew)Random.Range((int)FIGHTINGNew.crouch_ShootFront, (int)FIGHTINGNew.run_ShootUp);
					}
				}
			}
			
			PlayFight ();
			break;
		case GangsterStateSNew.Reload:
			// The reload animation matches the posture of the last fighting variant. run_free
			// variants fall to stand_reload.
			switch (gFighting) {
			case FIGHTINGNew.walk_ShootFront:
			case FIGHTINGNew.run_ShootFront:
			case FIGHTINGNew.walk_ShootUp:
			case FIGHTINGNew.run_ShootUp:
				gReload = RELOADNew.run_reload;
				break;
			case FIGHTINGNew.stand_ShootFront:
			case FIGHTINGNew.stand_ShootUp:
				gReload = RELOADNew.stand_reload;
				break;
			case FIGHTINGNew.crouch_ShootFront:
			case FIGHTINGNew.crouch_ShootUp:
				gReload = RELOADNew.crouch_reload;
				break;
			default:
				gReload = RELOADNew.stand_reload;
				break;
			}
			PlayReload ();
			break;
		case GangsterStateSNew.Die:
			// gDie stays set after the first pick, so the death animation is chosen and sent only
			// once.
			if (gDie == DIENew.None) {
				gDie = (DIENew)Random.Range( (int)DIENew.die_big_shot, (int)DIENew.die_forword + 1);
				PlayDie();
			}
			break;
		case GangsterStateSNew.FindingPlayer:
			if(gFindingPlayer == FINDINGPLAYERNew.None) {
				gFindingPlayer = (FINDINGPLAYERNew)Random.Range( (int)FINDINGPLAYERNew.run_free, (int)FINDINGPLAYERNew.run_free + 1);
			}
			PlayFindPlayer ();
			break;
		}
	}
	
	private void PlayIdle() {
		// Concatenating with a string turns the enum into its member name, for example
		// "stand_gun". That name is both the dedupe key and the animation name.
		if( prePlayAnimName.Equals(string.Empty + gIdle) ) {
			return;
		}
		prePlayAnimName = string.Empty + gIdle;
		if (gIdle != IDLENew.None) {
			SendMessage ("playAnimByName", string.Empty + gIdle, SendMessageOptions.DontRequireReceiver);
		}
	}
	
	private void PlayReadyFight() {
		if( prePlayAnimName.Equals(string.Empty + gReadyFight) ) {
			return;
		}
		prePlayAnimName = string.Empty + gReadyFight;
		if (gReadyFight != READYFIGHTNew.None) {
			SendMessage ("playAnimByName", string.Empty + gReadyFight, SendMessageOptions.DontRequireReceiver);
		}
	}
	private void PlayFight() {
		string n = string.Empty + gFighting;
		// All four run_free variants share one "run_free" animation, so switching between them
		// does not restart it.
		if( n.StartsWith("run_free") ) { n = "run_free"; }
		if( prePlayAnimName.Equals(n)  ) {
			return; 
		}
		prePlayAnimName = n; 
		if (gFighting != FIGHTINGNew.None) {
			SendMessage ("playAnimByName", n, SendMessageOptions.DontRequireReceiver);
		}
	}
	
	private void PlayReload() {
		if( prePlayAnimName.Equals(string.Empty + gReload) ) {
			return; 
		}
		prePlayAnimName = string.Empty + gReload; 
		if (gReload != RELOADNew.None) {
			SendMessage ("playAnimByName", string.Empty + gReload, SendMessageOptions.DontRequireReceiver);
		}
	}
	private void PlayDie() {
		if( prePlayAnimName.Equals(string.Empty + gDie) ) {
			return; 
		}
		prePlayAnimName = string.Empty + gDie; 
		if (gDie != DIENew.None) {
			SendMessage ("playAnimByName", string.Empty + gDie, SendMessageOptions.DontRequireReceiver);
		}
	}
	
	private void PlayFindPlayer() {
		if (prePlayAnimName.Equals (string.Empty + gFindingPlayer)) {
			return;
		}
		prePlayAnimName = string.Empty + gFindingPlayer;
		if (gFindingPlayer != FINDINGPLAYERNew.None) {
			SendMessage ("playAnimByName", string.Empty + gFindingPlayer, SendMessageOptions.DontRequireReceiver);
		}
	}
	private void PlayHide() {
		if( prePlayAnimName.Equals(string.Empty + gHide) ) {
			return; 
		}
		prePlayAnimName = string.Empty + gHide;
		if (gHide != HIDENew.None) {
			SendMessage ("playAnimByName", string.Empty + gHide, SendMessageOptions.DontRequireReceiver);
		}
	}
	
	private void BfTexture(){
		// The integer overload excludes 3, so one of three body textures is chosen.
		int bfNumber = Random.Range(0,3);
		switch(bfNumber){
		case 0:
			bfObj.renderer.material.mainTexture = Resources.Load("role")as Texture;
			break;
		case 1:
			bfObj.renderer.material.mainTexture = Resources.Load("role_02")as Texture;
			break;
		case 2:
			bfObj.renderer.material.mainTexture = Resources.Load("role_03")as Texture;
			break;
		default:
			bfObj.renderer.material.mainTexture = Resources.Load("role_03")as Texture;
			break;
		}
	}
	
	//用于计算距离:"pos1,pos2"玩家位置与攻击目标位置
	private float Distance2Pos(Vector3 pos1, Vector3 pos2) {
		// Ignores height, so arrival checks still pass across floors. For example, (0,5,0) and
		// (0.5,0,0) are 0.5 apart.
		pos1.y = pos2.y = 0;
		return Vector3.Distance(pos1, pos2 );
	}
	
	private void ShootGun() {
		// A zero value means the shot timer is not running. The first call starts it, so the first
		// shot waits a full shootTimeInterval.
		if (beginShootTime == 0)
			beginShootTime = Time.time;
		
		if( Time.time - beginShootTime >= shootTimeInterval) {
			// Without line of sight no shot is fired. FindPlayer may also have switched the state
			// to FindingPlayer.
			if (! FindPlayer ()) {
				return;
			}
			
			fireEffect.transform.position = shootPos.position;
			fireEffect.transform.rotation = shootPos.rotation;
			fireEffectParticleSystem.Play ();
			
			//attack player
			if (!playerObj) {
				playerObj = GameObject.Find("_Player");
			}
			
			// Shots may miss: the player is damaged only when the roll is at or under
			// hitPlayRandom.
			if (Random.value <= hitPlayRandom && playerObj) {
				playerObj.SendMessage ("ApplyDamage", attackforce, SendMessageOptions.DontRequireReceiver); 
			}
			
			bulletsPerClip--;
			
			beginShootTime = Time.time;
			
			//ak47 sound
			if (gunType == GunTypeNew.AK47) {
				SendMessage ("AK47ShootSound");
			} else {
				SendMessage ("M4a1ShootSound");
			}
		}
		
		// Checked on every call, not just after a shot. At zero the timer resets, so shooting
		// resumes cleanly after reload. These SendMessage calls require a receiving method on this
		// object.
		if (bulletsPerClip <= 0) {
			gState = GangsterStateSNew.Reload;
			
			beginShootTime = 0;
			
			if (gunType == GunTypeNew.AK47) {
				SendMessage ("AK47ClipSound");
			} else {
				SendMessage ("M4a1ClipSound");
			}
		}
	}
	
	bool TowardPlayer2() {
		if (!towardPlayer) {
			towardPlayer = GameObject.Find("towardto").transform;//必须搜索到GameObject名称towardto
		}
		// Each call rotates a fraction of 5 × deltaTime toward the target. It returns true while
		// the yaw still changed by more than 0.1 degrees this frame.
		Quaternion quatEnd = Quaternion.LookRotation( towardPlayer.position - transform.position, Vector3.up);
		
		Vector3 v1 = transform.rotation.eulerAngles;
		
		transform.rotation = Quaternion.Slerp(transform.rotation, quatEnd, Time.deltaTime*5f); 
		
		v1 -= transform.rotation.eulerAngles;
		
		if ( Mathf.Abs (v1.y) > 0.1f) {
			return true;
		} else {
			return false;
		}
	}
	
	private bool TowardPlayer() {
		if (!towardPlayer) {
			towardPlayer = GameObject.Find("towardto").transform;
		}
		Quaternion quatEnd = Quaternion.LookRotation( towardPlayer.position - transform.position, Vector3.up);
		
		Vector3 v1 = transform.rotation.eulerAngles;
		
		transform.rotation = Quaternion.Slerp(transform.rotation, quatEnd, Time.deltaTime*5f); 
		
		v1 -= transform.rotation.eulerAngles;
		
		if ( Mathf.Abs (v1.y) > 0.1f) {
			// While turning, the method returns false at most once per 0.8 s, which lets ShootGun
			// run mid-turn. Otherwise it returns true.
			if( Time.time - intervalShootingTime > 0.8f ) {
				intervalShootingTime = Time.time; 
				return false;
			}
			return true;
		} else {
			return false;
		}
	}
	
	bool FindPlayer() {
		if (!towardPlayer) {
			towardPlayer = GameObject.Find("towardto").transform;
		}
		Vector3 targetPos = towardPlayer.position;
		RaycastHit hit;
		// Casts from the head to the target against layerMask. Any hit not named "_Player" counts
		// as blocked; no hit at all counts as visible.
		if ( Physics.Linecast(headobj.position, targetPos, out hit,layerMask) ) {
			if (hit.collider.gameObject.name != "_Player") {
				if (!bTop) {
					gState = GangsterStateSNew.FindingPlayer;
				}
				return false;
			}
		}
		return true;
	}
	
	void ReloadComplete() {
		if (gState != GangsterStateSNew.Die) {
			// Ignored once dead. Otherwise the clip is refilled for the gun type and the gunman
			// returns to Fighting.
			bulletsPerClip = gunType == GunTypeNew.AK47 ? 20f : 12f;
			gState = GangsterStateSNew.Fighting;
		}
	}
	
	public void ApplyDamage(bool bHitHead) { 
		if (gState != GangsterStateSNew.Die) {
			//如果是自己开枪不是出于战斗状态下，此时要修正
			if (GameSniper.crossFireState == CrossFireState.NO_CrossFire) {
				GameSniper.crossFireState = CrossFireState.CrossFire;
			}
			
			// A gunman that is not fighting has a 50% chance to join the fight. Reload and
			// FindingPlayer are already counted, so the count rises only from other states.
			if (gState != GangsterStateSNew.Fighting && Random.value > 0.5f) {
				if (gState != GangsterStateSNew.Reload && gState != GangsterStateSNew.FindingPlayer) {
					hasFightingGCount++;
				}
				gState = GangsterStateSNew.Fighting;
			}
			
			Killed (bHitHead);
		}
	}
	
	public void Killed(bool bHitHead) {
		// A headshot kills at once. Otherwise the damage is the selected gun's power times
		// defense.
		if (bHitHead) {
			gBlood = 0f;
		} else {
			gBlood -= GameData.gunsAttackPower [GameData.curSelectedGun]*defense;
		}
		
		if (gBlood > 0) {
			// Sends the remaining health as a fraction, for example 60 becomes 0.6.
			Messenger<float>.Broadcast("showEnemyBlood", 0.01f*gBlood);
			Messenger.Broadcast("PlayHit");
		} else {
			GameData.kills++;
			gBlood = 0f;
			if (bHitHead) {
				// A headshot pays 1.3 times the reward, truncated. For example, 16 becomes 20.
				rewardCoins = (int)(1.3f*rewardCoins);
				Messenger<string>.Broadcast("showKillEnemyMsg", "Headshot! +"+rewardCoins+" coins");
				Messenger.Broadcast("PlayNiceSound");
			} else {
				Messenger<string>.Broadcast("showKillEnemyMsg", "+"+rewardCoins+" coins");
			}
			Messenger<float>.Broadcast("showEnemyBlood", 0f);
			Messenger.Broadcast("MoneyTakeSound");
			GameData.saveCoinCount(GameData.coinCount+rewardCoins);
			// Retagging removes this gunman from the "Gangsters" search below.
			this.gameObject.tag = "GangstersDeath";
			agent.Stop ();
			GameData.gCountKilled_DefaultMode++;
			
			// Releases this gunman's place in whichever shared counter matched its state.
			if (gState == GangsterStateSNew.Fighting || gState == GangsterStateSNew.Reload || gState == GangsterStateSNew.FindingPlayer) {
				hasFightingGCount--;
			} else if (gState == GangsterStateSNew.ReadyFight) {
				hasReadyFightGCount--;
			}
			
			gState = GangsterStateSNew.Die;
			
			GameObject[] gameObjects = GameObject.FindGameObjectsWithTag ("Gangsters");
			// When the last gunman dies, the next level starts after 2 s if the level quota is
			// met. Otherwise a new wave is requested.
			if (gameObjects.Length == 0) {
				if (GameData.gCountKilled_DefaultMode >= GameData.gCountOneLevel_DefaultMode) {
					Invoke("MakeNextLevel", 2.0f);
				} else {
					Messenger.Broadcast ("makeGangstersWaveDefaultMode");		
				}
			}
		}
	}
	
	private void MakeNextLevel() {
		Messenger.Broadcast ("makeGangstersLevel");
		Messenger.Broadcast ("PlayNextLevelSound");
	}
	
	private void makeNextCustom() {
		Messenger.Broadcast ("makeGangstersCustom");
		Messenger.Broadcast ("PlayNextLevelSound");
	}
	
	/// <summary>
	/// The counters are static and outlive instances, so they must be cleared between rounds.
	/// </summary>
	public static void ResetGangster() {
		hasFightingGCount = 0;
		hasReadyFightGCount = 0;
	}
}
