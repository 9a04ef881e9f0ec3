// The engine's part of the game: builds in code what the Unity scene and its prefabs hold, with
// the names, tags, layers and inspector fields that the scripts look up. Art and sounds are
// blank placeholders.
using System.Linq;
using UnityEngine;

public static class Scene
{
	/// <summary>
	/// Layer numbers used as bits in raycast masks: player weapons mask out 1 &lt;&lt; 9 (512), and
	/// gangsters aim only at layers 0 and 9 (1 + 512 = 513), so their shots pass through gangster
	/// boxes on layer 8.
	/// </summary>
	public const int gangsterLayer = 8, playerLayer = 9;
	/// <summary>
	/// Every sprite that Sprite&lt;T&gt; makes shares this atlas; Build sets it before any panel is
	/// built.
	/// </summary>
	static UIAtlas atlas;

	/// <summary>
	/// Engine.LoadScene clears the old scene and calls Build with Awake held back, then wakes and
	/// starts whatever Build left in the scene.
	/// </summary>
	public static void Load () { Engine.LoadScene (Build); }

	/// <summary>
	/// The parent is set before localPosition, so x, y and z are offsets from the parent.
	/// </summary>
	static GameObject Obj (string name, GameObject parent = null, float x = 0, float y = 0, float z = 0)
	{
		GameObject go = new GameObject (name);
		if (parent != null) {
			go.transform.parent = parent.transform;
		}
		go.transform.localPosition = new Vector3 (x, y, z);
		return go;
	}

	/// <summary>
	/// Commands.Run finds buttons by name, and BackBtn, PlayBtn, ShopBtn and ShareBtn each occur on
	/// more than one panel.
	/// </summary>
	static GameObject Button (string name, GameObject parent, float x = 0, float y = 0)
	{
		GameObject go = Obj (name, parent, x, y);
		go.AddComponent<BtnClick> ();
		return go;
	}

	static UILabel Label (string name, GameObject parent) { return Obj (name, parent).AddComponent<UILabel> (); }

	/// <summary>
	/// Gives a UISprite, or a subclass such as UISlicedSprite, the shared atlas.
	/// </summary>
	static T Sprite<T> (string name, GameObject parent, float x = 0, float y = 0) where T : UISprite
	{
		T s = Obj (name, parent, x, y).AddComponent<T> ();
		s.atlas = atlas;
		return s;
	}

	/// <summary>
	/// Stores the start value and the object and method name that the slider reports to;
	/// BloodSlider passes a null receiver and an empty name.
	/// </summary>
	static UISlider Slider (string name, GameObject parent, GameObject receiver, string function, float value)
	{
		UISlider s = Obj (name, parent).AddComponent<UISlider> ();
		s.rawValue = value;
		s.eventReceiver = receiver;
		s.functionName = function;
		return s;
	}

	/// <summary>
	/// A named placeholder clip; Clips("die", 3) gives die1, die2 and die3.
	/// </summary>
	static AudioClip Clip (string name) { return new AudioClip { name = name }; }
	static AudioClip[] Clips (string name, int n) { return Enumerable.Range (1, n).Select (i => Clip (name + i)).ToArray (); }

	/// <summary>
	/// A collider box centred on the object; raycasts test only boxes, and a hit is told apart by
	/// its tag and layer, as head from body.
	/// </summary>
	static GameObject Box (string name, GameObject parent, string tag, int layer, Vector3 at, Vector3 size)
	{
		GameObject go = Obj (name, parent, at.x, at.y, at.z);
		go.tag = tag;
		go.layer = layer;
		go.AddComponent<BoxCollider> ().size = size;
		return go;
	}

	/// <summary>
	/// Order matters: the atlas comes before any sprite, and the Directional light comes before
	/// BuildStore, which finds it by name.
	/// </summary>
	static void Build ()
	{
		atlas = Engine.Asset (new GameObject ("Atlas")).AddComponent<UIAtlas> ();
		// The atlas knows only these sprite names.
		foreach (string n in new[] { "Level_Box1", "Level_Box2", "Level_Box3", "Level_Star", "Level_UnStar", "JuJi_01", "JuJi_02", "JuJi_03", "JuJi_04", "JuJi_05", "JiQiang_01", "JiQiang_02" }) {
			atlas.spriteList.Add (new UIAtlas.Sprite { name = n });
		}

		GameObject sniper = BuildGameSniper ();
		// The live player is a copy of the GUNS.NULL weapon, which has body, camera and points but
		// no arm or Player script; it is renamed _Player because Instantiate adds (Clone) to the
		// name.
		Object.Instantiate (sniper.GetComponent<GameSniper> ().weapons [(int)GUNS.NULL]).name = "_Player";
		Obj ("Directional light").AddComponent<Light> ();
		Obj ("LeftJoystick").AddComponent<Joystick> ();
		Obj ("Sight").AddComponent<GUITexture> ().pixelInset = new Rect (0, 0, Screen.width, Screen.height);

		ShowMessage show = Obj ("ShowMessage").AddComponent<ShowMessage> ();
		// The message label is a child UILabel, set in the field named guiText.
		show.guiText = Label ("MessageLabel", show.gameObject);

		GameObject store = BuildStore ();
		GameObject play = BuildPlay ();
		GameObject over = BuildGameOver (play);

		MenuSniperNew menu = Obj ("MenuSniperNew").AddComponent<MenuSniperNew> ();
		menu.menuObj = Obj ("MenuPanel", menu.gameObject);
		foreach (string n in new[] { "PlayBtn", "ShopBtn", "SettingBtn", "ShareBtn", "RateBtn", "ExitBtn" }) {
			Button (n, menu.menuObj);
		}
		// The menu gets the three panel roots, not the scripts' objects.
		menu.guiObjs = new[] { store, play, over };
	}

	/// <summary>
	/// One scene object carries GameData, GameSniper, both sound controllers, the gangster manager
	/// and the drag handler.
	/// </summary>
	static GameObject BuildGameSniper ()
	{
		GameObject go = Obj ("GameSniper");
		go.AddComponent<GameData> ();
		GameSniper gs = go.AddComponent<GameSniper> ();
		GameSoundController sc = go.AddComponent<GameSoundController> ();
		sc.button = Clip ("button");
		sc.dryFireClip = Clip ("dryFire");
		sc.dieClips = Clips ("die", 3);
		sc.Ak47Shoot = Clip ("Ak47Shoot");
		sc.Ak47clipin = Clip ("Ak47clipin");
		sc.Ak47clipout = Clip ("Ak47clipout");
		sc.Ak47boltpull = Clip ("Ak47boltpull");
		sc.Shoot = Clip ("m4a1Shoot");
		sc.clipin = Clip ("m4a1clipin");
		sc.clipout = Clip ("m4a1clipout");
		sc.boltpull = Clip ("m4a1boltpull");
		sc.drinkMedkit = Clip ("drinkMedkit");
		sc.moneyTake = Clip ("moneyTake");
		sc.switchShot = Clip ("switchShot");
		GameSoundController2 sc2 = go.AddComponent<GameSoundController2> ();
		sc2.nextWave = Clip ("nextWave");
		sc2.nextLevel = Clip ("nextLevel");
		sc2.hit = Clips ("hit", 2);
		sc2.radio = Clips ("radio", 2);
		sc2.menuSound = Clip ("menuSound");
		sc2.niceSound = Clips ("nice", 2);
		sc2.heart_beatSound = Clip ("heartBeat");
		go.AddComponent<GangsterManagerS> ().gangster = Gangster ();
		go.AddComponent<FingerEvent> ();

		gs.playerControllerRotation = Quaternion.identity;
		gs.fireEffectParticleSystem = Obj ("FireEffect").AddComponent<ParticleSystem> ();
		// The hit effects, medkit, arms and grenade become prefabs through Engine.Asset: they are
		// out of the scene, so they get no Update and no raycast reaches them until they are
		// copied; FireEffect above stays in the scene.
		gs.hitWallEffect = Engine.Asset (Obj ("HitWallEffect"));
		gs.bloodOutEffect = Engine.Asset (Obj ("BloodOutEffect"));
		// A medkit copy is on layer 0, inside the player's layerMask, with a half-metre box.
		GameObject medical = Box ("Medical", null, "Medical", 0, Vector3.zero, new Vector3 (0.5f, 0.5f, 0.5f));
		medical.AddComponent<Medical> ();
		gs.medical = Engine.Asset (medical).transform;
		// Both arm textures sit in a 200-pixel square at (300, 140) of the 800 by 480 design size
		// that AdjustGui scales from.
		GameObject[] arms = { Engine.Asset (Obj ("Arm")), Engine.Asset (Obj ("ArmShoot")) };
		foreach (GameObject arm in arms) {
			arm.AddComponent<GUITexture> ().pixelInset = new Rect (300, 140, 200, 200);
		}
		GameObject bomb = Engine.Asset (Obj ("Grenade"));
		bomb.AddComponent<Rigidbody> ();
		// One weapon prefab per GUNS value 0 to 9, indexed by (int)gun; all share these arm and
		// grenade prefabs, and copies of a weapon keep pointing at them because they are outside
		// its hierarchy.
		gs.weapons = Enumerable.Range (0, 10).Select (i => Weapon ((GUNS)i, arms, bomb)).ToArray ();
		return go;
	}

	// _Player → PlayerController → camera, CameraMain, CameraSight, Sniper → shootPos, towardto
	static GameObject Weapon (GUNS gun, GameObject[] arms, GameObject bomb)
	{
		// A 0.8 by 3.6 by 0.8 box on the player layer, centred on the root.
		GameObject root = Box ("_Player", null, "Player", playerLayer, Vector3.zero, new Vector3 (0.8f, 3.6f, 0.8f));
		root.AddComponent<CharacterController> ();
		// The camera and points ride 1.6 above the root.
		GameObject controller = Obj ("PlayerController", root, 0, 1.6f);
		GameObject camera = Obj ("Main Camera", controller);
		// Camera.mainCamera finds the live copy's camera by this tag.
		camera.tag = "MainCamera";
		camera.AddComponent<Camera> ();
		Obj ("CameraMain", controller);
		Obj ("CameraSight", controller);
		Obj ("towardto", controller, 0, -0.4f);
		// GUNS.NULL stops here, with no arm, Player or gun sounds.
		if (gun != GUNS.NULL) {
			GameObject arm = Obj ("Sniper", controller, 0.3f, -0.3f, 0.5f);
			arm.AddComponent<Animation> ();
			// Guns up to Juji5, and Grenades, use SniperAnim; every other gun uses GunAnim.
			bool sniperArm = gun <= GUNS.Juji5 || gun == GUNS.Grenades;
			if (sniperArm) {
				arm.AddComponent<SniperAnim> ();
			} else {
				arm.AddComponent<GunAnim> ();
			}
			Player player = root.AddComponent<Player> ();
			player.playerController = controller;
			player.gunObject = arm;
			player.shootPos = Obj ("shootPos", arm, 0, 0, 0.6f).transform;
			player.armGuiTextureObjs = arms;
			player.bomb = bomb;
			// Every layer but the player's, so the player's own box is skipped.
			player.layerMask = ~(1 << playerLayer);
			// Clip names come from the enum: GUNS.Juji5 gives Juji5Shoot, Juji5clipin and so on;
			// Grenades gets no sound controller.
			if (gun <= GUNS.Juji5) {
				Juji1SoundController s = root.AddComponent<Juji1SoundController> ();
				s.Shoot = Clip (gun + "Shoot");
				s.clipin = Clip (gun + "clipin");
				s.clipout = Clip (gun + "clipout");
				s.boltpull = Clip (gun + "boltpull");
			} else if (gun != GUNS.Grenades) {
				DeagleSoundController s = root.AddComponent<DeagleSoundController> ();
				s.Shoot = Clip (gun + "Shoot");
				s.clipin = Clip (gun + "clipin");
				s.clipout = Clip (gun + "clipout");
				s.boltpull = Clip (gun + "boltpull");
			}
		}
		return Engine.Asset (root);
	}

	static GameObject Gangster ()
	{
		GameObject root = Obj ("Gangster");
		root.tag = "Gangsters";
		root.AddComponent<Animation> ();
		root.AddComponent<NavMeshAgent> ();
		root.AddComponent<CharacterController> ();
		GangsterNew g = root.AddComponent<GangsterNew> ();
		root.AddComponent<GangsterAnimNew> ();
		root.AddComponent<GangsterSoundControllerNew> ();
		// Head and body boxes meet at 1.5 without overlapping: the body spans 0 to 1.5 and the
		// head 1.5 to 1.8, and the tag GangsterHead or GangsterBody tells a hit which one it
		// struck.
		g.headobj = Box ("Head", root, "GangsterHead", gangsterLayer, new Vector3 (0, 1.65f, 0), new Vector3 (0.3f, 0.3f, 0.3f)).transform;
		Box ("Body", root, "GangsterBody", gangsterLayer, new Vector3 (0, 0.75f, 0), new Vector3 (0.6f, 1.5f, 0.4f));
		g.fireEffect = Obj ("GangsterFireEffect", root, 0, 1.3f, 0.5f);
		g.fireEffect.AddComponent<ParticleSystem> ();
		// Both rifles sit at the same spot, each with a shoot point 0.5 ahead.
		g.ak47Obj = Obj ("AK47", root, 0.2f, 1.2f, 0.3f);
		g.ak47ShootPos = Obj ("AK47ShootPos", g.ak47Obj, 0, 0, 0.5f).transform;
		g.m4a1Obj = Obj ("M4A1", root, 0.2f, 1.2f, 0.3f);
		g.m4a1ShootPos = Obj ("M4A1ShootPos", g.m4a1Obj, 0, 0, 0.5f).transform;
		g.bfObj = Obj ("Bf", root);
		g.bfObj.AddComponent<Renderer> ();
		g.layerMask = (1 << 0) | (1 << playerLayer);
		return Engine.Asset (root);
	}

	// Map n: points tagged with the map's number, and walls around.
	static GameObject Map (int n)
	{
		GameObject map = Obj ("Map" + n);
		map.tag = "MAP";
		// Map(2) tags these PlayerPos2, and so on for every point; the three player spots lie at x
		// -5, 0 and 5, z -10.
		for (int i = 0; i < 3; i++) {
			Obj ("PlayerPos", map, -5 + 5 * i, 0, -10).tag = "PlayerPos" + n;
		}
		// Eight spots from x -14 to 14 in steps of 4, at z 15.
		for (int i = 0; i < 8; i++) {
			Obj ("GangstersPoint", map, -14 + 4 * i, 0, 15).tag = "GangstersPoint" + n;
		}
		for (int i = 0; i < 4; i++) {
			Obj ("GangstersHidePoint", map, -12 + 8 * i, 0, 25).tag = "GangstersHidePoint" + n;
		}
		// The n >= 2 test leaves map 1 with no top points.
		for (int i = 0; n >= 2 && i < 3; i++) {
			Obj ("GangstersTopPoint", map, -10 + 10 * i, 4, 20).tag = "GangstersTopPoint" + n;
		}
		Obj ("MedicalPos", map, 0, 0, -5).tag = "MedicalPos" + n;
		// Four 10-high walls close x -30 to 30 and z -20 to 35, around every point above.
		Box ("Wall", map, "Untagged", 0, new Vector3 (0, 5, 35), new Vector3 (80, 10, 1));
		Box ("Wall", map, "Untagged", 0, new Vector3 (0, 5, -20), new Vector3 (80, 10, 1));
		Box ("Wall", map, "Untagged", 0, new Vector3 (-30, 5, 0), new Vector3 (1, 10, 80));
		Box ("Wall", map, "Untagged", 0, new Vector3 (30, 5, 0), new Vector3 (1, 10, 80));
		return Engine.Asset (map);
	}

	static GameObject BuildStore ()
	{
		// Every store page hangs under StorePanel: levels, settings, shop and weapons.
		StoreSniperNew s = Obj ("StoreSniperNew").AddComponent<StoreSniperNew> ();
		s.storeObj = Obj ("StorePanel", s.gameObject);
		foreach (string n in new[] { "LlBtn", "CoinsBtn", "SettingsBtn", "WeaponsBtn", "BackBtn" }) {
			Button (n, s.storeObj);
		}
		s.coins = Label ("Coins", s.storeObj);
		s.dLight = GameObject.Find ("Directional light").GetComponent<Light> ();
		// Map 1 has its own skybox; maps 2 and 3 share one.
		s.map1Skybox = new Material { name = "Skybox1" };
		s.map23Skybox = new Material { name = "Skybox23" };
		s.maps = new[] { Map (1), Map (2), Map (3) };

		LevelSniper l = Obj ("LevelSniper").AddComponent<LevelSniper> ();
		s.levelObj = Obj ("LevelPanel", s.storeObj);
		l.levels = new GameObject[18];
		l.stars = new GameObject[18];
		l.levelsNum = new UILabel[18];
		// Eighteen level buttons in a 6 by 3 grid: level 8 (i = 7) sits at (1, 1), and each has a
		// box sprite, a number label and a Stars holder of three stars.
		for (int i = 0; i < 18; i++) {
			l.levels [i] = Button ("Level" + (i + 1), s.levelObj, i % 6, i / 6);
			Sprite<UISlicedSprite> ("Box", l.levels [i]);
			l.levelsNum [i] = Label ("Level" + (i + 1) + "Num", l.levels [i]);
			l.stars [i] = Obj ("Stars", l.levels [i]);
			for (int j = 0; j < 3; j++) {
				Sprite<UISprite> ("Star" + (j + 1), l.stars [i]);
			}
		}
		foreach (string n in new[] { "NextBtn", "PreBtn", "Map1Btn", "Map2Btn", "Map3Btn", "PlayBtn" }) {
			Button (n, s.levelObj);
		}
		// Three map pictures at x 10, 20 and 30; MapSelected starts over the first.
		s.mapss = Enumerable.Range (1, 3).Select (i => Sprite<UISlicedSprite> ("Map" + i + "Pic", s.levelObj, 10 * i, 10)).ToArray ();
		s.mapSelected = Obj ("MapSelected", s.levelObj, 10, 10);

		s.settingObj = Obj ("SettingPanel", s.storeObj);
		Button ("Upgrade", s.settingObj);
		// The input's text lives in its child label, which the type command writes: "type
		// DefenseInput 5" sets DefenseInputLabel to 5.
		s.defenseCount = Obj ("DefenseInput", s.settingObj).AddComponent<UIInput> ();
		s.defenseCount.label = Label ("DefenseInputLabel", s.defenseCount.gameObject);
		s.defense = Label ("Defense", s.settingObj);
		s.needCoins = Label ("NeedCoins", s.settingObj);
		// Starts at 1 and reports OnSensitivity to the store script's object.
		s.sensitivity = Slider ("SensitivitySlider", s.settingObj, s.gameObject, "OnSensitivity", 1);
		s.sensitivityLabel = Label ("SensitivityLabel", s.settingObj);

		s.shopObj = Obj ("ShopPanel", s.storeObj);
		Button ("FreeCoinsBtn", s.shopObj);
		Button ("PayCoinsBtn", s.shopObj);

		WeaponSniperNew w = Obj ("WeaponSniperNew").AddComponent<WeaponSniperNew> ();
		s.weaponObj = Obj ("WeaponPanel", s.storeObj);
		// Seven weapon buttons whose x cycles 0, 10, 20, so WeaponW4 is at 0 again; all are at y
		// 20.
		w.weaponsObjs = Enumerable.Range (1, 7).Select (i => Button ("WeaponW" + i, s.weaponObj, (i - 1) % 3 * 10, 20)).ToArray ();
		foreach (string n in new[] { "W_Next", "W_Pre", "BuyBullet", "UnlockBtn" }) {
			Button (n, s.weaponObj);
		}
		w.curPageLable = Label ("Page", s.weaponObj);
		w.weaponSS = Sprite<UISlicedSprite> ("WeaponPic", s.weaponObj);
		w.bulletPriceBg = Obj ("BulletPriceBg", s.weaponObj);
		w.bulletPrice = Label ("BulletPrice", s.weaponObj);
		w.unlockPriceBg = Obj ("UnlockPriceBg", s.weaponObj);
		w.unlockPrice = Label ("UnlockPrice", s.weaponObj);
		w.selectedKK = Obj ("SelectedFrame", s.weaponObj);
		w.dmgs = Enumerable.Range (1, 5).Select (i => Obj ("Dmg" + i, s.weaponObj)).ToArray ();
		w.frates = Enumerable.Range (1, 5).Select (i => Obj ("Frate" + i, s.weaponObj)).ToArray ();
		w.bulletCount = Enumerable.Range (1, 3).Select (i => Label ("ClipCount" + i, s.weaponObj)).ToArray ();
		w.locks = Enumerable.Range (1, 3).Select (i => Obj ("Lock" + i, s.weaponObj)).ToArray ();
		// The weapon page writes the store's own Coins label, not a copy.
		w.coins = s.coins;
		return s.storeObj;
	}

	static GameObject BuildPlay ()
	{
		PlaySniperNew p = Obj ("PlaySniperNew").AddComponent<PlaySniperNew> ();
		p.playObj = Obj ("PlayPanel", p.gameObject);
		// FireBtn gets FireBtnClick instead of BtnClick.
		Obj ("FireBtn", p.playObj).AddComponent<FireBtnClick> ();
		foreach (string n in new[] { "ReloadBtn", "SlightBtn", "ClipBtn", "MedicalBtn", "GenageBtn" }) {
			Button (n, p.playObj);
		}
		p.backObj = Button ("BackBtn", p.playObj);
		p.switchObj = Button ("SwitchBtn", p.playObj);
		p.hideObj = Button ("HideBtn", p.playObj);
		p.nohideObj = Button ("ShootBtn", p.playObj);
		// Zoom starts at 0.5 and reports DoCameraFovS to the play script's object.
		p.cameraFovS = Slider ("ZoomSlider", p.playObj, p.gameObject, "DoCameraFovS", 0.5f);
		p.gunClip = Label ("GunClip", p.playObj);
		p.medicalCount = Label ("MedicalCount", p.playObj);
		p.coinsCount = Label ("CoinsCount", p.playObj);
		p.bloodValue = Slider ("BloodSlider", p.playObj, null, "", 1);
		p.bloodV = Label ("Life", p.playObj);
		p.gCount = Label ("Grenades", p.playObj);
		p.medicalSS = Sprite<UISlicedSprite> ("MedicalSS", p.playObj);
		p.clipSS = Sprite<UISlicedSprite> ("ClipSS", p.playObj);
		p.gSS = Sprite<UISlicedSprite> ("GrenadeSS", p.playObj);
		return p.playObj;
	}

	static GameObject BuildGameOver (GameObject play)
	{
		GameOverSniper o = Obj ("GameOverSniper").AddComponent<GameOverSniper> ();
		o.gameOverObj = Obj ("GameOverPanel", o.gameObject);
		o.kills = Label ("Kills", o.gameOverObj);
		o.headShots = Label ("HeadShots", o.gameOverObj);
		o.result = Label ("Result", o.gameOverObj);
		o.level = Label ("Level", o.gameOverObj);
		o.stars = Enumerable.Range (1, 3).Select (i => Sprite<UISprite> ("Star" + i, o.gameOverObj)).ToArray ();
		o.nextLevel = Button ("NextLevelBtn", o.gameOverObj);
		foreach (string n in new[] { "RestartBtn", "ShopBtn", "ShareBtn" }) {
			Button (n, o.gameOverObj);
		}
		// The game-over script keeps the play panel.
		o.playObj = play;
		return o.gameOverObj;
	}
}
