/*
 * Flips through motionList sprites every cTime seconds. It also waits for the Animator's layer-0
 * state to finish, then disables the Animator and glides the object across the ball to the
 * mirrored point. At the end it clears lineManager.assaultFlg and destroys itself.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Assault : MonoBehaviour
{
    [SerializeField]
    LineManager lineManager;
    [SerializeField]
    private Image image;
    [SerializeField]
    List<Sprite> motionList = new List<Sprite>();
    [SerializeField]
    private Ball ball;
    public Animator anim;
    private AnimatorStateInfo animInfo;
    public const float cTime = 0.2f;
    float changeTimer = 0;
    int count = 0;
    bool assaultFlg = false;
    float aSpeed = 0.8f;
    float time = 0;
    Vector3 target;
    Vector3 target2;
    // Update is called once per frame
    void Update()
    {
        changeTimer -= Time.deltaTime;
        if (changeTimer < 0)
        {
            // The index wraps to 0 after the last sprite, so the frames loop endlessly.
            image.sprite = motionList[count];
            ++count;
            if (count >= motionList.Count)
            {
                count = 0;
            }
            changeTimer = cTime;
        }

        if (!assaultFlg)
        {
            Set();
        }
        else
        {
            Move();
        }
    }

    void Set()
    {
        if (anim.runtimeAnimatorController != null)
        {
            animInfo = anim.GetCurrentAnimatorStateInfo(0);
            if (animInfo.normalizedTime >= 1.0f)
            {
                anim.enabled = false;
                target = transform.position;
                // Reflects the current position through the ball in x and y and keeps z, e.g. self
                // (2,5) and ball (4,1) give (6,-3).
                target2 = new Vector3(ball.transform.position.x + (ball.transform.position.x - transform.position.x), ball.transform.position.y - (transform.position.y - ball.transform.position.y), transform.position.z);
                assaultFlg = true;
            }
        }
    }

    void Move()
    {
        // While time is 0 the start point is taken again from the current position.
        if (time <= 0)
        {
            target = transform.position;
        }
        // At 0.8 per second, time goes from 0 to 1 in 1.25 seconds.
        time += Time.deltaTime * aSpeed;
        if (time > 1.0f)
        {
            time = 1.0f;
        }
        transform.position = Vector3.Lerp(target, target2, time);
        if (time >= 1.0f)
        {
            lineManager.assaultFlg = false;
            Destroy(gameObject);
            time = 0;
        }
    }
}
