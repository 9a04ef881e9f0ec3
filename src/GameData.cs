/*
 * Holds the game's shared settings and progress in static fields and mirrors the persistent ones
 * into PreviewLabs.PlayerPrefs. When the component starts, initData walks each stored value: a
 * missing key is seeded from the field's default, and an existing key overwrites the field, so the
 * fields reflect saved progress only after Start has run. Each save method writes one key, updates
 * the matching field and flushes straight away. The per-weapon arrays are parallel and indexed
 * like guns and the GUNS enum, and the touch helpers read press and release positions that
 * GameSniper.UpDownPos stores each frame.
 */
using System;
using UnityEngine;

/// <summary>
/// Phase the game is in, held in gameState; it starts at GAMEMENU, and GameSniper.MakeMedical only
/// acts during GAMEPLAY.
/// </summary>
public enum GameState {
	GAMEMENU,
	GAMEPLAY,
	GAMESWITCHWEAPONS,
	GAMESETTING,
	GAMESHOP,
	GAMESTORE,
	GAMELEVEL,
	GAMEOVER,
}

/// <summary>
/// Its integer value is what saveGameMode and initData store under modeStr.
/// </summary>
public enum GameMode {
	DefaultMode,
}

public class GameData : MonoBehaviour
{
	void Start ()
	{
		initData ();
	}

	public const float EnemyShootPlayerDistance = 20;
	public const float fireInterval = 0.5f;
	public const float xWidth = 125;
	public const float yHeight = 143;
	public static float leiDaWidth = 154;
	public static bool isSound = true;//是否有声效
	public static bool bCh = false;
	public static GameState gameState = GameState.GAMEMENU;
	public static Vector2 touchDownPosition;
	public static Vector2 touchUpPosition;
	/// <summary>
	/// Press state shared by both hit-test helpers: bPressed marks that a texture is highlighted,
	/// preC holds its colour from before the press, and pressedGuiTexture is the one whose colour
	/// must be restored, so only one pressed texture is tracked at a time.
	/// </summary>
	private static bool bPressed = false;
	private static Color preC;
	private static GUITexture pressedGuiTexture;
	
	/// <summary>
	/// The position in guns links every per-weapon array below and matches the GUNS enum order. The
	/// names also serve as PlayerPrefs keys: the bare name for spare clips, a "G" suffix for loaded
	/// rounds and an "A" suffix for the activation flag.
	/// </summary>
	public static string[] guns = {"Juji1", "Juji2", "Juji3", "Juji4", "Juji5", "Jiqiang1", "Jiqiang2", "Grenades", "DESERTEAGLE", "NULL"};
	/// <summary>
	/// Spare clips per weapon; GameSniper.switchWeapon spends one to refill a weapon that has no
	/// rounds loaded.
	/// </summary>
	public static int[] gunsBulletsClip = {20, 20, 20, 20, 20, 20, 20, 5, 0, 0};
	/// <summary>
	/// Rounds currently loaded; all start at zero, so on first launch the first switch to a weapon
	/// with a spare clip loads a full clip.
	/// </summary>
	public static int[] gunBullets = new int[10];
	public static int[] gunsBulletsPerClip = {15, 15, 15, 15, 15, 30, 30, 5, 15, 0};
	public static float[] gunsAttackPower = {100, 120, 130, 130, 150, 50, 50, 1000, 50, 0};
	public static int[] gunsBulletsPrice = {100, 100, 100, 100, 100, 70, 70, 400, 50, 0};
	public static int[] gunsPrice = {8000, 10000, 12000, 13000, 14000, 10000, 10000, 1000, 1000, 0};
	public static bool[] gunBActivate = {false, true, false, false, false, true, false, true, true, true};
	//射击频率
	public static int[] FRATES = {2, 3, 4, 5, 5, 5, 5, 0, 0, 0};
	public static int[] DMGS = {1, 2, 3, 4, 5, 1, 1, 0, 0, 0};

	/// <summary>
	/// Starting balance, used only when no coin key has been stored yet.
	/// </summary>
	public static int coinCount = 4000;
	private static string coinCountStr = "coinCount";
	private static string rewardCoinsStr = "rewardCoins";
	public static int defensePower = 0;
	public static string defensePowerStr = "defensePower";
	/// <summary>
	/// Derived, never stored: 1 / (defensePower * 0.0001 + 1), floored at 0.3. For example 5000
	/// gives 1 / 1.5, about 0.667, and any value from 23334 upward hits the floor.
	/// </summary>
	public static float defensePowerxs;
	public static float terroristsIntelligent = 0.5f; //智能值越大敌人子弹攻击越准
	public static string terroristsIntelligentStr = "terroristsIntelligent";
	//------------------------------------------------------------------
	public static int curSelectedGun = 1;
	public static string curSelectedJiQiangStr = "curSelectedJiQiang";
	public static int curSelectedJiQiang = 5;
	public static int curSelectedAwp = 1;
	public static string curSelectedAwpStr = "curSelectedAWP";
	public static float sensitivityValue = 0.18f;//灵敏度
	public static string sensitivityValueStr = "sensitivityValue";
	public static long preTime = 0;
	public static int gangsterMinCount = 8;
	public static int gangsterMaxCount = 100;
	
	public static string packageName = "com.ixdanex.sniper";

	public static string enterNumbers = "Please Input Number!";
	public static string noCoins = "There is not enough coins.";
	public static string buySuccess = "Buy success, Spend $ Coins.";
	public static string greaterZero = "Please input greater than 0";
	
	public static GameMode curMode = GameMode.DefaultMode;
	public static string modeStr = "GameMode";
	/// <summary>
	/// Level reached on each map: the three MAP fields come from the keys level_DefaultMode1 to
	/// level_DefaultMode3, while level_DefaultMode2 follows whichever map was last saved, or map 1
	/// after loading.
	/// </summary>
	public static int levelSelected_DefaultMode = 1;
	public static int level_DefaultMode2 = 1;
	public static string level_DefaultModeStr = "level_DefaultMode";
	public static int level_DefaultMode_MAP1 = 1;
	public static int level_DefaultMode_MAP2 = 1;
	public static int level_DefaultMode_MAP3 = 1;
	public static int gCountOneWave_DefaultMode = 3;
	public static int gCountOneLevel_DefaultMode = 6;
	public static int gCountKilled_DefaultMode = 0;
	public static int gCount_CustomMode = 10;
	public static string gCountCustomModeStr = "GCountCustomMode";
	public static int gCountOneWave_CustomMode = 5;
	public static int gCountKilled_CustomMode = 0;
	public static bool bLookDownMap = true;
	
	/// <summary>
	/// Map number used to build star keys, level keys and the MedicalPos and PlayerPos tags; it is
	/// not persisted, and saveLevelDefaultMode only has per-map fields for 1, 2 and 3.
	/// </summary>
	public static int curMap = 3;
	//--------------------------------------fov----------------------------------
	public static float fov = 30;
	public static float fovmin = 5;
	public static float fovmax = 50;
	public static string medical = "medical";
	public static int medicalPrice = 90;
	public static int medicalCount = 5;
	public static bool bRemoveAds = false;
	public static string bRemoveAdsStr = "bRemoveAds";
	public static int rateCount = 0;
	public static string rateCountStr = "rateCount";
	public static int kills = 0;
	public static int headshots = 0;
	public static int shootCount = 1;
	public static int shoothited = 0;
	
	/// <summary>
	/// Both comparisons are inclusive, so a point exactly on an edge, such as x equal to rect.x +
	/// rect.width, counts as inside.
	/// </summary>
	public static bool inRect (Vector2 pos, Rect rect)
	{
		if (pos.x >= rect.x && pos.x <= rect.x + rect.width && pos.y >= rect.y && pos.y <= rect.y + rect.height) {
			return true;
		} else {
			return false;
		}	
	}

	//判断guitexture是否按下，参数：背景、guitexture
	public static bool hitGuiTextureBg (GUITexture guiTexturebg, GUITexture guiTexture)
	{
		//按下时，显示图片
		if (guiTexturebg.HitTest (touchDownPosition) && guiTexture.gameObject.active) {
			//记录原来背景颜色
			if (!bPressed) {
				// The colour is captured only on the first frame of a press; later frames have
				// already brightened the texture and would otherwise overwrite the colour to
				// restore.
				preC = guiTexturebg.color;
				pressedGuiTexture = guiTexturebg;
			} 

			// The background and the icon get the same brightened colour, keeping the background's
			// alpha.
			Color c1 = guiTexturebg.color;
			c1.r = c1.g = c1.b = 255;
			guiTexturebg.color = c1;			
			guiTexture.color = c1;
			bPressed = true;
		} else if (bPressed && pressedGuiTexture == guiTexturebg) {
			//恢复
			guiTexturebg.color = preC;
			// Runs once the press has left this background or the icon is inactive; comparing with
			// pressedGuiTexture keeps one button from restoring another's colour. The icon gets
			// the background's saved colour, not its own.
			guiTexture.color = preC;
			bPressed = false;
		}
		
		// A click counts only when the release point lies on the background; zeroing
		// touchUpPosition consumes the release so later calls don't report it again.
		if (guiTexturebg.HitTest (touchUpPosition) && guiTexture.gameObject.active) {
			touchUpPosition.x = touchUpPosition.y = 0;
			return true;
		} else {
			return false;
		}
	}

	//判断guitexture是否按下，参数：guitexture
	public static bool hitGuiTexture (GUITexture guiTexture)
	{	
		// Same press, restore and release steps as hitGuiTextureBg, applied to a single texture
		// that is both hit area and image.
		if (guiTexture.HitTest (touchDownPosition) && guiTexture.gameObject.active) {
			if (!bPressed) {
				preC = guiTexture.color;
				pressedGuiTexture = guiTexture;
			} 

			Color c1 = guiTexture.color;
			c1.r = c1.g = c1.b = 255;
			guiTexture.color = c1;			
			bPressed = true;
		} else if (bPressed && pressedGuiTexture == guiTexture) {
			guiTexture.color = preC;
			bPressed = false;
		}
		
		if (guiTexture.HitTest (touchUpPosition) && guiTexture.gameObject.active) {
			touchUpPosition.x = touchUpPosition.y = 0;
			return true;
		} else {
			return false;
		}
	}
	
	/// <summary>
	/// Buy, the reward check in initData and the GameSniper payment handlers all change coins
	/// through here.
	/// </summary>
	public static void saveCoinCount (int cc)
	{
		PreviewLabs.PlayerPrefs.SetInt (coinCountStr, cc);
		coinCount = cc;
		FlushAllData ();
	}
	
	public static void saveGunBulletsClip (int gunIndex, int gb)
	{
		// The key is the weapon's name, so gunIndex must lie within the guns array.
		PreviewLabs.PlayerPrefs.SetInt (guns [gunIndex], gb);
		gunsBulletsClip [gunIndex] = gb;
		FlushAllData ();
	}
    //保存枪线弹夹数 目前用这种，当当前子弹数是0时，才自动上弹
	public static void saveGunBullets ()
	{
		// No value is passed in: the caller must update gunBullets for the selected weapon first,
		// and only that weapon's count is written.
		PreviewLabs.PlayerPrefs.SetInt (guns [curSelectedGun] + "G", gunBullets [curSelectedGun]);
		FlushAllData ();
	}
	
	public static void saveMedical (int mm)
	{
		PreviewLabs.PlayerPrefs.SetInt (medical, mm);
		medicalCount = mm;
		FlushAllData ();
	}
	
	public static void saveDefensePower (int dp)
	{
		PreviewLabs.PlayerPrefs.SetInt (defensePowerStr, dp);
		defensePower = dp;
		// Same multiplier and floor as in initData; see defensePowerxs.
		defensePowerxs = 1 / (defensePower * 0.0001f + 1);
		if (defensePowerxs <= 0.3f) {
			defensePowerxs = 0.3f;
		}
		FlushAllData ();
	}

	public static void saveTerroristsIntelligent (float ti)
	{
		PreviewLabs.PlayerPrefs.SetFloat (terroristsIntelligentStr, ti);
		terroristsIntelligent = ti;
		FlushAllData ();
	}

	public static void saveCurSelectedJiQiang (int sg)
	{
		PreviewLabs.PlayerPrefs.SetInt (curSelectedJiQiangStr, sg);
		curSelectedJiQiang = sg;
		FlushAllData ();
	}
	
	public static void saveCurSelectedAwp (int sa)
	{
		PreviewLabs.PlayerPrefs.SetInt (curSelectedAwpStr, sa);
		curSelectedAwp= sa;
		FlushAllData ();
	}
	
	public static void saveSensitivityValue (float sv)
	{
		PreviewLabs.PlayerPrefs.SetFloat (sensitivityValueStr, sv);
		sensitivityValue = sv;
		FlushAllData ();
	}
	
	public static void saveGunBActivate (int index, bool gb)
	{
		PreviewLabs.PlayerPrefs.SetBool (guns [index] + "A", gb);
		gunBActivate [index] = gb;
		FlushAllData ();		
	}

	//============================第几关星状态=================================
	public static void saveStars (int levels, int stars)
	{
		// Keeps the best result: a lower star count than the stored one is ignored, an equal or
		// higher one is written. Keys join curMap and the level, so map 3, level 4 gives
		// "Stars3MAP4", and curMap must be set before calling.
		int preStars = getStars (levels);
		if (preStars > stars) {
			return;
		}
		PreviewLabs.PlayerPrefs.SetInt ("Stars" + curMap + "MAP" + levels, stars);
		FlushAllData ();
	}
	//=========================================================================
	//获取各关星数
	public static int getStars (int levels)
	{
		// Reads the key saveStars writes, so the answer depends on the current curMap.
		return PreviewLabs.PlayerPrefs.GetInt ("Stars" + curMap + "MAP" + levels);
	}
	
	//保存所有数据
	public static void FlushAllData ()
	{
		// Every save method ends here, so each change is flushed at once instead of being batched.
		PreviewLabs.PlayerPrefs.Flush ();
	}

	//读取数据
	public void initData ()
	{
		//gunsBulletsClip
		for (int i = 0; i < gunsBulletsClip.Length; i++) {
			// Every block in initData follows this pattern: a missing key is seeded from the
			// field's default, an existing key replaces the field. The array defaults above
			// therefore only take effect on first launch.
			if (!PreviewLabs.PlayerPrefs.HasKey (guns [i])) {
				PreviewLabs.PlayerPrefs.SetInt (guns [i], gunsBulletsClip [i]);
			} else {
				gunsBulletsClip [i] = PreviewLabs.PlayerPrefs.GetInt (guns [i]);
			}
		}
		//gunsBulletsPerClip
		for (int i = 0; i < gunBullets.Length; i++) {
			// On first launch this stores zero for every weapon, since gunBullets starts empty.
			if (!PreviewLabs.PlayerPrefs.HasKey (guns [i] + "G")) {
				PreviewLabs.PlayerPrefs.SetInt (guns [i] + "G", gunBullets [i]);
			} else {
				gunBullets [i] = PreviewLabs.PlayerPrefs.GetInt (guns [i] + "G");
			}
		}
		//gunBActivate
		for (int i = 0; i < gunBActivate.Length; i++) {
			if (!PreviewLabs.PlayerPrefs.HasKey (guns [i] + "A")) {
				PreviewLabs.PlayerPrefs.SetBool (guns [i] + "A", gunBActivate [i]);
			} else {
				gunBActivate [i] = PreviewLabs.PlayerPrefs.GetBool (guns [i] + "A");
			}	
		}
		//coinCount
		if (!PreviewLabs.PlayerPrefs.HasKey (coinCountStr)) {
			PreviewLabs.PlayerPrefs.SetInt (coinCountStr, coinCount);
		} else {
			coinCount = PreviewLabs.PlayerPrefs.GetInt (coinCountStr);
		}
		//defensePower
		if (!PreviewLabs.PlayerPrefs.HasKey (defensePowerStr)) {
			PreviewLabs.PlayerPrefs.SetInt (defensePowerStr, defensePower);
		} else {
			defensePower = PreviewLabs.PlayerPrefs.GetInt (defensePowerStr);
		}	
		// Recomputed after loading because defensePowerxs itself is never stored.
		defensePowerxs = 1 / (defensePower * 0.0001f + 1);
		if (defensePowerxs <= 0.3f) {
			defensePowerxs = 0.3f;
		}

		//terroristsIntelligent
		if (!PreviewLabs.PlayerPrefs.HasKey (terroristsIntelligentStr)) {
			PreviewLabs.PlayerPrefs.SetFloat (terroristsIntelligentStr, terroristsIntelligent);
		} else {
			terroristsIntelligent = PreviewLabs.PlayerPrefs.GetFloat (terroristsIntelligentStr);
		}		
		//curSelectedJiQiang
		if (!PreviewLabs.PlayerPrefs.HasKey (curSelectedJiQiangStr)) {
			PreviewLabs.PlayerPrefs.SetInt (curSelectedJiQiangStr, curSelectedJiQiang);
		} else {
			curSelectedJiQiang = PreviewLabs.PlayerPrefs.GetInt (curSelectedJiQiangStr);
		}
		//curSelectedAwp
		if (!PreviewLabs.PlayerPrefs.HasKey (curSelectedAwpStr)) {
			PreviewLabs.PlayerPrefs.SetInt (curSelectedAwpStr, curSelectedAwp);
		} else {
			curSelectedAwp = PreviewLabs.PlayerPrefs.GetInt (curSelectedAwpStr);
		}
		// The starting weapon is the saved curSelectedAwp; curSelectedJiQiang is loaded but does
		// not change the selection.
		curSelectedGun = curSelectedAwp;
		//sensitivityValue
		if (!PreviewLabs.PlayerPrefs.HasKey (sensitivityValueStr)) {
			PreviewLabs.PlayerPrefs.SetFloat (sensitivityValueStr, sensitivityValue);
		} else {
			sensitivityValue = PreviewLabs.PlayerPrefs.GetFloat (sensitivityValueStr);
		}
		//medicalCount
		if (!PreviewLabs.PlayerPrefs.HasKey (medical)) {
			PreviewLabs.PlayerPrefs.SetInt (medical, medicalCount);
		} else {
			medicalCount = PreviewLabs.PlayerPrefs.GetInt (medical);
		}
		//curMode
		if (!PreviewLabs.PlayerPrefs.HasKey (modeStr)) {
			PreviewLabs.PlayerPrefs.SetInt (modeStr, (int)curMode);
		} else {
			// The stored integer is cast straight back to GameMode.
			curMode = (GameMode)PreviewLabs.PlayerPrefs.GetInt (modeStr);
		}
		//gCount_CustomMode
		if (!PreviewLabs.PlayerPrefs.HasKey (gCountCustomModeStr)) {
			PreviewLabs.PlayerPrefs.SetInt (gCountCustomModeStr, gCount_CustomMode);
		} else {
			gCount_CustomMode = PreviewLabs.PlayerPrefs.GetInt (gCountCustomModeStr);
		}
		//bRemoveAds
		if (!PreviewLabs.PlayerPrefs.HasKey (bRemoveAdsStr)) {
			PreviewLabs.PlayerPrefs.SetBool (bRemoveAdsStr, bRemoveAds);
		} else {
			bRemoveAds = PreviewLabs.PlayerPrefs.GetBool (bRemoveAdsStr);
		}
		//rewardCoins
		if (!PreviewLabs.PlayerPrefs.HasKey (rewardCoinsStr)) {
			// On first launch this only stamps the current time for the reward check.
			PreviewLabs.PlayerPrefs.SetLong (rewardCoinsStr, currentTimeMillis ());
		} else {
			long preTime = PreviewLabs.PlayerPrefs.GetLong (rewardCoinsStr);
			// 240 * 60 * 1000 is 14,400,000 ms, four hours. After that, a balance of 400 coins or
			// less earns 1000 coins; a larger balance earns nothing.
			if (currentTimeMillis () - preTime > 240 * 60 * 1000) {
				if (coinCount <= 400) {
					int rewardCoins = 1000;
					saveCoinCount (coinCount + rewardCoins);
					Messenger<string>.Broadcast ("showMsg", "Reward " + rewardCoins + " coins");
				}
				// The stamp is reset whenever four hours have passed, whether or not coins were
				// paid.
				PreviewLabs.PlayerPrefs.SetLong (rewardCoinsStr, currentTimeMillis ());
			}
		}
		//rateCount
		if (!PreviewLabs.PlayerPrefs.HasKey (rateCountStr)) {
			PreviewLabs.PlayerPrefs.SetInt (rateCountStr, rateCount);
		} else {
			rateCount = PreviewLabs.PlayerPrefs.GetInt (rateCountStr);
		}
		//--------------------------------------------
		if (!PreviewLabs.PlayerPrefs.HasKey (level_DefaultModeStr + 1)) {
			// The three map blocks store 1 for a new key, matching the fields' own defaults.
			PreviewLabs.PlayerPrefs.SetInt (level_DefaultModeStr + 1, 1);
		} else {
			level_DefaultMode_MAP1 = PreviewLabs.PlayerPrefs.GetInt (level_DefaultModeStr + 1);
		}
		//--------------------------------------------
		if (!PreviewLabs.PlayerPrefs.HasKey (level_DefaultModeStr + 2)) {
			PreviewLabs.PlayerPrefs.SetInt (level_DefaultModeStr + 2, 1);
		} else {
			level_DefaultMode_MAP2 = PreviewLabs.PlayerPrefs.GetInt (level_DefaultModeStr + 2);
		}
		//--------------------------------------------
		if (!PreviewLabs.PlayerPrefs.HasKey (level_DefaultModeStr + 3)) {
			PreviewLabs.PlayerPrefs.SetInt (level_DefaultModeStr + 3, 1);
		} else {
			level_DefaultMode_MAP3 = PreviewLabs.PlayerPrefs.GetInt (level_DefaultModeStr + 3);
		}
		// After loading, the current-level field follows map 1 whatever curMap is.
		level_DefaultMode2 = level_DefaultMode_MAP1;
		// This flush persists every default seeded above.
		FlushAllData ();
	}

	public static long currentTimeMillis ()
	{
		// Milliseconds from the start of 1970 to the current local clock time; only the difference
		// between two such values is used, in the reward check.
		DateTime startTime = new DateTime (1970, 1, 1, 0, 0, 0, 0);
		return (long)(DateTime.Now - startTime).TotalMilliseconds;
	}

	//==============================关卡默认模式状态-save======================================
	public static void saveLevelDefaultMode (int level)
	{
		// Writes under the current map's key, so curMap 2 writes "level_DefaultMode2"; a curMap
		// outside 1 to 3 is still written to storage, but no per-map field changes.
		PreviewLabs.PlayerPrefs.SetInt (level_DefaultModeStr + curMap, level);
		level_DefaultMode2 = level;
		
		switch (curMap) {
		case 1:
			level_DefaultMode_MAP1 = level;
			break;
		case 2:
			level_DefaultMode_MAP2 = level;
			break;
		case 3:
			level_DefaultMode_MAP3 = level;
			break;
		}
		FlushAllData ();
	}
	
	//============================模式设置相关参数-save=================================
	public static void saveGameMode (GameMode mode)
	{
		PreviewLabs.PlayerPrefs.SetInt (modeStr, (int)mode);
		curMode = mode;
		FlushAllData ();
	}
	
	public static void saveGCount (int gc)
	{
		PreviewLabs.PlayerPrefs.SetInt (gCountCustomModeStr, gc);
		gCount_CustomMode = gc;
		FlushAllData ();
	}
	
	public static void saveBRemoveAds (bool ra)
	{
		PreviewLabs.PlayerPrefs.SetBool (bRemoveAdsStr, ra);
		bRemoveAds = ra;
		FlushAllData ();
	}
	
	public static void saveRateCount (int rc)
	{
		PreviewLabs.PlayerPrefs.SetInt (rateCountStr, rc);
		rateCount = rc;
		FlushAllData ();
	}

	/// <summary>
	/// Returns the quantity bought, or 0 on any failure: text that Parse rejects (enterNumbers is
	/// shown), a quantity of zero or less, or a total above the balance. Example: "3" at price 100
	/// costs 300, so 4000 coins become 3700 and 3 is returned.
	/// </summary>
	public static int Buy (string countStr, int iPrice)
	{
		try {
			int iNum = System.Int32.Parse (countStr);
			if (iNum <= 0) {
				Messenger<string>.Broadcast ("showMsg", greaterZero);
				return 0;
			}
			int sumCoins = iNum * iPrice;
			// A total equal to the balance is allowed and leaves zero coins.
			if (sumCoins > coinCount) {
				Messenger<string>.Broadcast ("showMsg", noCoins);
			} else {
				saveCoinCount (coinCount - sumCoins);
				return iNum;
			}
		} catch (Exception) {
			Messenger<string>.Broadcast ("showMsg", enterNumbers);	
		}
		return 0;
	}
}
