/*
 * Runs the first-person player each frame while the game state is play. It applies gravity, moves
 * by joystick or WASD with a gun bob, and handles fire, reload and scope requests from static
 * button flags. Shooting is gated by enableShoot, which is cleared for draw, reload and scoped
 * shots. The child animation scripts set it again through setShoot, which also brings back a scope
 * that was dropped temporarily and refills the clip after a reload. A raycast from the arm texture
 * centre, or from the screen centre when scoped, routes hits by collider tag. initPlay must run
 * before Update, because it fetches the CharacterController and the scene objects.
 */
using UnityEngine;

public class Player : MonoBehaviour
{
	public GameObject[] armGuiTextureObjs;	//for audio for FPS arm
	/// <summary>
	/// These are static, so the arm textures are instantiated and scaled only once, however often
	/// initPlay runs.
	/// </summary>
	private static GUITexture	armGuiTextures0;
	private static GUITexture	armGuiTextures1;
	private float normalMoveSpeed = 5f;
	private float squatMoveSpeed = 2.5f;
	private float moveSpeed = 5f;	
	private float rotateValue = 10f;
	public Transform	shootPos;
	private Quaternion	lowerBodyDeltaRotation;
	private Quaternion	qq;
	private CharacterController cc;
	/// <summary>
	/// beginShootTime is the time of the last shot. It drives the fire rate and the arm texture
	/// swap.
	/// </summary>
	private float	 beginShootTime;
	private float	 beginFootStepTime;
	private float	 beginDoJump;
	/// <summary>
	/// moveArmDistance is the gun's current forward bob offset, between 0 and about 0.015.
	/// </summary>
	private float	 moveArmDistance;
	private RaycastHit	hit;
	public static float	ShootingInterval = 0.15f;	 
	
	private static GUITexture	fireButton;
	private static GUITexture 	reloadButton;
	private static GUITexture	sightButton;
	private Vector3		rotateVec3;
	private float		ccHeight;
	public	GameObject		playerController;
	public	GameObject		gunObject;
	private float			stepD = 0.04f;
	/// <summary>
	/// Life is static and shared with Medical; 100 is full.
	/// </summary>
	public	static	int			lifeValue = 100;
	private bool			enableShoot;
	private bool			bDraw;
	private bool			bPressed;
	private bool			bReload;
	public	bool			bSquat;
	public	LayerMask		layerMask;

	private	Vector3 		armVec3;
	private	Vector3			armSightVec3;
	public	static bool		bSight;
	private static GameObject		sightObject;
	private bool		bTmpSight;
	private GameObject	sniper;
	public static bool	bGameOver;
	public	static GameSniper	gameSniper;
	//button motion	
	public static bool bPressedFireBtn;
	public static bool bPressedReloadBtn;
	public static bool bPressedSightBtn;
	private static Joystick leftJoystick;
	public GameObject	bomb;
	void Awake()
	{
	}
	
	/// <summary>
	/// The inset is scaled to the screen. A square rect scales its height by xScale so it stays
	/// square: 100x100 with xScale 2 and yScale 1.5 becomes 200x200.
	/// </summary>
	private void	AdjustGuiTexture(GUITexture		guiTexture)
	{
		Rect tmpRect = guiTexture.pixelInset;
		if (tmpRect.width == tmpRect.height)
		{
			tmpRect.height *= AdjustGui.xScale;
		}
		else
		{
			tmpRect.height *= AdjustGui.yScale;
		}
		
		tmpRect.x *= AdjustGui.xScale;
		tmpRect.y*= AdjustGui.yScale;
		tmpRect.width *= AdjustGui.xScale;
		guiTexture.pixelInset = tmpRect;
	}
	
	public void initPlay()
	{

		if (!armGuiTextures0)
		{
			armGuiTextureObjs[0] = (GameObject)(Instantiate(armGuiTextureObjs[0]));
			armGuiTextures0 = armGuiTextureObjs[0].GetComponent<GUITexture>();
			AdjustGuiTexture(armGuiTextures0);
		}
		if (!armGuiTextures1)
		{
			armGuiTextureObjs[1] = (GameObject)(Instantiate(armGuiTextureObjs[1]));
			armGuiTextures1 = armGuiTextureObjs[1].GetComponent<GUITexture>();
			AdjustGuiTexture(armGuiTextures1);
		}
		
		// armVec3 is the pixel centre of the arm texture and aims unscoped shots. armSightVec3,
		// the screen centre, aims scoped shots.
		armVec3 = new Vector3(armGuiTextures0.pixelInset.x+armGuiTextures0.pixelInset.width*0.5f,armGuiTextures0.pixelInset.y+armGuiTextures0.pixelInset.height*0.5f,0f);
		armSightVec3.x = Screen.width*0.5f;
		armSightVec3.y = Screen.height*0.5f;
		armSightVec3.z = 0f;
		cc = GetComponent<CharacterController>();
		// ccHeight is the standing offset of the view object above the controller. DoNoHide uses
		// it to stand back up.
		ccHeight = playerController.transform.position.y - cc.transform.position.y;
		
		if (!leftJoystick)
		{
			leftJoystick = 	GameObject.Find("LeftJoystick").GetComponent<Joystick>();
		}
		
		if (!sightObject)
		{
			sightObject = GameObject.Find("Sight");
		}
		sightObject.SetActiveRecursively(false);
		if (!gameSniper)
		{
			gameSniper = GameObject.Find("GameSniper").GetComponent<GameSniper>();
		}
		enableShoot = false;
		// bDraw makes the next Update broadcast draw. enableShoot stays false until the draw clip
		// ends and setShoot(true) arrives.
		bDraw = true;
		bSight = false;
		BroadcastMessage("BoltpullSound");
	}
	
	/// <summary>
	/// GunAnim and SniperAnim call this through SendMessageUpwards when a blocking clip ends.
	/// </summary>
	public void setShoot(bool b)
	{
		enableShoot = b;
		if (bTmpSight)
		{
			bSight = true;
			switchSightOrNo();
			bTmpSight = false;
		}
		if (bReload)
		{				
			// A reload fills the magazine to the per-clip count and uses one spare clip, and the
			// leftover bullets are lost. For example, 3 left with a clip of 5 and 2 spares gives 5
			// bullets and 1 spare.
			GameData.gunBullets[GameData.curSelectedGun] = GameData.gunsBulletsPerClip[GameData.curSelectedGun];
			GameData.saveGunBulletsClip(GameData.curSelectedGun, GameData.gunsBulletsClip[GameData.curSelectedGun] - 1);
			Messenger.Broadcast("updatePlayData");
			bReload = false;
		}
	}
	
	public void	PlayerDie()
	{
		bGameOver = true;
		lifeValue = 0;
		Messenger <bool>.Broadcast("showGameOver",false);
	}
		
	private void Update ()
	{
		if (GameData.gameState != GameState.GAMEPLAY)
		{
			return;
		}
		
		// Simple gravity moves the controller down 5.1 units per second while it is airborne.
		if (!cc.isGrounded)
		{
			cc.Move(new Vector3(0f, -5.1f,0f) * Time.deltaTime);
		}
		
		if (!bSight)
		{
			showArm();
		}		

		if (bDraw)
		{
			BroadcastMessage("draw", SendMessageOptions.DontRequireReceiver);
			bDraw = false;
		}

		/*move*/
		if (Application.platform != RuntimePlatform.Android)
		{
			/*for editor*/
			if (Input.GetKey("w"))
			{
				// Keyboard keys write 0.5 joystick values so MovePlayer takes the same path. Only
				// one key counts per frame, in the order w, s, a, d.
				leftJoystick.position.x = 0;
				leftJoystick.position.y = 0.5f;
				MovePlayer();
			}
			else if(Input.GetKey("s"))
			{
				leftJoystick.position.x = 0;
				leftJoystick.position.y = -0.5f;
				MovePlayer();
			}
			else if(Input.GetKey("a"))
			{
				leftJoystick.position.x = -0.5f;
				leftJoystick.position.y = 0;
				MovePlayer();
			}
			else if(Input.GetKey("d"))
			{
				leftJoystick.position.x = 0.5f;
				leftJoystick.position.y = 0;
				MovePlayer();
			}
			else
			{
				moveSpeed = 0f;
				restoreMoveGuns();
			}
		}
		else
		{				
			MovePlayer();
		}
		
		
		// Fire takes priority, so reload and sight presses are not handled while fire is held.
		if (bPressedFireBtn)
		{
			shoot();
		}
		else
		if (bPressedReloadBtn)
		{
			ReloadGun(true);
			Messenger.Broadcast("updatePlayData");
			bPressedReloadBtn = false;
		}
		else
		if (bPressedSightBtn)
		{			
			Messenger.Broadcast("SwitchShotSound");
			// The scope toggles only for guns 0 to 4, and not while a temporary unscope is waiting
			// to be restored.
			if (isJuji() && !bTmpSight)
			{
				bSight = !bSight;
				switchSightOrNo();
			}
			
			bPressedSightBtn = false;
		}
	}
	
	public void	MovePlayer()
	{
		// The player does not move while GameSniper.bswitchW is set.
		if (GameSniper.bswitchW == true)
		{
			return;
		}

		Vector2 tvec2 = leftJoystick.position;
		// The dead zone is 0.15 on each axis.
		if (Mathf.Abs(tvec2.y) >= 0.15f || Mathf.Abs(tvec2.x )>= 0.15f)
		{
			MoveGuns();
			SpeedUp();
			// The direction is normalized, so the speed does not depend on how far the stick is
			// pushed: (0.3, 0.3) becomes a unit diagonal.
			Vector3 tempVec3 =  Vector3.forward * tvec2.y  + Vector3.right * tvec2.x;
			tempVec3.Normalize();			
			Vector3 speed = playerController.transform.TransformDirection(tempVec3);
			cc.Move(speed * Time.deltaTime * moveSpeed);
		}
		else
		{
			moveSpeed = 0f;
			restoreMoveGuns();
		}		
	}
	
	/// <summary>
	/// On scoped guns this drops the scope for a shot or reload animation and blocks firing.
	/// bTmpSight makes setShoot restore the scope afterwards.
	/// </summary>
	private void	DoTmpNoSight(bool reload = false)
	{
		if (isJuji() == true)
		{
			if (bSight)
			{
				bSight = false;
				switchSightOrNo();
				bTmpSight = true;
			}
			enableShoot = false;
		}
	}
	
	private	bool	isJuji()
	{
		return GameData.curSelectedGun <= (int)GUNS.Juji5;
	}
	
	private void	switchSightOrNo()
	{
		if (bSight)
		{
			GameObject tmpObject = GameObject.Find("CameraSight");
			// The camera takes its rotation from a marker object. The scoped field of view comes
			// from GameData, and unscoped is 60.
			Camera.mainCamera.transform.rotation=tmpObject.transform.rotation;
			Camera.mainCamera.fov = GameData.fov;
			sightObject.SetActiveRecursively(true);
			sniper = GameObject.Find("Sniper");
			sniper.SetActiveRecursively(false);
			armGuiTextures0.enabled = false;
			armGuiTextures1.enabled = false;
			enableShoot = !bReload;
		}
		else
		{
			GameObject tmpObject = GameObject.Find("CameraMain");
			Camera.mainCamera.transform.rotation=tmpObject.transform.rotation;
			Camera.mainCamera.fov = 60f;
			sightObject.SetActiveRecursively(false);
			// sniper is the object found when the scope was last entered.
			sniper.SetActiveRecursively(true);
		}
	}
	
	public	void	DoHide()
	{
		Vector3 pos = playerController.transform.position;		
		// Crouching lowers the view by 0.7. DoNoHide sets an absolute height from ccHeight, so
		// repeated crouches do not accumulate.
		pos.y -= 0.7f;
		playerController.transform.position = pos;
		moveSpeed = squatMoveSpeed;
		bSquat = true;
	}
	
	public	void	DoNoHide()
	{
		Vector3 pos = playerController.transform.position;		
		pos.y = cc.transform.position.y + ccHeight;
		playerController.transform.position = pos;
		moveSpeed = normalMoveSpeed;
		bSquat = false;
	}
	
	/// <summary>
	/// Returns true when a reload started or the gun dry-fired, which tells shoot to skip this
	/// frame, and false when nothing happened. With force, a reload starts with bullets left; without
	/// it, a reload happens only on an empty magazine.
	/// </summary>
	private bool	ReloadGun(bool force)
	{
		if (bReload)
		{
			return false;
		}
		if (force || GameData.gunBullets[GameData.curSelectedGun] == 0)
		{
			// A manual reload of a full magazine does nothing.
			if (force && GameData.gunBullets[GameData.curSelectedGun] == GameData.gunsBulletsPerClip[GameData.curSelectedGun])
			{
				return false;
			}
			if (GameData.gunsBulletsClip[GameData.curSelectedGun] > 0)
			{
				DoTmpNoSight(true);
				bReload = true;
				BroadcastMessage("reload", SendMessageOptions.DontRequireReceiver);
				BroadcastMessage("ClipSound", SendMessageOptions.DontRequireReceiver);
				enableShoot = false;
			}
			else
			{
				// With no spare clips, this raises dryFire; only the Desert Eagle also plays the
				// empty animation.
				Messenger.Broadcast("dryFire");
				if (GameData.curSelectedGun == (int)GUNS.DESERTEAGLE)
				{
					BroadcastMessage("shootEmpty", SendMessageOptions.DontRequireReceiver);
				}
			}
			return true;
		}
		return false;
	}
	
	private void	shoot()
	{
		if (!enableShoot)
		{
			return;
		}
		
		if (ReloadGun(false))
		{
			return;
		}
		// Fire rate: the Desert Eagle waits 0.25 seconds between shots and the other guns wait
		// ShootingInterval, 0.15 seconds.
		float differenceTime = Time.time - beginShootTime;
		if (GameData.curSelectedGun == (int)GUNS.DESERTEAGLE)
		{
			if (differenceTime >= 0.25f)
			{
				GameData.shootCount ++;
				SendMessage("ShootSound", SendMessageOptions.DontRequireReceiver);						
				doShoot();
				Messenger.Broadcast("updatePlayData");
			}
		}
		else
		{
			if (differenceTime >= ShootingInterval)
			{
				BroadcastMessage("ShootSound", SendMessageOptions.DontRequireReceiver);
				GameData.shootCount ++;
				doShoot();
				Messenger.Broadcast("updatePlayData");
			}
		}
	}
	
	private void	doShoot()
	{		
		GameData.gunBullets[GameData.curSelectedGun]--;
		
		beginShootTime = Time.time;
		// The grenade uses no raycast and throws 1.4 seconds later.
		if (GameData.curSelectedGun != (int)GUNS.Grenades)
		{
			// The muzzle flash plays only when unscoped.
			if (!bSight)
			{
				if(!shootPos)
				{
					shootPos = GameObject.Find("shootPos").transform;
				}	
				gameSniper.PlayFireEffect(shootPos);
			}
			
			Ray ray;
			if (bSight)
			{
				ray = Camera.mainCamera.ScreenPointToRay(armSightVec3);
			}
			else
			{
				ray = Camera.mainCamera.ScreenPointToRay(armVec3);
			}
			// Only the first collider in layerMask along the ray is hit.
			if (Physics.Raycast(ray, out hit, Mathf.Infinity, layerMask))
			{
				// Head hits pass true and body hits pass false to the gangster's ApplyDamage. Only
				// head hits add to headshots, and both add to shoothited.
				if (hit.collider.gameObject.tag == "GangsterHead")
				{
					gameSniper.PlayBloodOutEffect(hit.point);
					hit.collider.gameObject.SendMessageUpwards("ApplyDamage",  true);
					GameData.headshots ++;	
					GameData.shoothited ++;
				}
				else
				if (hit.collider.gameObject.tag == "GangsterBody")
				{
					gameSniper.PlayBloodOutEffect(hit.point);
					hit.collider.gameObject.SendMessageUpwards("ApplyDamage",  false);
					GameData.shoothited ++;
				}				
				else
				if (hit.collider.gameObject.tag == "Medical")
				{
					gameSniper.PlayHitWallEffect(hit.point);
					hit.collider.gameObject.SendMessage("ApplyDamage");
				}
				else
				{
					gameSniper.PlayHitWallEffect(hit.point);
				}
			}
			
			ShootSoundAndAnim();
		}
		else
		{//grenade bomb
			
			Invoke("ThrowBomb", 1.4f);
			// Firing stays off until SniperAnim's deploy clip ends and reports back.
			enableShoot = false;
			BroadcastMessage("shoot1",  SendMessageOptions.DontRequireReceiver);
		}
	}

	private void ShootSoundAndAnim()
	{
		// Scoped guns leave the scope for the shot animation, and setShoot restores it.
		DoTmpNoSight();
		BroadcastMessage("shoot1",  SendMessageOptions.DontRequireReceiver);
	}
	
	public void ApplyDamage(float lv)
	{
		if (bGameOver)
		{
			return;
		}
		// Damage is scaled by defensePowerxs, and the cast truncates: 25 at 0.5 takes 12.5, so
		// life goes from 100 to 87.
		float realDamage = lv*GameData.defensePowerxs;
		lifeValue = (int)(lifeValue - realDamage);
		// The blood effect still plays on the killing hit, and bGameOver blocks every later hit.
		if (lifeValue <= 0)
		{
			PlayerDie();
		}
		Vector3 tmpPos = transform.position;
		
		tmpPos.y = shootPos.position.y;
		tmpPos.x = shootPos.position.x;

		gameSniper.PlayBloodOutEffect(tmpPos);
		Messenger.Broadcast("updatePlayData");
	}
	
	//move arms to simulater go movement
	private void MoveGuns()
	{
		// The step is deltaTime times 0.04, clamped to 0.015 above 0.016. The gun moves forward
		// until the offset reaches 0.015, then back until it reaches 0.
		float d = Time.deltaTime * stepD;
		if (Mathf.Abs(d) > 0.016f)
		{
			if (d < 0) 
			{
				d = -0.015f;
			}
			else
			{
				d = 0.015f;
			}
		}
		
		moveArmDistance += d;
		gunObject.transform.Translate(Vector3.forward * d);
		
		if (moveArmDistance >= 0.015f)
		{
			stepD = -Mathf.Abs(stepD);
		}
		else if (moveArmDistance <= 0)
		{
			stepD = Mathf.Abs(stepD);
		}
	}
	
	private void	restoreMoveGuns()
	{
		// Undoes the whole bob offset in one step, so the gun returns to rest.
		if (moveArmDistance == 0)
		{
			return;
		}
		gunObject.transform.Translate(Vector3.forward * -moveArmDistance);
		moveArmDistance = 0f;
	}
	
	//because shoot_empty
	private	void	showArm()
	{
		// The second arm texture shows for 0.2 seconds after each shot.
		if (Time.time - beginShootTime >= 0.2f)
		{
			armGuiTextures1.enabled = false;
			armGuiTextures0.enabled = true;
		}
		else
		{
			armGuiTextures0.enabled = false;
			armGuiTextures1.enabled = true;
		}
	}
	
	private void	ThrowBomb()
	{
		GameObject	grenade = (GameObject)(Instantiate(bomb, shootPos.transform.position, Quaternion.identity));
		
		// The grenade is pushed with a force of 2500 along the player controller's forward
		// direction.
		grenade.rigidbody.AddForce(GameSniper.playerController.forward * 2500);
	}
	
	private void SpeedUp()
	{
		float realmoveSpeed;
		if (bSquat)
		{
			realmoveSpeed = squatMoveSpeed;
		}
		else
		{
			realmoveSpeed = normalMoveSpeed;
		}
		// Speed rises by 10 per second up to the target: 5 standing or 2.5 crouched. From 0,
		// reaching 5 takes about 0.5 seconds.
		if (moveSpeed >= realmoveSpeed)
		{
			moveSpeed = realmoveSpeed;
		}
		else
		{
			moveSpeed += Time.deltaTime * 10;
		}
	}
}
