/*
 * Turns a UI click into a message broadcast carrying the clicked object's name. The message is
 * chosen by the current GameData.gameState, so each screen's listener receives only its own
 * state's response.
 */
using UnityEngine;

public class BtnClick : MonoBehaviour {

	void OnClick ()
	{
		
		switch (GameData.gameState) {
			case GameState.GAMEMENU:
				Messenger<string>.Broadcast("MenuBtnResponse", gameObject.name);
				Messenger.Broadcast("buttonClick");
				break;
			// Gameplay buttons send no buttonClick broadcast, so this path plays no click sound
			// during play.
			case GameState.GAMEPLAY:
				Messenger<string>.Broadcast("ResponsePlayBtn", gameObject.name);
				break;
			// These four states share one branch, so the store, level and weapons responses are
			// all sent with the same button name whichever of these screens is open.
			case GameState.GAMESWITCHWEAPONS:
			case GameState.GAMESETTING:
			case GameState.GAMESHOP:
			case GameState.GAMELEVEL:
				Messenger<string>.Broadcast("ResponseStoreBtn", gameObject.name);
				Messenger<string>.Broadcast("ResponseLevelBtn", gameObject.name);
				Messenger<string>.Broadcast("ResponseWeaponsBtn", gameObject.name);
				Messenger.Broadcast("buttonClick");
				break;
			case GameState.GAMEOVER:
				Messenger<string>.Broadcast("ResponseGameOverBtn", gameObject.name);
				Messenger.Broadcast("buttonClick");
				break;	
		}		
	}
}
