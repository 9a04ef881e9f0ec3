/*
 * Shows a message on an NGUI label when a "showMsg" event arrives. Every OnGUI pass keeps the text
 * up until showTime seconds have passed, then clears and hides the label. A new message restarts
 * the timer.
 */
using UnityEngine;

public class ShowMessage : MonoBehaviour
{
	public float		showTime = 6f;
	public	string	strMsg;
	public	bool	bShow;
	public float	startTime;
	public	UILabel	guiText;
	// Use this for initialization
	void Awake ()
	{
		Messenger <string>.AddListener("showMsg", showMsg);
		guiText.gameObject.SetActiveRecursively(true);
	}
	
	// Update is called once per frame
	void Update ()
	{

	}
	
	void	OnGUI()
	{
		DoShowMsg();
	}
	
	public void showMsg(string msg)
	{
		strMsg = msg;
		bShow = true;
		startTime = Time.time;
		this.guiText.gameObject.SetActiveRecursively(true);
	}
	
	public	void	DoShowMsg()
	{
		if (bShow)
		{
			// With the default showTime, the message disappears after 6 seconds.
			if (Time.time - startTime > showTime)
			{
				bShow = false;
				guiText.text = string.Empty;
				this.guiText.gameObject.SetActiveRecursively(false);
			}
			else
			{
				guiText.text = strMsg;
			}
		}
	}
}
