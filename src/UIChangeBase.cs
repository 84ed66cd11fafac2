using UnityEngine;
using System;

///// <summary>
///// 所有自定义UI动态效果(移动,旋转,缩放，透明)的基类
///// </summary>
public class UIChangeBase : MonoBehaviour
{
    #region 枚举
    /// <summary>
    /// 显示变化的方向（正向或者反向）
    /// </summary>
    public enum ChangeDirection
    { 
        Forward,
        Reverse,
    }
    #endregion

    #region 公共变量
    public Transform target;

    public float totalTime = 2.0f;

    public ChangeDirection changeDirection = ChangeDirection.Reverse;

    /// <summary>
    /// 延迟时间
    /// </summary>
    public float delay;
    #endregion

    #region 私有变量
    /// <summary>
    /// 响应事件的对象
    /// </summary>
    public GameObject eventReceiver;

    /// <summary>
    /// 响应方法名称
    /// </summary>
    public string callWhenFinished;

    /// <summary>
    /// 开始时间
    /// </summary>
    private float mStartTime;

    /// <summary>
    /// 上次所耗时间
    /// </summary>
    private float mPassTime;

    /// <summary>
    /// 是否运动
    /// </summary>
    private bool isChanging;
    #endregion

    #region MonoBehaviour

    /// <summary>
    /// Runs before any StartToChange, so subclasses may use target without a null check when the
    /// field is left empty in the inspector.
    /// </summary>
    private void Awake()
    { 
        if(target == null)
        {
            target = this.transform;
        }

    }

    private void Update()
    {
        if (isChanging == false) return;

        // Real time is used, so the change keeps running while Time.timeScale is zero and ignores
        // pauses.
        mPassTime = Time.realtimeSinceStartup - mStartTime;

        // InverseLerp clamps to 0..1, so overshooting frames end exactly at the final value; with
        // totalTime of zero, t jumps to its end value at once.
        float t = Mathf.InverseLerp(0, totalTime, mPassTime);

        //反向时改变t
        if (changeDirection == ChangeDirection.Reverse)
        { 
            // Reverse plays from 1 down to 0, so with the default Reverse the first frame shows
            // the "to" end of every subclass.
            t = 1 - t;
        }

        ChangeTarget(t);

        // The last frame was already drawn above with a clamped t, so the callback fires after the
        // target reaches its end state.
        if (mPassTime >= totalTime)
        {
            isChanging = false;
            SendCallback();
        }
    }
    #endregion

    #region 供外部调用方法
    /// <summary>
    /// 开始运动
    /// </summary>
    public void StartToChange()
    {
        // Restarting cancels a pending start so repeated calls within the delay give one start,
        // counted from the latest call.
        if(IsInvoking("ToChange"))
        {
           CancelInvoke("ToChange");
        }
        Invoke("ToChange", delay);
    }

    private void ToChange()
    {
        mStartTime = Time.realtimeSinceStartup;
        isChanging = true;
    }


    /// <summary>
    /// 改变目标的具体行为
    /// </summary>
    /// <param name="t"></param>
    public virtual void ChangeTarget(float t)
    { 
        
    }

    /// <summary>
    /// 重置
    /// </summary>
    public void Reset()
    {
        isChanging = false;
        // Puts the target at the value the first Update frame would show for the current
        // direction.
        ChangeTarget(changeDirection == ChangeDirection.Forward ? 0 : 1);
    }

    /// <summary>
    /// 停止并回到最后状态
    /// </summary>
    /// <param name="isSendCallback">是否发送回调</param>
    public void StopToEnd(bool isSendCallback)
    { 
        // Uses the t the last Update frame would show for the current direction, so the target
        // lands on the end the animation would reach.
        ChangeTarget(changeDirection == ChangeDirection.Forward ? 1 : 0);
        isChanging = false;

        if (isSendCallback)
        {
            SendCallback();
        }
    }

    /// <summary>
    /// 给监听者发信息
    /// </summary>
    public void SendCallback()
    {
        if (eventReceiver != null && !String.IsNullOrEmpty(callWhenFinished))
        {
            // DontRequireReceiver means a missing method name on the receiver is silently ignored;
            // the component itself is passed as the argument.
            eventReceiver.SendMessage(callWhenFinished, this, SendMessageOptions.DontRequireReceiver);
        }
    }
    #endregion
}
