/*
 * Drives the target arrow's Animator by playing named states: enter, exit, selectNone and none on
 * request, and loop or loop_red for the idle loop depending on whether the host is fighting.
 * Update watches layer 0. On the first frame of a loop state it switches to loop_red if the attack
 * flag is set, and while none plays it clears the target id.
 */
using UnityEngine;

/// <summary>
/// 目标 3D选择箭头
/// </summary>
public class UETargetArrow : MonoBehaviour 
{
    private Animator animator = null;
    private bool isLoopState = false;
    private long targetID = 0;
    private bool ishostAttacking = false;

    /// <summary>
    /// These names go to Animator.Play and IsName, so they have to match state names in the
    /// controller.
    /// </summary>
    private string None = "none";
    private string Enter = "enter";
    private string Loop = "loop";
    private string Loop_Red = "loop_red";
    private string Exit = "exit";
    private string SelectNone = "selectNone";

    #region life cycle.
    // Awake.
    void Awake()
    {
        animator = this.GetComponent<Animator>();
        PlayNone();
    }

    void Start()
    {
        targetID = 0;
        ishostAttacking = false;
    }

    //根据主角是否正在战斗 设置动画播放（战斗红；非红）
    public void SetHostAttackingFlag(bool yesOrNo)
    {
        ishostAttacking = yesOrNo;

        if (animator == null)
        {
            return;
        }

        // Swaps only while a loop is already playing. Otherwise the flag is just stored, and
        // Update applies it when the loop is next entered.
        AnimatorStateInfo state = animator.GetCurrentAnimatorStateInfo(0);

        if (state.IsName(Loop) && ishostAttacking)
        {
            animator.Play(Loop_Red);
        }

        if (state.IsName(Loop_Red) && !ishostAttacking)
        {
            animator.Play(Loop);
        }
    }

    //返回目前的目标ID 
    public long GetCurTargetID()
    {
        return targetID;
    }

    //设置目前的目标对象ID
    public void SetCurTargetID(long curTargetID)
    {
        targetID = curTargetID;
    }

    /// <summary>
    /// 按动画enter表现出箭头落地
    /// </summary>
    public void PlayEnter()
    {
        if (animator != null)
        {
            animator.Play(Enter);
        }
    }

    /// <summary>
    /// 按动画exit表现出箭头离开地面隐藏
    /// </summary>
    public void PlayExit()
    {
        if (animator != null)
        {
            animator.Play(Exit);
        }
    }

    public void PlaySelectNone()
    {
        if (animator != null)
        {
            animator.Play(SelectNone);
        }
    }

    public void PlayNone()
    {
        if (animator != null)
        {
            animator.Play(None);
        }
    }

    public bool IsPlaySelectNone()
    {
        bool ret = false;
        if (animator != null)
        {
            AnimatorStateInfo state = animator.GetCurrentAnimatorStateInfo(0);
            if (state.IsName(SelectNone))
            {
                ret = true;
            }
        }
        return ret;
    }

    // Update.
    void Update()
    {
        if (animator == null)
        {
            return;
        }

        // 当前播放动画状态
        AnimatorStateInfo state = animator.GetCurrentAnimatorStateInfo(0);

        // 动画播放是否为loop 来使处于攻击状态的时候 能否切换 战斗loop与非战斗loop来表现不同的效果

        if (state.IsName(Loop) || state.IsName(Loop_Red))
        {
            // isLoopState records that this loop was already seen, so the red switch happens once
            // per entry instead of restarting the clip every frame.
            if (!isLoopState)
            {
                isLoopState = true;

                if (ishostAttacking)
                {
                    animator.Play(Loop_Red);
                }
            }
        }
        else
        {
            isLoopState = false;
        }

        if (state.IsName(None))
        {
            targetID = 0;
        }

    }


    #endregion





}
