// Stand-in for the NGUI widgets the menus use: labels, sprites from an atlas, sliders that tell
// their event receiver when their value changes, and text inputs.
using System.Collections.Generic;
using UnityEngine;

public class UIWidget : MonoBehaviour
{
	public Color color = Color.white;
}

public class UILabel : UIWidget
{
	public string text = "";
}

public class UIAtlas : MonoBehaviour
{
	public class Sprite
	{
		public string name;
	}

	public List<Sprite> spriteList = new List<Sprite> ();

	public Sprite GetSprite (string name) { return spriteList.Find (s => s.name == name); }
}

public class UISprite : UIWidget
{
	public UIAtlas atlas;
	public UIAtlas.Sprite sprite;
}

public class UISlicedSprite : UISprite
{
}

public class UISlider : UIWidget
{
	public GameObject eventReceiver;
	public string functionName = "OnSliderChange";
	public float rawValue = 1;

	// A change sends the function's name to the event receiver, as NGUI does.
	public float sliderValue {
		get { return rawValue; }
		set {
			float v = Mathf.Clamp01 (value);
			if (v != rawValue) {
				rawValue = v;
				if (eventReceiver) {
					eventReceiver.SendMessage (functionName, v, SendMessageOptions.DontRequireReceiver);
				}
			}
		}
	}
}

public class UIInput : MonoBehaviour
{
	public UILabel label;
}
