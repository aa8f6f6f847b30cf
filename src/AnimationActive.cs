/*
 * Hides its game object once layer 0 of the assigned Animator finishes its current state, turning
 * the Animator on first.
 */
using UnityEngine;

public class AnimationActive : MonoBehaviour
{
    public Animator anim;
    protected AnimatorStateInfo animInfo;
    // Update is called once per frame
    void Update()
    {
        if (anim.runtimeAnimatorController != null)
        {
            animInfo = anim.GetCurrentAnimatorStateInfo(0);
            // normalizedTime reaches 1.0 when one full pass of the state has played.
            if (animInfo.normalizedTime >= 1.0f)
            {
                anim.enabled = true;
                gameObject.SetActive(false);
            }
        }
    }
}
