// Stand-in for the touch joystick script: the stick's position, each axis from -1 to 1.
using UnityEngine;

public class Joystick : MonoBehaviour
{
	public Vector2 position;
}
