/*
 * Plays the particle effect closest to where something lands. Awake caches and stops every child
 * particle system. Each trigger entry picks a side by the sign of the collider's x and starts the
 * first qualifying child: children 0–2 on the left, 2–4 on the right. At least five children, each
 * with a ParticleSystem, are required.
 */
using UnityEngine;

public class LandEffectManage : MonoBehaviour
{

    private ParticleSystem[] landTeXiao;
    private void Awake()
    {
        landTeXiao = new ParticleSystem[transform.childCount];
        for (int i = 0; i < landTeXiao.Length; i++)
        {
            landTeXiao[i] = transform.GetChild(i).GetComponent<ParticleSystem>();
            landTeXiao[i].Stop();
        }
    }
    private void OnTriggerEnter2D(Collider2D collider)
    {

        if (collider.transform.position.x <= 0.0f)
        {
            playLeftEffect(collider.transform.position.x);

        }
        else
        {
            playRightEffect(collider.transform.position.x);
        }

    }

    /// <summary>
    /// 播放左边特效
    /// </summary>
    private void playLeftEffect(float posX)
    {
        for (int i = 0; i < 3; i++)
        {

            // Any child no more than 2 units farther from the centre than posX passes, so the
            // earliest index usually wins. For example, a child at −5 with posX −4 gives 5 − 4 = 1
            // < 2.
            if (Mathf.Abs(transform.GetChild(i).position.x) - Mathf.Abs(posX) < 2.0f)
            {

                landTeXiao[i].Play();
                break;
            }

        }

    }

    /// <summary>
    /// 播放右边特效
    /// </summary>
    /// <param name="posX"></param>
    private void playRightEffect(float posX)
    {
        for (int i = 2; i < 5; i++)
        {
            // Any child at or right of posX − 2 passes. For example, posX 3 with a child at 2
            // gives 1 < 2.
            if (posX - transform.GetChild(i).position.x < 2.0f)
            {

                landTeXiao[i].Play();
                break;
            }
        }
    }


}
