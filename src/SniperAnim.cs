/*
 * Plays the sniper arm's Animation clips and reports the end of a blocking clip upward with
 * setShoot(true). For the grenade, reload, draw and shoot1 switch to a grenade sequence
 * instead. The pin pull runs first, the throw follows 1.2 seconds later, and the deploy plays 0.5
 * seconds after that. The deploy clears bShoot, so its end re-enables firing.
 */
using UnityEngine;

public class SniperAnim : MonoBehaviour
{
	bool	bShoot = true;
	public	GameObject	gun;
	// Use this for initialization
	void Start ()
	{
	
	}
	
	void Awake()
	{
		animation.Stop();
	}
	
	// Update is called once per frame
	void Update ()
	{
		if (!bShoot)
		{
			if (!animation.isPlaying)
			{
				bShoot = true;
				gameObject.SendMessageUpwards("setShoot", true);
			}
		}
	}
	
	public void idle()
	{
		animation.CrossFade("idle");
	}
	
	public void reload()
	{
		// The grenade has no reload clip, but clearing bShoot still reports back on the next frame
		// with nothing playing, so Player finishes the reload.
		if (GameData.curSelectedGun == (int)GUNS.Grenades)
		{
			bShoot = false;
			return;
		}
		bShoot = false;
		animation.Play("reload");
	}
	
	public void draw()
	{
		if (GameData.curSelectedGun == (int)GUNS.Grenades)
		{
			DeployBomb();
			return;
		}
		bShoot = false;
		animation.Play("draw");
	}
	
	public void shoot1()
	{
		if (GameData.curSelectedGun == (int)GUNS.Grenades)
		{
			PullinBomb();
			return;
		}
		bShoot = false;
		animation.Stop();
		animation["shoot1"].speed = 1f;
		animation.CrossFade("shoot1");
	}
	
	public void	shootFast()
	{
		animation["shootfast"].speed = 1f;
		animation.Play("shootfast");
	}
	
	public void	shootEmpty()
	{
		animation.Stop();		
		animation.Play("shoot_empty");
	}
	
	private void	PullinBomb()
	{
		// The grenade clips play at 1.5 times speed.
		animation["pullpin"].speed = 1.5f;
		animation.CrossFade("pullpin");
		// Invoke finds the method by its name string, so throwBomb must keep this exact name.
		Invoke("throwBomb", 1.2f);
	}
	
	private void	throwBomb()
	{
		animation["throw"].speed = 1.5f;
		animation.CrossFade("throw");
		Invoke("DeployBomb", 0.5f);
	}
	
	private void	DeployBomb()
	{
		// Deploy is the clip whose end re-enables shooting after a grenade throw or draw.
		bShoot = false;
		animation.CrossFade("deploy");
	}
	
	public void	BoltpullSound()
	{
		
	}
}
