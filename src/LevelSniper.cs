/*
 * Drives the level-select grid, which shows 18 levels per page. showLevels takes the reached level
 * of the current map, splits it into a page and a slot, and paints each slot as selected, open or
 * locked, with stars on passed levels. ResponseLevelBtn handles taps on slots and the paging
 * buttons and redraws through the same private showLevels. Update turns the Escape key into the
 * back or exit message of whichever screen GameData.gameState names.
 */
using UnityEngine;

public class LevelSniper : MonoBehaviour
{
    public GameObject[] levels;
    public GameObject[] stars;
    public UILabel[] levelsNum;
    int curPage;//当前能选择的页
    int curPos;//当前能选择的关
    int iPage;//正在浏览的页
    // Use this for initialization
    void Start()
    {
        Messenger<string>.AddListener("ResponseLevelBtn", ResponseLevelBtn);
        Messenger.AddListener("showLevels", showLevels);
    }

    // Update is called once per frame
    void Update()
    {
        // Escape sends the same message as that screen's own button, so each handler keeps its
        // logic in one place. On the game-over screen the message is ShopBtn.
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            switch (GameData.gameState)
            {
                case GameState.GAMEPLAY:
                    Messenger<string>.Broadcast("ResponsePlayBtn", "BackBtn");
                    break;
                case GameState.GAMEMENU:
                    Messenger<string>.Broadcast("MenuBtnResponse", "ExitBtn");
                    break;
                case GameState.GAMESWITCHWEAPONS:
                case GameState.GAMESETTING:
                case GameState.GAMESHOP:
                case GameState.GAMESTORE:
                case GameState.GAMELEVEL:
                    Messenger<string>.Broadcast("ResponseStoreBtn", "BackBtn");
                    break;
                case GameState.GAMEOVER:
                    Messenger<string>.Broadcast("ResponseGameOverBtn", "ShopBtn");
                    break;
            }
        }
    }

    public void showLevels()
    {
        // Loads the reached level of the chosen map into level_DefaultMode2. For a curMap outside
        // 1..3 the previous value stays.
        switch (GameData.curMap)
        {
            case 1:
                GameData.level_DefaultMode2 = GameData.level_DefaultMode_MAP1;
                break;
            case 2:
                GameData.level_DefaultMode2 = GameData.level_DefaultMode_MAP2;
                break;

            case 3:
                GameData.level_DefaultMode2 = GameData.level_DefaultMode_MAP3;
                break;
        }
        // Levels are counted from 1 and pages from 0. Level 20 gives page 19/18 = 1 and slot
        // 19%18+1 = 2, while level 18 gives page 0 and slot 18.
        curPage = iPage = (GameData.level_DefaultMode2 - 1) / 18;
        curPos = (GameData.level_DefaultMode2 - 1) % 18 + 1;

        GameData.levelSelected_DefaultMode = GameData.level_DefaultMode2;
        // The second argument is the zero-based index of the furthest reached slot, so that slot
        // and every slot before it are drawn open.
        showLevels(curPage, curPos - 1);
    }
    /// <summary>
    /// Slot i shows level iPage*18+i+1. Slots with i &lt;= pos get the open box, Level_Box2 for the
    /// selected level and Level_Box3 for the others, and all later slots get Level_Box1. Passing
    /// pos = 18 opens and stars every slot on the page.
    /// </summary>
    private void showLevels(int iPage, int pos)
    {
        for (int i = 0; i < levels.Length; i++)
        {
            UISlicedSprite[] objs = levels[i].GetComponentsInChildren<UISlicedSprite>();
            int levelNum = iPage * 18 + i + 1;
            levelsNum[i].text = "" + levelNum;
            foreach (UISlicedSprite obj in objs)
            {
                if (i < pos + 1)
                {
                    if (GameData.levelSelected_DefaultMode == levelNum)
                    {
                        obj.sprite = obj.atlas.GetSprite("Level_Box2");
                    }
                    else
                    {
                        obj.sprite = obj.atlas.GetSprite("Level_Box3");
                    }
                }
                else
                {
                    obj.sprite = obj.atlas.GetSprite("Level_Box1");
                }
            }


            // Stars show only on slots before pos, which are the passed levels. The reached slot
            // itself is open but has no stars.
            if (i < pos)
            {
                stars[i].SetActiveRecursively(true);
                levelsNum[i].gameObject.SetActiveRecursively(true);
                UISprite[] starSprites = stars[i].GetComponentsInChildren<UISprite>();
                int starCount = GameData.getStars(iPage * 18 + i + 1);
                int si = 0;
                if (i < pos)
                {
                    foreach (UISprite obj in starSprites)
                    {
                        // Fills the first starCount sprites in child order. For example, 2 stars
                        // with 3 sprites gives two Level_Star and one Level_UnStar.
                        if (si < starCount)
                        {
                            obj.sprite = obj.atlas.GetSprite("Level_Star");
                        }
                        else
                        {
                            obj.sprite = obj.atlas.GetSprite("Level_UnStar");
                        }
                        si++;
                    }
                }
                else
                {
                    stars[i].SetActiveRecursively(false);
                }
            }
            else
            {
                stars[i].SetActiveRecursively(false);
            }
        }
    }
    /// <summary>
    /// Slot buttons carry their number in their name, so "Level7" becomes slot 7, which is level
    /// iPage*18+7.
    /// </summary>
    public void ResponseLevelBtn(string btnStr)
    {
        if (btnStr.StartsWith("Level"))
        {
            int newPos = int.Parse(btnStr.Replace("Level", string.Empty));
            // On the page that holds the furthest level, slots after it are locked and taps on
            // them are ignored.
            if (iPage == curPage && newPos > curPos)
            {
                return;
            }
            GameData.levelSelected_DefaultMode = iPage * 18 + newPos;
            // step is the open-slot limit passed to showLevels. It is curPos-1 on the reached page
            // and 18 on earlier pages, so every slot there is open.
            int step = 0;
            if (curPage == iPage)
            {
                step = curPos - 1;
            }
            else if (iPage < curPage)
            {
                step = 18;
            }
            showLevels(iPage, step);
        }
        else if ("NextBtn".Equals(btnStr))
        {
            // Paging forward stops at the page holding the furthest reached level, so iPage never
            // goes past curPage.
            if (iPage == curPage)
            {
                return;
            }
            iPage++;
            int step = 0;
            if (curPage == iPage)
            {
                step = curPos - 1;
            }
            else if (iPage < curPage)
            {
                step = 18;
            }
            showLevels(iPage, step);

        }
        else if ("PreBtn".Equals(btnStr))
        {
            // Paging back stops at page 0.
            if (iPage <= 0)
            {
                return;
            }
            iPage--;
            int step = 0;
            if (curPage == iPage)
            {
                step = curPos - 1;
            }
            else if (iPage < curPage)
            {
                step = 18;
            }
            showLevels(iPage, step);
        }
    }
}
