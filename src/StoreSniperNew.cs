/*
 * Controls the store panel and its four sub-panels: levels, weapons, settings and coin shop.
 * ShowStore sets the matching game state, turns on only that sub-panel and broadcasts whatever it
 * needs to redraw; any other state hides the whole store. ResponseStoreBtn handles the tab, Play
 * and Back buttons in any state, then sends other names by the current state, so map, shop and
 * upgrade buttons act only on their own panel. Play builds the chosen map with its light and
 * skybox, then starts the game through broadcasts.
 */
using UnityEngine;

public class StoreSniperNew : MonoBehaviour
{

    public GameObject storeObj;
    public GameObject levelObj;
    public GameObject weaponObj;
    public GameObject settingObj;
    public GameObject shopObj;

    public GameObject mapSelected;
    public UISlider sensitivity;
    public UILabel sensitivityLabel;
    public Light dLight;
    public UIInput defenseCount;
    public UILabel defense;
    public UILabel needCoins;

    public Material map1Skybox;
    public Material map23Skybox;

    public UILabel coins;

    public UISlicedSprite[] mapss;
    public GameObject[] maps;
    // Use this for initialization
    void Start()
    {
        Messenger<GameState>.AddListener("ShowStore", ShowStore);
        Messenger<string>.AddListener("ResponseStoreBtn", ResponseStoreBtn);

    }

    // Update is called once per frame
    void Update()
    {

    }

    public void ShowStore(GameState gameState)
    {
        switch (gameState)
        {
            case GameState.GAMELEVEL:
                GameData.gameState = GameState.GAMELEVEL;
                storeObj.SetActiveRecursively(true);
                levelObj.SetActiveRecursively(true);
                weaponObj.SetActiveRecursively(false);
                settingObj.SetActiveRecursively(false);
                shopObj.SetActiveRecursively(false);
                // showLevels redraws the level grid in LevelSniper, and updateStoreData refreshes
                // the coin label in WeaponSniperNew.
                Messenger.Broadcast("showLevels");
                Messenger.Broadcast("updateStoreData");
                break;
            case GameState.GAMESHOP:
                GameData.gameState = GameState.GAMESHOP;
                storeObj.SetActiveRecursively(true);
                levelObj.SetActiveRecursively(false);
                weaponObj.SetActiveRecursively(false);
                settingObj.SetActiveRecursively(false);
                shopObj.SetActiveRecursively(true);
                break;
            case GameState.GAMESETTING:
                GameData.gameState = GameState.GAMESETTING;
                storeObj.SetActiveRecursively(true);
                levelObj.SetActiveRecursively(false);
                weaponObj.SetActiveRecursively(false);
                settingObj.SetActiveRecursively(true);
                shopObj.SetActiveRecursively(false);
                // The defense label is rebuilt each time settings opens, and the Upgrade button
                // relies on this to show a new value.
                defense.text = "Defense:" + GameData.defensePower;
                break;
            case GameState.GAMESWITCHWEAPONS:
                GameData.gameState = GameState.GAMESWITCHWEAPONS;
                storeObj.SetActiveRecursively(true);
                levelObj.SetActiveRecursively(false);
                weaponObj.SetActiveRecursively(true);
                settingObj.SetActiveRecursively(false);
                shopObj.SetActiveRecursively(false);
                // ShowWeapons redraws the current page of guns, and ShowWeapon redraws the details
                // of the tapped gun.
                Messenger.Broadcast("ShowWeapons");
                Messenger.Broadcast("ShowWeapon");
                break;
            // Any state without its own case, such as GAMEPLAY or GAMEMENU, hides the store and
            // all its sub-panels.
            default:
                storeObj.SetActiveRecursively(false);
                levelObj.SetActiveRecursively(false);
                weaponObj.SetActiveRecursively(false);
                settingObj.SetActiveRecursively(false);
                shopObj.SetActiveRecursively(false);
                break;

        }
    }

    public void ResponseStoreBtn(string btnname)
    {
        if ("LlBtn".Equals(btnname))
        {
            ShowStore(GameState.GAMELEVEL);
            return;
        }
        else if ("CoinsBtn".Equals(btnname))
        {
            ShowStore(GameState.GAMESHOP);
            return;
        }
        else if ("SettingsBtn".Equals(btnname))
        {
            ShowStore(GameState.GAMESETTING);
            // Reverses OnSensitivity: the slider gets sensitivityValue − 0.03, rounded to two
            // decimals. For example, 0.53 gives 0.50. Adding 0.5 before the int cast rounds the
            // value, so a float like 49.9999 still becomes 50.
            sensitivity.sliderValue = ((int)((GameData.sensitivityValue - 0.03f) * 100 + 0.5f)) / 100f;
            return;
        }
        else if ("WeaponsBtn".Equals(btnname))
        {
            ShowStore(GameState.GAMESWITCHWEAPONS);
            return;
        }
        else if ("PlayBtn".Equals(btnname))
        {
            // curMap counts from 1 and maps counts from 0. The map is built before the state
            // changes and before ShowPlay, startGame and updatePlayData are broadcast, in that
            // order.
            CreateMap(GameData.curMap - 1);
            GameData.gameState = GameState.GAMEPLAY;
            ShowStore(GameState.GAMEPLAY);
            Messenger.Broadcast("ShowPlay");
            Messenger.Broadcast("startGame");
            Messenger.Broadcast("updatePlayData");
            return;
        }
        else if ("BackBtn".Equals(btnname))
        {
            // GAMEMENU has no case in ShowStore, so this call hides the whole store before the
            // menu returns.
            ShowStore(GameState.GAMEMENU);
            Messenger.Broadcast("ShowMenu");
            // Splits evenly between the two ad calls, as the menu's exit button does.
            if (Random.Range(0, 10) >= 5)
            {
                U3dCallAndroid.ShowAdMobInterstitial();
            }
            else
            {
                U3dCallAndroid.showChartboostAds();
            }
            return;
        }
        // The remaining buttons act only in the state whose panel holds them; in any other state
        // they do nothing.
        switch (GameData.gameState)
        {
            case GameState.GAMELEVEL:
                // Button numbers and map numbers run in reverse. Map1Btn picks curMap 3 and
                // highlight slot 0, and Map3Btn picks curMap 1 and slot 2. Each one loads that
                // map's reached level and redraws the grid.
                if ("Map1Btn".Equals(btnname))
                {
                    GameData.curMap = 3;
                    GameData.level_DefaultMode2 = GameData.level_DefaultMode_MAP3;
                    GameData.gameState = GameState.GAMELEVEL;
                    Messenger.Broadcast("showLevels");
                    MapSelected(0);
                }
                else if ("Map2Btn".Equals(btnname))
                {
                    GameData.curMap = 2;
                    GameData.level_DefaultMode2 = GameData.level_DefaultMode_MAP2;
                    GameData.gameState = GameState.GAMELEVEL;
                    Messenger.Broadcast("showLevels");
                    MapSelected(1);
                }
                else if ("Map3Btn".Equals(btnname))
                {
                    GameData.curMap = 1;
                    GameData.level_DefaultMode2 = GameData.level_DefaultMode_MAP1;
                    GameData.gameState = GameState.GAMELEVEL;
                    Messenger.Broadcast("showLevels");
                    MapSelected(2);
                }
                break;
            case GameState.GAMESHOP:
                if ("FreeCoinsBtn".Equals(btnname))
                {
                    U3dCallAndroid.showTapjoy();
                }
                else if ("PayCoinsBtn".Equals(btnname))
                {
                    U3dCallAndroid.OpenPay();
                }
                break;
            case GameState.GAMESETTING:
                if ("Upgrade".Equals(btnname))
                {
                    // Passes the typed amount as text, with a unit price of 1. A nonzero result
                    // raises defense by that amount and reopens settings, which refreshes the
                    // label.
                    int count = GameData.Buy(defenseCount.label.text, 1);
                    if (count != 0)
                    {
                        GameData.saveDefensePower(GameData.defensePower + count);
                        ShowStore(GameState.GAMESETTING);
                    }
                    // The price label shows the typed amount after a "$", whether or not the
                    // purchase went through.
                    needCoins.text = "$" + defenseCount.label.text;
                    coins.text = "" + GameData.coinCount;
                }
                break;
        }
    }
    public void MapSelected(int i)
    {
        // Moves the highlight frame onto the i-th map button.
        mapSelected.transform.position = mapss[i].gameObject.transform.position;
    }
    /// <summary>
    /// Destroys every object tagged MAP first so only one map exists, then creates maps[index].
    /// Index 2 turns bLookDownMap off. Index 0 gets light 0.3 and map1Skybox, and the others get
    /// 0.5 and map23Skybox.
    /// </summary>
    private void CreateMap(int index)
    {
        GameObject[] objs = GameObject.FindGameObjectsWithTag("MAP");
        foreach (GameObject obj in objs)
        {
            Object.DestroyObject(obj.gameObject);
        }
        Object.Instantiate(maps[index]);
        if (index == 2)
        {
            GameData.bLookDownMap = false;
        }
        else
        {
            GameData.bLookDownMap = true;
        }

        if (index == 0)
        {
            dLight.intensity = 0.3f;
        }
        else
        {
            dLight.intensity = 0.5f;
        }

        if (index == 0)
        {
            RenderSettings.skybox = map1Skybox;
        }
        else
        {
            RenderSettings.skybox = map23Skybox;
        }
    }

    /// <summary>
    /// Maps the 0..1 slider to 0.03..1.03 in steps of 0.01, truncating the value. For example,
    /// slider 0.456 gives 45, which becomes 0.48.
    /// </summary>
    public void OnSensitivity()
    {
        GameData.sensitivityValue = 0.03f + (int)(sensitivity.sliderValue * 100) * 0.01f;
        sensitivityLabel.text = "Adjust Sensitivity:" + GameData.sensitivityValue;
    }
}
