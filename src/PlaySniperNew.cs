/*
 * Runs the in-game HUD. ShowPlay sets the state to GAMEPLAY and shows the panel. In that state,
 * Update swaps the zoom slider in place of the switch and back buttons when the scope state
 * changes, and blinks the medkit or ammo icon when its count is empty. ResponsePlayBtn turns
 * button names into flags on Player, weapon switches, purchases through ClickBuy and the return to
 * the menu. updatePlayData redraws the counters from GameData and Player after each change.
 */
using UnityEngine;

public class PlaySniperNew : MonoBehaviour
{
    public GameObject playObj;
    public UISlider cameraFovS;
    private float preCameraFovSV;
    public GameObject backObj;
    public GameObject switchObj;
    public GameObject hideObj;
    public GameObject nohideObj;
    public UILabel gunClip;
    public UILabel medicalCount;
    public UILabel coinsCount;
    public UISlider bloodValue;
    public UILabel bloodV;
    public UILabel gCount;
    private Player playerScript = null;
    public UISlicedSprite medicalSS;
    public UISlicedSprite clipSS;
    public UISlicedSprite gSS;
    private float timeS, clipTimeS;
    // Use this for initialization
    void Start()
    {
        Messenger.AddListener("ShowPlay", ShowPlay);
        Messenger.AddListener("updatePlayData", updatePlayData);
        Messenger<string>.AddListener("ResponsePlayBtn", ResponsePlayBtn);
        // Stores the slider position so DoCameraFovS can ignore small moves. It also maps the 0..1
        // slider value in a straight line onto fovmin..fovmax.
        preCameraFovSV = cameraFovS.sliderValue;
        GameData.fov = cameraFovS.sliderValue * (GameData.fovmax - GameData.fovmin) + GameData.fovmin;
    }

    // Update is called once per frame
    void Update()
    {
        // Outside play the HUD does not change at all, including while menus or the store are
        // open.
        if (GameData.gameState != GameState.GAMEPLAY)
        {
            return;
        }

        // Acts only when Player.bSight no longer matches the slider's active flag, so the
        // activation calls run once per change instead of every frame.
        if (Player.bSight && !cameraFovS.gameObject.active)
        {
            cameraFovS.gameObject.SetActiveRecursively(true);
            switchObj.gameObject.SetActiveRecursively(false);
            backObj.gameObject.SetActiveRecursively(false);
        }
        else if (!Player.bSight && cameraFovS.gameObject.active)
        {
            cameraFovS.gameObject.SetActiveRecursively(false);
            switchObj.gameObject.SetActiveRecursively(true);
            backObj.gameObject.SetActiveRecursively(true);
        }

        SSColor(medicalSS, GameData.medicalCount, ref timeS);
        // Grenades have their own icon and every other gun blinks the clip icon. Both use
        // clipTimeS as their blink timer.
        if (GameData.curSelectedGun == (int)GUNS.Grenades)
        {
            SSColor(gSS, GameData.gunsBulletsClip[GameData.curSelectedGun], ref clipTimeS);
        }
        else
        {
            SSColor(clipSS, GameData.gunsBulletsClip[GameData.curSelectedGun], ref clipTimeS);
        }
    }
    /// <summary>
    /// Time of the last accepted weapon switch, which limits switching to once per second.
    /// </summary>
    private float switchWTime;
    /// <summary>
    /// When count is zero or less, the sprite toggles between white and grey every 0.5 seconds. The
    /// timer is passed by ref, so the medkit and clip icons blink separately. Once count is
    /// positive again the sprite goes back to white, but only after a blink has set the timer.
    /// </summary>
    public void SSColor(UISlicedSprite ss, int count, ref float timeS)
    {
        if (count <= 0)
        {
            if (Time.time - timeS > 0.5f)
            {
                timeS = Time.time;
                if (ss.color == Color.white)
                {
                    ss.color = Color.grey;
                }
                else
                {
                    ss.color = Color.white;
                }
            }  
            
        }
        else
        {
            if (timeS != 0)
            {
                ss.color = Color.white;
            }
            
        }
    }
    public void ResponsePlayBtn(string btnname)
    {
        if ("FireBtn".Equals(btnname))
        {
            // The HUD only raises flags here, and the Player class acts on them.
            Player.bPressedFireBtn = true;

        }
        else if ("ReloadBtn".Equals(btnname))
        {
            Player.bPressedReloadBtn = true;
        }
        else if ("SlightBtn".Equals(btnname))
        {
            Player.bPressedSightBtn = true;
            // The hide and no-hide controls are changed only for sniper rifles, which are the
            // indices up to Juji5.
            if (GameData.curSelectedGun <= (int)GUNS.Juji5)
            {
                if (Player.bSight)
                {
                    // The Player component on the object named "_Player" is looked up on first
                    // need and kept in playerScript.
                    if (!playerScript)
                    {
                        playerScript = GameObject.Find("_Player").GetComponent<Player>();
                    }
                    if (playerScript.bSquat)
                    {
                        hideObj.SetActiveRecursively(true);
                        nohideObj.SetActiveRecursively(false);
                    }
                    else
                    {
                        hideObj.SetActiveRecursively(false);
                        nohideObj.SetActiveRecursively(true);
                    }
                }
                else
                {
                    hideObj.SetActiveRecursively(false);
                    nohideObj.SetActiveRecursively(false);
                }
            }
        }
        else if ("BackBtn".Equals(btnname))
        {
            // Before returning to the menu, ammo is saved and every gangster object is destroyed,
            // alive or dead, so the next round starts with none.
            GameData.saveGunBullets();
            GameObject[] objs = GameObject.FindGameObjectsWithTag("GangstersDeath");
            foreach (GameObject obj in objs)
            {
                Object.Destroy(obj.gameObject);
            }
            objs = GameObject.FindGameObjectsWithTag("Gangsters");
            foreach (GameObject obj in objs)
            {
                Object.Destroy(obj.gameObject);
            }

            GameData.saveGunBullets(); 
            playObj.SetActiveRecursively(false);
            Messenger.Broadcast("ShowMenu");
            U3dCallAndroid.showAllAds();
        }
        else if ("HideBtn".Equals(btnname))
        {
            // HideBtn and ShootBtn swap which of hideObj and nohideObj is visible. HideBtn calls
            // DoNoHide and ShootBtn calls DoHide on the player.
            hideObj.SetActiveRecursively(false);
            nohideObj.SetActiveRecursively(true);
            if (!playerScript)
            {
                playerScript = GameObject.Find("_Player").GetComponent<Player>();
            }
            if (playerScript)
            {
                playerScript.DoNoHide();
            }
        }
        else if ("ShootBtn".Equals(btnname))
        {
            hideObj.SetActiveRecursively(true);
            nohideObj.SetActiveRecursively(false);
            if (!playerScript)
            {
                playerScript = GameObject.Find("_Player").GetComponent<Player>();
            }
            if (playerScript)
            {
                playerScript.DoHide();
            }
        }
        else if ("SwitchBtn".Equals(btnname))
        {
            // A switch is ignored if less than one second has passed since the last one, or if the
            // game is over.
            if (Time.time - switchWTime > 1 && !Player.bGameOver)
            {
                switchWTime = Time.time;

                hideObj.SetActiveRecursively(false);
                nohideObj.SetActiveRecursively(true);
                // Cycles through the weapon groups in this order: sniper rifle, stored machine gun
                // (curSelectedJiQiang), DESERTEAGLE, Grenades, then the stored rifle
                // (curSelectedAwp). Grenades and any other index take the last branch.
                if (GameData.curSelectedGun <= (int)GUNS.Juji5)
                {
                    Messenger<int>.Broadcast("switchWeapon", GameData.curSelectedJiQiang);
                }
                else if (GameData.curSelectedGun >= (int)GUNS.Jiqiang1 && GameData.curSelectedGun <= (int)GUNS.Jiqiang2)
                {
                    Messenger<int>.Broadcast("switchWeapon", (int)GUNS.DESERTEAGLE);
                }
                else if (GameData.curSelectedGun == (int)GUNS.DESERTEAGLE)
                {
                    Messenger<int>.Broadcast("switchWeapon", (int)GUNS.Grenades);
                }
                else
                {
                    Messenger<int>.Broadcast("switchWeapon", GameData.curSelectedAwp);
                }

                updatePlayData();
            }
        }
        else if ("ClipBtn".Equals(btnname))
        {
            // Asks for 5 clips of the current gun. ClickBuy may return fewer when coins run short,
            // and the stored clips grow by the number actually bought.
            int count = ClickBuy(5, GameData.gunsBulletsPrice[GameData.curSelectedGun]);
            if (count != 0)
            {
                GameData.saveGunBulletsClip(GameData.curSelectedGun, GameData.gunsBulletsClip[GameData.curSelectedGun] + count);
                updatePlayData();
            }
        }
        else if ("MedicalBtn".Equals(btnname))
        {
            if (GameData.medicalCount > 0)
            {
                // A full life bar blocks the medkit, so none is used up.
                if (Player.lifeValue >= 100)
                {
                    return;
                }
                Messenger.Broadcast("DrinkMedkitSound");
                // Each medkit heals 40, capped at 100. For example, life 80 becomes 120 and is
                // then set to 100.
                Player.lifeValue = Player.lifeValue + 40;

                if (Player.lifeValue > 100)
                {
                    Player.lifeValue = 100;
                }
                // Lowers the count in GameData and saves the new value in one expression.
                GameData.saveMedical(GameData.medicalCount = GameData.medicalCount - 1);
            }
            else
            {
                // With no medkits left, the button buys up to 5 instead and heals nothing.
                int count = ClickBuy(5, GameData.medicalPrice);
                if (count != 0)
                {
                    GameData.saveMedical(GameData.medicalCount + count);
                }
            }
            updatePlayData();
        }
        else if ("GenageBtn".Equals(btnname))
        {
            // The first press selects grenades, and a press while grenades are already selected
            // buys one more.
            if (GameData.curSelectedGun != (int)GUNS.Grenades)
            {
                Messenger<int>.Broadcast("switchWeapon", (int)GUNS.Grenades);
            }
            else
            {
                int count = ClickBuy(1, GameData.gunsBulletsPrice[(int)GUNS.Grenades]);
                if (count != 0)
                {
                    GameData.saveGunBulletsClip((int)GUNS.Grenades, GameData.gunsBulletsClip[(int)GUNS.Grenades] + count);
                    updatePlayData();
                }
            }
        }
    }
    public void updatePlayData()
    {
        // Grenades show 0 in the gun readout, because their count appears in gCount instead.
        if (GameData.curSelectedGun == (int)GUNS.Grenades)
        {
            gunClip.text = "" + 0;
        }
        else
        {
            gunClip.text = "" + GameData.gunBullets[GameData.curSelectedGun] + "/" + GameData.gunsBulletsClip[GameData.curSelectedGun];
        }
        medicalCount.text = "" + GameData.medicalCount;
        coinsCount.text = "" + GameData.coinCount;
        // Life runs from 0 to 100 and is scaled to the slider's 0..1 range.
        bloodValue.sliderValue = Player.lifeValue * 0.01f;
        bloodV.text = "" + Player.lifeValue + "/" + 100;
        // Total grenades are clips times the per-clip count plus loaded rounds. For example, 2
        // clips of 1 plus 1 loaded gives 3.
        gCount.text = "" + (GameData.gunsBulletsClip[(int)GUNS.Grenades] * GameData.gunsBulletsPerClip[(int)GUNS.Grenades] + GameData.gunBullets[(int)GUNS.Grenades]);
    }
    public void ShowPlay()
    {
        // Saves the sensitivity chosen in settings when play begins.
        GameData.saveSensitivityValue(GameData.sensitivityValue);
        GameData.gameState = GameState.GAMEPLAY;
        playObj.SetActiveRecursively(true);
        hideObj.SetActiveRecursively(false);
        nohideObj.SetActiveRecursively(true);

    }

    /// <summary>
    /// Slider moves under 0.05 are ignored, so tiny drags do not reset the camera. FOV is fovmin
    /// plus the slider value times 37, so 0.5 gives fovmin + 18.5.
    /// </summary>
    public void DoCameraFovS()
    {
        if (Mathf.Abs(preCameraFovSV - cameraFovS.sliderValue) >= 0.05f)
        {
            GameData.fov = cameraFovS.sliderValue * 37 + GameData.fovmin;
            preCameraFovSV = cameraFovS.sliderValue;
            Camera.mainCamera.fov = GameData.fov;
        }
    }
    /// <summary>
    /// Tries to buy count items at price each. If coins cover count × price, the full count is
    /// bought; otherwise as many as the coins allow. For example, with price 20 and 70 coins, 5
    /// items need 100, so 70/20 = 3 are bought for 60. Returns the number bought, or 0 after a
    /// no-coins message.
    /// </summary>
    public int ClickBuy(int count, int price)
    {
        int needCoins = count * price;

        if (GameData.coinCount >= needCoins)
        {
            GameData.saveCoinCount(GameData.coinCount - needCoins);
            Messenger<string>.Broadcast("showKillEnemyMsg", "+" + count + "/-" + needCoins + " coins");
            return count;
        }
        else
        {
            // Integer division drops any leftover coins.
            int affordableCount = GameData.coinCount / price;

            if (affordableCount > 0)
            {
                GameData.saveCoinCount(GameData.coinCount - affordableCount * price);
                Messenger<string>.Broadcast("showKillEnemyMsg", "+" + affordableCount + "/-" + (affordableCount * price) + " coins");
                return affordableCount;
            }

            Messenger<string>.Broadcast("showMsg", GameData.noCoins);

            return 0;
        }
    }
}
