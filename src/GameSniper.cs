/*
 * Runs the play scene: it subscribes to the messenger events for starting a game, switching
 * weapons and failing a level, turns touch and mouse input into the press and release positions
 * that GameData's hit tests read, and spawns a medical pickup while the player is hurt. startGame
 * clears leftover enemies and pickups, moves the player to a random spawn point for the current
 * map, rebuilds the weapon and then asks for new enemies. A weapon swap instantiates a prefab from
 * weapons, names it "_Player" and destroys the old one, and the static player and playerController
 * fields track the current objects.
 */
using UnityEngine;
using System;

public enum CrossFireState {
	None,
	NO_CrossFire,
	CrossFire,
}

/// <summary>
/// Order must match GameData.guns, because switchWeapon casts an index straight to this enum. NULL
/// loads the last prefab without changing curSelectedGun or sending initPlay.
/// </summary>
public enum GUNS {
	Juji1,
	Juji2,
	Juji3,
	Juji4,
	Juji5,
	Jiqiang1,
	Jiqiang2,
	Grenades,
	DESERTEAGLE,
	NULL,
}

public class GameSniper : MonoBehaviour
{
	public static Transform player;
	
	public static Transform playerController;
	/// <summary>
	/// Captured during a weapon swap and reapplied in Update whenever the controller has to be
	/// found again.
	/// </summary>
	public Quaternion playerControllerRotation;
	
	public Transform medical;
	
	/// <summary>
	/// Zero means the timer has not started; MakeMedical sets it on the first gameplay frame.
	/// </summary>
	private float makeMedicalTime;
	private bool bMakeMedical;
	
	public static CrossFireState crossFireState = CrossFireState.None;
	
	public ParticleSystem fireEffectParticleSystem;

	public GameObject hitWallEffect;

	public GameObject
		bloodOutEffect;

	// Use this for initialization
	void Start ()
	{
		// When this check fails no listeners are registered, so startGame, switchWeapon and
		// FailLevel never run from messages.
		if (!U3dCallAndroid.isValidPackage ()) {
			return;
		}
		player = GameObject.Find ("_Player").transform;
		Messenger<int>.AddListener ("switchWeapon", switchWeapon);
		Messenger.AddListener ("startGame", startGame);
		Messenger.AddListener ("FailLevel", FailLevel);
		transform.position = Camera.mainCamera.transform.position;
	}
	
	// Update is called once per frame
	void Update ()
	{
		// A destroyed Transform tests as false in Unity, so these lines find the objects again
		// after they were replaced or missing.
		if (!playerController) {
			playerController = GameObject.Find ("PlayerController").transform;
			playerController.rotation = playerControllerRotation;
		}
		if (!player) {
			player = GameObject.Find ("_Player").transform;
			transform.position = Camera.mainCamera.transform.position;
		}
		UpDownPos ();
		MakeMedical ();
	}

	[HideInInspector]
	public static bool bswitchW;
	//切枪用到的各种枪
	public GameObject[] weapons;

	void GoBack ()
	{
	}

	//生命低于70时产生医疗箱
	private void MakeMedical ()
	{
		if (GameData.gameState != GameState.GAMEPLAY) {
			return;
		}
		if (makeMedicalTime == 0) {
			makeMedicalTime = Time.time;
		}
		//每隔10秒判断产生医疗箱
		if (Time.time - makeMedicalTime > 10) {
			if (UnityEngine.Random.Range (0, 10) > 5) {
				bMakeMedical = true;
			}
			makeMedicalTime = Time.time;
		}
		// An armed spawn waits until life is 70 or less but not zero, then creates at most one
		// pickup, none while one tagged Medical already exists, and the flag is cleared either
		// way.
		if (bMakeMedical && Player.lifeValue <= 70 && Player.lifeValue != 0) {//只产生一个
			GameObject goMedical = GameObject.FindGameObjectWithTag ("Medical");
			if (goMedical == null) {
				Transform goMedicalPos = GameObject.FindGameObjectWithTag ("MedicalPos" + GameData.curMap).transform;
				Instantiate (medical, goMedicalPos.position, goMedicalPos.rotation);
			}
			bMakeMedical = false;
		}
	}

	//用来判断按下和弹起的触摸点
	void UpDownPos ()
	{
		// A release clears the press position so buttons stop showing as pressed, and records
		// where it ended; when several touches change in one frame, the last one wins.
		for (int i = 0; i < Input.touchCount; ++i) {
			Touch touch = Input.GetTouch (i);
			if (touch.phase == TouchPhase.Began) {
				GameData.touchDownPosition = touch.position;
			} else if (touch.phase == TouchPhase.Ended) {
				GameData.touchDownPosition.x = GameData.touchDownPosition.y = 0;
				GameData.touchUpPosition = touch.position;
			}
		}
		//pc 鼠标事件
		if (Input.GetMouseButtonDown (0)) {
			GameData.touchDownPosition = Input.mousePosition;
		} else if (Input.GetMouseButtonUp (0)) {
			GameData.touchDownPosition.x = GameData.touchDownPosition.y = 0;
			GameData.touchUpPosition = Input.mousePosition;
		}
	}

	//切枪接口
	public void switchWeapon (int index)
	{
		bswitchW = true;
		// index must be valid both for weapons and for GameData's per-weapon arrays.
		GUNS gun = (GUNS)index;
		if (gun != GUNS.NULL) {
			GameData.curSelectedGun = index;
		}
		GameObject go = GameObject.Find ("_Player");
		playerController = GameObject.Find ("PlayerController").transform;
		Vector3 pos = playerController.eulerAngles;
		FingerEvent.xRotateValue = 0;
		FingerEvent.yRotateValue = 0;
		playerController.eulerAngles = pos;
		// The new weapon copies the old one's position and rotation; the old object was found by
		// name before the new one was also named "_Player", and is destroyed afterwards.
		GameObject newPlayer = Instantiate (weapons [index], player.position, player.rotation) as GameObject;
		newPlayer.name = "_Player";
		player = newPlayer.transform;
		playerControllerRotation = playerController.rotation;
		Destroy (go.gameObject);
		if (gun != GUNS.NULL) {
			newPlayer.BroadcastMessage ("initPlay");
		}

		#region 保证至少有一弹能用
		// An empty weapon with spare clips loads a full clip. Example: Juji1 with 0 loaded and 20
		// spare gets 15 rounds and 19 spare clips; the clip count is saved here, the loaded count
		// is not.
		if (GameData.gunBullets [GameData.curSelectedGun] == 0 && GameData.gunsBulletsClip [GameData.curSelectedGun] > 0) {
			GameData.gunBullets [GameData.curSelectedGun] = GameData.gunsBulletsPerClip [GameData.curSelectedGun];
			GameData.saveGunBulletsClip (GameData.curSelectedGun, GameData.gunsBulletsClip [GameData.curSelectedGun] - 1);
		}
		#endregion
		transform.position = Camera.mainCamera.transform.position;		
		bswitchW = false;
	}
	
	public void setPlayerPosition ()
	{
		GameObject[] gos = GameObject.FindGameObjectsWithTag ("PlayerPos" + GameData.curMap);
		// Needs at least one object tagged PlayerPos plus curMap; the integer Range excludes its
		// upper bound, so every tagged point can be chosen.
		GameObject pgo = gos [UnityEngine.Random.Range (0, gos.Length)];
		
		player.position = pgo.transform.position;
		player.rotation = pgo.transform.rotation;
		playerController.rotation = player.rotation;
	}
	
	//清除所有恐怖分子
	private void ClearGangsters ()
	{
		//归类清除
		GameObject[] gos = GameObject.FindGameObjectsWithTag ("GangstersDeath");
		foreach (GameObject go in gos) {
			Destroy (go.gameObject);
		}
		gos = GameObject.FindGameObjectsWithTag ("Gangsters");
		foreach (GameObject go in gos) {
			Destroy (go.gameObject);
		}
		gos = GameObject.FindGameObjectsWithTag ("Medical");
		foreach (GameObject go in gos) {
			Destroy (go.gameObject);
		}
	}
	
	//开始游戏
	private void startGame ()
	{
		ClearGangsters ();
		setPlayerPosition ();
		// The weapon is rebuilt after placement so the new prefab appears at the spawn point,
		// since it copies the current player's position.
		switchWeapon (GameData.curSelectedGun);
		Player.lifeValue = 100;
		Player.bGameOver = false;

		Messenger.Broadcast ("makeGangsters");
	}



	public void FailLevel ()
	{
		// Switching to NULL removes the active weapon before the failure message appears.
		Messenger<int>.Broadcast ("switchWeapon", (int)GUNS.NULL);
		if (GameData.curMode == GameMode.DefaultMode) {
			Messenger<string,int>.Broadcast ("PopMsg","Sorry! Past Level Failure.", 2);
		} else {
			Messenger<string,int>.Broadcast ("PopMsg","Sorry! You Lost.", 2);
		}
	}
	
	//广告加分
	public void AddPointsByAds(string coins)
	{
		// coins arrives as text and is parsed with int.Parse, which throws on non-numeric input
		// before anything is saved.
		GameData.saveCoinCount (GameData.coinCount + int.Parse (coins));
		Messenger<string>.Broadcast ("showMsg", "Get " + coins + " coins");
		Messenger.Broadcast("updateStoreData");
	}

	//支付加分
	public void AddPointsByPay (string coins)
	{
		// A payment also turns off ads, in addition to the coin credit.
		GameData.saveBRemoveAds (true);
		GameData.saveCoinCount (GameData.coinCount + int.Parse (coins));
		Messenger<string>.Broadcast ("showMsg", "Get " + coins + " coins");
		Messenger.Broadcast ("updateStoreData");
	}

	public void ExitGame (string str)
	{
		Application.Quit ();
	}

	//播放开火特效
	public void PlayFireEffect(Transform tran){

		// One particle system is moved to the muzzle and replayed for every shot, rather than a
		// new one being created.
		fireEffectParticleSystem.gameObject.transform.position = tran.position;
		fireEffectParticleSystem.gameObject.transform.rotation = tran.rotation;
		fireEffectParticleSystem.Play ();
	}

	//播放打在墙上的特效
	public void PlayHitWallEffect(Vector3 point){
		Instantiate(hitWallEffect,point,Camera.mainCamera.transform.rotation);
	}

	//播放血流出的特效
	public void PlayBloodOutEffect(Vector3 point){
		Instantiate(bloodOutEffect,point,Camera.mainCamera.transform.rotation);
	}
}
