/*
 * A medkit that is used by being shot: the player's raycast calls ApplyDamage, which restores life
 * to 100, shows "+Blood", plays a sound, refreshes the HUD and destroys the object.
 */
using UnityEngine;

public class Medical : MonoBehaviour
{
	public void	ApplyDamage()
	{		
		Messenger<string>.Broadcast("showKillEnemyMsg", "+Blood");
		Player.lifeValue = 100;
		Messenger.Broadcast("DrinkMedkitSound");
		Messenger.Broadcast("updatePlayData");
		DestroyObject(gameObject);
	}
}
