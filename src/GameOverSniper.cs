/*
 * Drives the end-of-mission screen. A showGameOver message fills in kills, headshots and level,
 * grades a win with up to three stars from hit accuracy, unlocks the next level, offers a rating
 * prompt and shows ads after a delay. Button clicks routed to ResponseGameOverBtn restart,
 * advance, open the store or share. Every branch except share first hides gameOverObj.
 */
using UnityEngine;

public class GameOverSniper : MonoBehaviour {
	public GameObject gameOverObj;
	public UILabel kills;
	public UILabel headShots;
	public UILabel result;
	public UILabel level;
	
	public UISprite[] stars;
	public GameObject nextLevel;
	public GameObject playObj;
	
	// Use this for initialization
	void Start () {
		Messenger<string>.AddListener("ResponseGameOverBtn",	ResponseGameOverBtn);
		Messenger<bool>.AddListener("showGameOver",   showGameOver);
	}
	

	void Update () {
	
	}
	
	public void showGameOver(bool bwin)
	{
		GameData.saveGunBullets();
		GameData.gameState = GameState.GAMEOVER;
		gameOverObj.SetActiveRecursively(true);
		kills.text = "" + GameData.kills;
		headShots.text = "" + GameData.headshots;
		
		
		level.text = "LV:" + GameData.levelSelected_DefaultMode;
		if(bwin)
		{
			result.text = "MISSION COMPLETE";
			int starCount = 0;
			Debug.Log(GameData.shoothited);
			Debug.Log(GameData.shootCount);
			// Accuracy is hits over shots: 18 of 20 gives 0.9 and three stars, and 12 of 20 gives
			// 0.6 and one star. With zero shots the float division gives infinity (three stars)
			// or, for 0/0, NaN, which fails every comparison and lands in the zero-star branch.
			float rate = ((float)GameData.shoothited) /(GameData.shootCount);
			Debug.Log(rate);
			if(rate>0.85f){starCount =3;}
			else if(rate<=0.85f&&rate>0.65f)
				{starCount =2;}
			else if(rate<=0.65f&&rate>=0.45f)
				{starCount =1;}
			else {starCount =0;}
			GameData.saveStars(GameData.levelSelected_DefaultMode,starCount);//保存当前级别星星数
			
			// Exactly three entries of stars are indexed, so the array needs at least three. The
			// first starCount of them get the filled sprite.
			for(int i=0;i<3;i++)
			{
				stars[i].gameObject.SetActiveRecursively(true);
				if(i<starCount)
					stars[i].sprite = stars[i].atlas.GetSprite("Level_Star");
				else
					stars[i].sprite = stars[i].atlas.GetSprite("Level_UnStar");
			}
			//下一关开启
			if(GameData.levelSelected_DefaultMode+1>GameData.level_DefaultMode2)
			{
				// Saves the following level as reached only when it is beyond the highest level
				// saved so far.
				GameData.saveLevelDefaultMode(GameData.levelSelected_DefaultMode+1);
			}		
			nextLevel.SetActiveRecursively(true);
		}else{
			result.text = "MISSION FAIL";
			for(int i=0;i<3;i++)
			{
				stars[i].gameObject.SetActiveRecursively(false);
			}
			nextLevel.SetActiveRecursively(false);
		}
		// The rating prompt is offered on at most four game-over screens, counted in the saved
		// GameData.rateCount.
		if(GameData.rateCount<4)
		{
			GameData.saveRateCount(GameData.rateCount+1);
			U3dCallAndroid.rateGame();
		}
		// Invoke looks DelayShowAds up by name and runs it 1.5 seconds later, so the ads appear
		// after the results are drawn.
		Invoke("DelayShowAds", 1.5f);
	}
	
	public void DelayShowAds(){
		U3dCallAndroid.showAllAds();
	}
	
	public void ResponseGameOverBtn(string btnStr)
	{
		if ("RestartBtn".Equals(btnStr)) 
		{
			gameOverObj.SetActiveRecursively(false);
			Messenger.Broadcast("ShowPlay");
			Messenger.Broadcast("startGame");
			Messenger.Broadcast("updatePlayData");
		}
		else if ("NextLevelBtn".Equals(btnStr)) 
		{
			gameOverObj.SetActiveRecursively(false);	
			// Advances the selected level and saves it when it exceeds the stored maximum, then
			// restarts play through the same three broadcasts as RestartBtn.
			GameData.levelSelected_DefaultMode ++;
			
			if(GameData.level_DefaultMode2<GameData.levelSelected_DefaultMode)
			{
				GameData.saveLevelDefaultMode(GameData.levelSelected_DefaultMode);
			}
			Messenger.Broadcast("ShowPlay");
			Messenger.Broadcast("startGame");
			Messenger.Broadcast("updatePlayData");
		}
		else if ("ShopBtn".Equals(btnStr)) 
		{
			playObj.SetActiveRecursively(false);
			gameOverObj.SetActiveRecursively(false);
			// Integer Random.Range excludes 10, so 5 to 9 opens the store on the weapons page and
			// 0 to 4 opens it on the settings page, each half the time.
			int storeFirstIn = Random.Range(0,10);
			if(storeFirstIn>=5)
			{
				Messenger<GameState>.Broadcast("ShowStore",GameState.GAMESWITCHWEAPONS);
			}else 
			{
				Messenger<GameState>.Broadcast("ShowStore",GameState.GAMESETTING);
			}
		}
		else if ("ShareBtn".Equals(btnStr)) 
		{
			U3dCallAndroid.ShareOther();
		}
	}
}
