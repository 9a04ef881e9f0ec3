/*
 * Plays a gangster's animations by name and checks them each frame. Death and reload clips play
 * once, and the end of a reload is reported to the other scripts on the object with a
 * ReloadComplete message. Other clips loop and are cross-faded again until they are seen playing.
 * Game over stops all animation.
 */
using UnityEngine;

public class GangsterAnimNew : MonoBehaviour
{
    string preAnimName = null;
    bool bReload = false;
    bool bCheckPlaying = false;
    void Start()
    {
        animation.Stop();
        animation.wrapMode = WrapMode.Loop;
    }

    // Update is called once per frame
    void Update()
    {
        if (bReload)
        {
            if (!animation.isPlaying)
            {
                SendMessage("ReloadComplete");
                bReload = false;
            }
        }
        if (Player.bGameOver)
        {
            animation.Stop();
            return;
        }
        if (bCheckPlaying)
        {
            if (!animation.isPlaying)
            {
                animation.CrossFade(preAnimName);
            }
            else
            {
                bCheckPlaying = false;
            }
        }
    }

    public void playAnimByName(string animName)
    {
        preAnimName = animName;
        // Any clip whose name starts with "die" or contains "reload" is switched to play once, so
        // it ends instead of looping.
        if (animName.StartsWith("die") || animName.Contains("reload"))
        {
            animation[animName].wrapMode = WrapMode.Once;
            animation.CrossFade(animName);
            if (animName.Contains("reload"))
            {
                bReload = true;
            }
            bCheckPlaying = false;
        }
        else
        {
            animation.CrossFade(animName);
            bCheckPlaying = true;
        }

    }

}
