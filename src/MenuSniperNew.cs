/*
 * Runs the main menu. Start hides every object in guiObjs and shows the menu. MenuBtnResponse
 * hides the menu and broadcasts ShowStore with the target state, or calls the platform bridge to
 * share, rate or exit. ShowMenu shows the menu again and sets the state back to GAMEMENU.
 */
using UnityEngine;

public class MenuSniperNew : MonoBehaviour
{

    public GameObject menuObj;
    public GameObject[] guiObjs;
    // Use this for initialization
    void Start()
    {
        Messenger<string>.AddListener("MenuBtnResponse", MenuBtnResponse);
        Messenger.AddListener("ShowMenu", ShowMenu);

        foreach (GameObject obj in guiObjs)
        {
            obj.SetActiveRecursively(false);
        }
        menuObj.SetActiveRecursively(true);
    }

    // Update is called once per frame
    void Update()
    {

    }
    public void MenuBtnResponse(string btnname)
    {
        if ("PlayBtn".Equals(btnname))
        {
            menuObj.SetActiveRecursively(false);
            // Play opens the store in level-select mode; the game itself starts only from the
            // store's Play button.
            Messenger<GameState>.Broadcast("ShowStore", GameState.GAMELEVEL);
        }
        else if ("ShopBtn".Equals(btnname))
        {
            menuObj.SetActiveRecursively(false);
            Messenger<GameState>.Broadcast("ShowStore", GameState.GAMESHOP);
        }
        else if ("SettingBtn".Equals(btnname))
        {
            menuObj.SetActiveRecursively(false);
            Messenger<GameState>.Broadcast("ShowStore", GameState.GAMESETTING);
        }
        else if ("ShareBtn".Equals(btnname))
        {
            U3dCallAndroid.ShareOther();
        }
        else if ("RateBtn".Equals(btnname))
        {
            U3dCallAndroid.rateGame();
        }
        else if ("ExitBtn".Equals(btnname))
        {
            U3dCallAndroid.OpenExitDialog();
            // Random.Range(0, 10) returns 0 to 9, so each of the two ad calls has an even chance.
            if (Random.Range(0, 10) >= 5)
            {
                U3dCallAndroid.ShowAdMobInterstitial();
            }
            else
            {
                U3dCallAndroid.showChartboostAds();
            }
        }
    }
    public void ShowMenu()
    {
        GameData.gameState = GameState.GAMEMENU;
        menuObj.SetActiveRecursively(true);
    }
}
