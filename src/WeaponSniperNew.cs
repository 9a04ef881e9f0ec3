/*
 * Runs the weapon page of the store, which shows guns three to a page over three pages, plus a
 * detail view of the last tapped gun. ShowWeapons redraws the page grid: a lock or clip count for
 * each slot and a frame around the equipped gun. ShowWeapon redraws the details for the local
 * curSelectedGun, which may be a locked gun that GameData does not equip. ResponseWeaponsBtn
 * handles paging, selecting, buying ammo and unlocking, then refreshes the affected views and the
 * coin label.
 */
using UnityEngine;

public class WeaponSniperNew : MonoBehaviour
{
    public GameObject[] weaponsObjs;
    private int curPage = 0;
    public UILabel curPageLable;
    private int curSelectedGun;

    public UISlicedSprite weaponSS;
    public GameObject bulletPriceBg;
    public UILabel bulletPrice;
    public GameObject unlockPriceBg;
    public UILabel unlockPrice;
    public GameObject selectedKK;
    public GameObject[] dmgs;
    public GameObject[] frates;
    public UILabel[] bulletCount;
    public UILabel coins;
    public GameObject[] locks;

    // Use this for initialization
    void Start()
    {
        Messenger.AddListener("ShowWeapons", ShowWeapons);
        Messenger.AddListener("ShowWeapon", ShowWeapon);
        Messenger.AddListener("updateStoreData", updateStoreData);
        Messenger<string>.AddListener("ResponseWeaponsBtn", ResponseWeaponsBtn);
    }

    // Update is called once per frame
    void Update()
    {

    }
    public void ShowWeapons()
    {
        foreach (GameObject obj in weaponsObjs)
        {
            obj.SetActiveRecursively(false);
        }
        curPageLable.text = "" + (curPage + 1);
        // The frame is placed only when the equipped gun falls on this page and its index is not
        // above Jiqiang2.
        if (GameData.curSelectedGun >= curPage * 3 && GameData.curSelectedGun <= (curPage * 3 + 2) && GameData.curSelectedGun <= (int)GUNS.Jiqiang2)
        {
            // weaponsObjs is indexed by gun number, so slot i of page p is weaponsObjs[p*3+i].
            selectedKK.transform.position = weaponsObjs[GameData.curSelectedGun].transform.position;
            selectedKK.SetActiveRecursively(true);
        }
        else
        {
            selectedKK.SetActiveRecursively(false);
        }

        for (int i = 0; i < 3; i++)
        {
            int gunIndex = curPage * 3 + i;
            // Slots from Grenades onward hide their label and lock, and their weapon object stays
            // off from the loop above.
            if (gunIndex >= (int)GUNS.Grenades)
            {
                bulletCount[i].gameObject.SetActiveRecursively(false);
                locks[i].SetActiveRecursively(false);
            }
            else
            {
                if (GameData.gunBActivate[gunIndex])
                {
                    bulletCount[i].gameObject.SetActiveRecursively(true);
                    // Shows the number of stored clips followed by a literal "/X".
                    bulletCount[i].text = "" + GameData.gunsBulletsClip[gunIndex] + "/X";
                    locks[i].SetActiveRecursively(false);
                }
                else
                {
                    bulletCount[i].gameObject.SetActiveRecursively(false);
                    locks[i].SetActiveRecursively(true);
                }
                weaponsObjs[curPage * 3 + i].SetActiveRecursively(true);
            }

        }
    }
    public void ShowWeapon()
    {
        // Uses this panel's own curSelectedGun, which can differ from GameData.curSelectedGun
        // after a locked gun is tapped.
        if (curSelectedGun >= curPage * 3 && curSelectedGun <= (curPage * 3 + 2))
        {
            selectedKK.transform.position = weaponsObjs[curSelectedGun].transform.position;
            selectedKK.SetActiveRecursively(true);
        }
        else
        {
            selectedKK.SetActiveRecursively(false);
        }

        if (GameData.gunBActivate[curSelectedGun])
        {
            bulletPriceBg.SetActiveRecursively(true);
            unlockPriceBg.SetActiveRecursively(false);
            unlockPrice.gameObject.SetActiveRecursively(false);
            bulletPrice.gameObject.SetActiveRecursively(true);
            // Ammo is sold 10 clips at a time, so the shown price is 10 times the per-clip price.
            bulletPrice.text = "" + GameData.gunsBulletsPrice[curSelectedGun] * 10;
        }
        else
        {
            bulletPriceBg.SetActiveRecursively(false);
            unlockPriceBg.SetActiveRecursively(true);
            bulletPrice.gameObject.SetActiveRecursively(false);
            unlockPrice.gameObject.SetActiveRecursively(true);
            unlockPrice.text = "" + GameData.gunsPrice[curSelectedGun];
        }

        // Each bar has five segments, so a gun rated 3 lights segments 0 to 2.
        for (int i = 0; i < 5; i++)
        {
            if (i < GameData.DMGS[curSelectedGun])
            {
                dmgs[i].SetActiveRecursively(true);
            }
            else
            {
                dmgs[i].SetActiveRecursively(false);
            }
            if (i < GameData.FRATES[curSelectedGun])
            {
                frates[i].SetActiveRecursively(true);
            }
            else
            {
                frates[i].SetActiveRecursively(false);
            }
        }
        // Maps the gun index to a sprite name. Index 3 uses JuJi_05 and index 4 uses JuJi_04, and
        // any index outside 0..6 keeps JuJi_01.
        string weaponSpriteName = "JuJi_01";
        switch (curSelectedGun)
        {
            case 0:
                weaponSpriteName = "JuJi_01";
                break;
            case 1:
                weaponSpriteName = "JuJi_02";
                break;
            case 2:
                weaponSpriteName = "JuJi_03";
                break;
            case 3:
                weaponSpriteName = "JuJi_05";
                break;
            case 4:
                weaponSpriteName = "JuJi_04";
                break;

            case 5:
                weaponSpriteName = "JiQiang_01";
                break;
            case 6:
                weaponSpriteName = "JiQiang_02";
                break;

        }
        weaponSS.sprite = weaponSS.atlas.GetSprite(weaponSpriteName);
    }
    public void updateStoreData()
    {
        coins.text = "" + GameData.coinCount;
    }

    public void ResponseWeaponsBtn(string btnname)
    {
        if ("W_Next".Equals(btnname))
        {
            // Pages wrap 0→1→2→0, and the same in reverse for W_Pre.
            curPage++; if (curPage >= 3) { curPage = 0; }
            ShowWeapons();
        }
        else if ("W_Pre".Equals(btnname))
        {
            curPage--; if (curPage <= -1) { curPage = 2; }
            ShowWeapons();
        }
        else if (btnname.StartsWith("WeaponW"))
        {
            // "WeaponW3" selects gun index 2. The number counts from 1 and covers all guns, not
            // just the current page.
            int num = int.Parse(btnname.Replace("WeaponW", string.Empty));
            curSelectedGun = num - 1;
            // Only an unlocked gun becomes the equipped gun. A sniper rifle is saved as the stored
            // rifle and any other gun as the stored machine gun; the HUD switch button cycles
            // between these two.
            if (GameData.gunBActivate[curSelectedGun])
            {
                GameData.curSelectedGun = curSelectedGun;
                if (GameData.curSelectedGun <= (int)GUNS.Juji5)
                {
                    GameData.saveCurSelectedAwp(GameData.curSelectedGun);
                }
                else
                {
                    GameData.saveCurSelectedJiQiang(GameData.curSelectedGun);
                }
            }
            ShowWeapon();
        }
        else if ("BuyBullet".Equals(btnname))
        {
            // Buys 10 clips at the per-clip price. On success, 10 is added to the stored clips,
            // and the slot label (gun % 3) is updated only if that gun is on the shown page.
            int count = GameData.Buy(10.ToString(), GameData.gunsBulletsPrice[curSelectedGun]);
            if (count != 0)
            {
                GameData.saveGunBulletsClip(curSelectedGun, GameData.gunsBulletsClip[curSelectedGun] + 10);
                if (curSelectedGun / 3 == curPage)
                {
                    bulletCount[curSelectedGun % 3].text = "" + GameData.gunsBulletsClip[curSelectedGun] + "/X";
                }
                coins.text = "" + GameData.coinCount;
            }
        }
        else if ("UnlockBtn".Equals(btnname))
        {
            // Unlocking costs the gun's full price for a count of one. On success the gun is saved
            // as activated, and both views redraw so the lock and unlock price give way to ammo
            // info.
            int count = GameData.Buy(1.ToString(), GameData.gunsPrice[curSelectedGun]);
            if (count != 0)
            {
                GameData.saveGunBActivate(curSelectedGun, true);
                coins.text = "" + GameData.coinCount;
                ShowWeapon();
                ShowWeapons();
            }
        }
    }
}
