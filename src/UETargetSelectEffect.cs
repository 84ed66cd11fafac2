/*
 * Plays a one-shot selection effect on its Animator. Awake starts the GameObject inactive, and
 * IsPlayingEnter reports whether enter_1 is still running.
 */
using UnityEngine;

/// <summary>
/// 目标 3D选择特效
/// </summary>
public class UETargetSelectEffect : MonoBehaviour 
{
    private Animator animator = null;

    private string Enter = "enter_1";

    #region life cycle.
    // Awake.
    void Awake()
    {
        animator = this.GetComponent<Animator>();
        this.gameObject.SetActive(false);
    }
    
    // 按动画enter表现出特效
    public void PlayEnter()
    {
        if (animator != null)
        {
            animator.Play(Enter);
        }
    }

    // 判断目前启动的特效是否播放完毕
    public bool IsPlayingEnter()
    {
        if (animator != null)
        {
            // 当前播放动画状态
            AnimatorStateInfo state = animator.GetCurrentAnimatorStateInfo(0);
            // A normalizedTime above 1 means one full pass is done; with no animator the method
            // reports true.
            if (!state.IsName(Enter) || state.normalizedTime > 1.0f)
            {
                return false;
            }
        }

        return true;
    }




    #endregion




}
