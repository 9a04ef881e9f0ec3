/*
 * Drives an enemy's legacy Animation component: every clip loops by default, the four
 * run-and-shoot clips play at double speed, and playAnimByName cross-fades to a clip by name.
 * Death and reload clips play once, and the end of a reload is reported by sending ReloadComplete
 * on the first frame nothing is playing.
 */
using UnityEngine;

public class GangsterAnimS : MonoBehaviour
{	
	private string preAnimName;
	private bool bReload;
	
	void Start ()
	{
		animation.Stop ();
		animation.wrapMode = WrapMode.Loop;
		
		animation ["run_shootfront_AK47"].speed = 2;
		animation ["run_shootfront_ShotGun"].speed = 2;
		animation ["run_shootup_AK47"].speed = 2;
		animation ["run_shootup_ShotGun"].speed = 2;
	}
	
	void Update ()
	{
		if (bReload && !animation.isPlaying) {
			SendMessage ("ReloadComplete");
			bReload = false;
		} 
		if (Player.bGameOver) {
			this.animation.Stop ();
		}
	}
	
	#region 动画控制
	public void playAnimByName (string animName)
	{
		if (animName.StartsWith ("die") || animName.Contains ("reload")) {
			animation [animName].wrapMode = WrapMode.Once;
			animation.CrossFade (animName);
			if (animName.Contains ("reload")) {
				bReload = true;
			}
		} else {
			animation.CrossFade (animName);
		}
	}
	#endregion
}
