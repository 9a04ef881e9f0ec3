/*
 * Copies the fire button's held state into the static Player.bPressedFireBtn flag, and clears the
 * flag again when a click completes.
 */
using UnityEngine;

public class FireBtnClick : MonoBehaviour {
	
	void OnPress(bool isPressed){
		Player.bPressedFireBtn  =isPressed;		
	}
	
	public void OnClick ()
	{
		Player.bPressedFireBtn  =false;	
	}
}
