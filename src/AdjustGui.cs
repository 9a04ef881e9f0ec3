/*
 * Scale factors from an 800 by 480 design size to the screen, per axis: a 1600-wide screen gives
 * xScale 2.
 */
using UnityEngine;

//屏幕尺寸与设计尺寸之比，手臂贴图的pixelInset按设计尺寸摆放
public class AdjustGui
{
	public const float designWidth = 800;
	public const float designHeight = 480;

	public static float xScale {
		get { return Screen.width / designWidth; }
	}

	public static float yScale {
		get { return Screen.height / designHeight; }
	}
}
