/*
 * Plays the gun's legacy Animation clips. After a blocking clip such as reload or draw finishes,
 * it sends setShoot(true) up the hierarchy once, which lets the Player fire again.
 */
using UnityEngine;

public class GunAnim : MonoBehaviour
{
	bool bShoot = true;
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
		// bShoot is cleared only by reload and draw. The first frame with no clip playing reports
		// the end of that clip once.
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
		bShoot = false;
		animation.Play("reload");
	}
	
	public void draw()
	{
		bShoot = false;
		animation.Play("draw");
	}
	
	public void shoot1()
	{
		// Stopping first makes a new shot restart the clip even when another clip is still
		// playing.
		animation.Stop();
		animation["shoot1"].speed = 1f;
		animation.CrossFade("shoot1");
	}
	
	public void shootEmpty()
	{
		animation.Stop();		
		animation.Play("shoot_empty");
	}
}
