/*
 * Base component for UI windows; subclasses override init, which runs once after loading, and can
 * play a closing animation before a callback.
 */
using UnityEngine;
using System.Collections;

public class GameWindow : MonoBehaviour
{

    public void destroy() {
        if (gameObject!=null)
        {
            GameObject.Destroy(gameObject);
        }
    }

    public void colse()
    {
        this.gameObject.SetActive(false);
    }

    public virtual void init()
    {
    }


    /// <summary>
    /// Starts the clip at its end with negative speed, so the default -1 plays it backwards at
    /// normal rate; the coroutine then polls each frame until it stops.
    /// </summary>
    protected void playFinishAnimation(Animation anim, string animationStr, System.Action actionCallBack, float speed=-1)
    {
        anim.Stop();
        anim[animationStr].normalizedTime = 1;
        anim[animationStr].speed = speed;
        anim.Play(animationStr);
        StartCoroutine(waitingEndCallBack(anim, animationStr, actionCallBack));
    }

    IEnumerator waitingEndCallBack(Animation anim, string animationStr, System.Action actionCallBack) {
        while (anim.isPlaying)
        {
            yield return null;
        }
        // Restores start time and forward speed so the next normal Play begins at the start.
        anim[animationStr].normalizedTime = 0;
        anim[animationStr].speed = 1;
        if (actionCallBack != null)
        {
            actionCallBack();
        }
    }
}
