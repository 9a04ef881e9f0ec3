using UnityEngine;

public class FireBtnClick : MonoBehaviour {
	
	void OnPress(){
		Player.bPressedFireBtn  =true;		
	}
	
	public void OnClick ()
	{
		Player.bPressedFireBtn  =false;	
	}
}
