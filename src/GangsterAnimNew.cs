using UnityEngine;

public class GangsterAnimNew : MonoBehaviour
{
    string preAimName = null;
    bool bReload = false;
    bool bTest = false;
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
        if (bTest)
        {
            if (!animation.isPlaying)
            {
                animation.CrossFade(preAimName);
            }
            else
            {
                bTest = false;
            }
        }
    }

    public void playAnimByName(string animName)
    {
        preAimName = animName;
        if (animName.StartsWith("die") || animName.Contains("reload"))
        {
            animation[animName].wrapMode = WrapMode.Once;
            animation.CrossFade(animName);
            if (animName.Contains("reload"))
            {
                bReload = true;
            }
            bTest = false;
        }
        else
        {
            animation.CrossFade(animName);
            bTest = true;
        }

    }

}
