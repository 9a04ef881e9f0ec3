/*
 * Turns the player's view during play: finger or mouse drags, scaled by GameData.sensitivityValue,
 * add to a pending turn, and each frame applies half of it to GameSniper.playerController.
 */
using UnityEngine;

//游戏中拖动手指(PC上按住鼠标左键拖动)转动视角
public class FingerEvent : MonoBehaviour
{
	//还没转过去的角度
	public static float xRotateValue;
	public static float yRotateValue;
	private Vector3 preMousePosition;

	void Update ()
	{
		if (GameData.gameState != GameState.GAMEPLAY || !GameSniper.playerController) {
			return;
		}
		if (Application.platform == RuntimePlatform.Android) {
			if (Input.touchCount == 1 && Input.GetTouch (0).phase == TouchPhase.Moved) {
				AddRotate (Input.GetTouch (0).deltaPosition);
			}
		} else if (Input.GetMouseButton (0) && !Input.GetMouseButtonDown (0)) {
			AddRotate (Input.mousePosition - preMousePosition);
		}
		preMousePosition = Input.mousePosition;

		//每帧转过剩下角度的一半
		Vector3 angles = GameSniper.playerController.eulerAngles;
		// A pending 8 turns 4, then 2, then 1, so a drag eases in over a few frames.
		angles.y += xRotateValue * 0.5f;
		angles.x -= yRotateValue * 0.5f;
		GameSniper.playerController.eulerAngles = angles;
		xRotateValue *= 0.5f;
		yRotateValue *= 0.5f;
	}

	private void AddRotate (Vector2 delta)
	{
		xRotateValue += delta.x * GameData.sensitivityValue;
		yRotateValue += delta.y * GameData.sensitivityValue;
	}
}
