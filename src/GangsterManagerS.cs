/*
 * Spawns enemy waves for the default mode and keeps the per-level gangster count in GameData
 * statics. Start subscribes three Messenger events. makeGangsters resets the shot statistics and
 * the GangsterNew point lists, sets the level total, and starts the first wave. Each wave picks a
 * size and announces itself. Four seconds later it destroys every existing gangster and places new
 * ones at distinct, randomly chosen tagged spawn points; on maps 2 and 3 some go to top points.
 * makeGangstersLevel only raises game over with true and refreshes the play data.
 */
using UnityEngine;
using System.Collections;

public class GangsterManagerS : MonoBehaviour
{
	public GameObject gangster;
	private int	 curWave;
	// Use this for initialization
	void Start ()
	{
		Messenger.AddListener ("makeGangstersWaveDefaultMode", makeGangstersWaveDefaultMode);
		Messenger.AddListener ("makeGangstersLevel", makeGangstersLevel);
		Messenger.AddListener ("makeGangsters", makeGangsters);
	}
	
	// Update is called once per frame
	void Update ()
	{
	
	}

	public 	void	makeGangsters()
	{
		GameData.shootCount = 0;
		GameData.headshots	= 0;
		GameData.kills		= 0;
		GameData.shoothited = 0;
		GangsterNew.gangsterPoints = null;
		GangsterNew.hidePoints = null;
		if (GameData.curMode == GameMode.DefaultMode)
		{
			curWave = 0;
			GameData.gCountKilled_DefaultMode = 0;
			GameSniper.crossFireState = CrossFireState.NO_CrossFire;
			// The level total grows by one per selected level. For example, level 3 gives 5 + 3 =
			// 8 gangsters, and the 500 cap is first reached at level 495.
			GameData.gCountOneLevel_DefaultMode = 5  + GameData.levelSelected_DefaultMode;
			if (GameData.gCountOneLevel_DefaultMode > 500)
			{
				GameData.gCountOneLevel_DefaultMode = 500;
			}
			makeGangstersWaveDefaultMode();
		}
	}

	public void makeGangstersLevel()
	{
		Messenger <bool>.Broadcast("showGameOver", true);
		Messenger.Broadcast("updatePlayData");
	}
	
	public void makeGangstersWaveDefaultMode()
	{
		//fightingGCount
		GameData.gCountOneWave_DefaultMode = Random.Range(4, 6);
		// The cap on simultaneous fighters rises by 0.1 per level and is clamped to the wave size.
		// For example, level 10 gives 2. The float Range includes both bounds and the cast
		// truncates, so the result is 1 except on an exact maximum.
		float maxFightingGCount = (GameData.levelSelected_DefaultMode * 0.1f + 1f);
		if (maxFightingGCount > GameData.gCountOneWave_DefaultMode)
		{
			maxFightingGCount = GameData.gCountOneWave_DefaultMode;
		}
		
		GangsterNew.fightingGCount = (int)Random.Range(1f, maxFightingGCount);
		
		curWave++;
		Messenger<string>.Broadcast("showWave", "Wave " + curWave.ToString());
		
		Messenger.Broadcast("PlayNextWaveSound");
		// Spawning waits 4 seconds so the wave text and sound come first. Invoke finds the method
		// by its name string, so renaming makeGangstersWaveDelay breaks this call silently.
		Invoke ("makeGangstersWaveDelay", 4f);
	}
	
	private void makeGangstersWaveDelay()
	{
		// The wave is cut to the gangsters still left in the level. For example, with a total of
		// 8, 6 killed and a wave of 5, only 2 spawn.
		int curKillableCount = GameData.gCountOneLevel_DefaultMode - GameData.gCountKilled_DefaultMode;
		int curWaveCount = GameData.gCountOneWave_DefaultMode;
		int minCount;
		if (curWaveCount <= curKillableCount)
		{
			minCount = curWaveCount;
		}
		else
		{
			minCount = curKillableCount;
		}
		GangsterNew.ResetGangster();
		clearDieGangsters();
		// Spawn point tags carry the map number, so each map has its own point set.
		GameObject[] objGangsterPoints = GameObject.FindGameObjectsWithTag("GangstersPoint"+GameData.curMap);
		GameObject[] objGangsterTopPoints = null;
		if (GameData.curMap==3 || GameData.curMap == 2)
		{
			objGangsterTopPoints = GameObject.FindGameObjectsWithTag("GangstersTopPoint"+GameData.curMap);
		}
		// This return comes after the old gangsters are already destroyed, so a map with no tagged
		// points is left empty.
		if (objGangsterPoints.Length <= 0)
		{
			return;
		}
		
		int topCount = 0;
		if (objGangsterTopPoints!=null)
		{
			// The integer Range gives topCount from 0 to minCount - 1, and the rest of the wave
			// stays on ground points.
			topCount = Random.Range(0, minCount);
			minCount -= topCount;
		}
		ArrayList	tmpPosition = new ArrayList();
		tmpPosition.Clear();
		foreach(GameObject tmpO in objGangsterPoints)
		{
			tmpPosition.Add(tmpO);
		}
		// Each chosen point is removed from the list, so no two gangsters share a point.
		for (int i=0; i<minCount; i++)
		{	
			int index = Random.Range(0, tmpPosition.Count);
			GameObject objPos = (GameObject)tmpPosition[index];
			Instantiate(gangster, objPos.transform.position, Quaternion.identity);
			tmpPosition.Remove(objPos);
		}
		
		if (topCount>0)
		{
			tmpPosition = new ArrayList();
			tmpPosition.Clear();
			foreach(GameObject tmpO in objGangsterTopPoints)
			{
				tmpPosition.Add(tmpO);
			}
			
			for (int i=0; i<topCount; i++)
			{
				// When the top points run out, the remaining top count is dropped; it is not moved
				// to ground points.
				if (tmpPosition.Count<=0)
				{
					break;
				}
				int index = Random.Range(0, tmpPosition.Count);
				GameObject objPos = (GameObject)tmpPosition[index];	
				Debug.Log(objPos.transform.position);
				GameObject goOne = (GameObject)(Instantiate(gangster, objPos.transform.position, Quaternion.identity));
				Debug.Log(goOne);
				GangsterNew gangsterNew = goOne.GetComponent<GangsterNew>();
				// bTop marks the gangsters that were spawned on a top point.
				gangsterNew.bTop = true;
				tmpPosition.Remove(objPos);
			}
		}
	}
	
	//die all gangster
	private void	clearDieGangsters()
	{	
		// Both dead and living gangsters are destroyed, so each wave starts from an empty scene.
		GameObject[] objGangsters = GameObject.FindGameObjectsWithTag("GangstersDeath");
		foreach(GameObject tmpO in objGangsters)
		{
			Destroy(tmpO);
		}
		GameObject[] objGangsters2 = GameObject.FindGameObjectsWithTag("Gangsters");
		foreach(GameObject tmpO in objGangsters2)
		{
			Destroy(tmpO);
		}
	}
	
}
