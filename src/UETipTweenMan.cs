/*
 * Queues on-screen tip animations for experience gain, level up, fight power change and property
 * increase so that only one plays at a time. AddTween creates the matching TipTweenBase subclass
 * with its arguments and starts it at once if the queue was empty. The manager's Tick advances
 * only the head tween's counter. When that counter fills, the tween reports back through
 * FinishTween, which dequeues it and starts the next one able to play. Each tween's play time
 * comes from its dialog through ITipTween, in seconds turned into milliseconds.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class UETipTweenMan
{
    /// <summary>
    /// Exp is 0, LvlUp 1, FightPoint 2, Prop 3. CreateTipTween returns null for any other value.
    /// </summary>
    public enum TipTweenType
    {
        Exp = 0,
        LvlUp,
        FightPoint,
        Prop,
    }
    /// <summary>
    /// 提示时的需要等待的时间
    /// </summary>
    public interface ITipTween
    {
        /// <summary>
        /// Returns seconds. StartCounter multiplies the value by 1000.
        /// </summary>
        float GetNextTipTime();
    }
    public abstract class TipTweenBase
    {
        /// <summary>
        /// The args array from AddTween. Each subclass reads it at fixed positions and uses
        /// defaults if it is null or too short.
        /// </summary>
        protected object[] mParams;
        /// <summary>
        /// Set by every subclass constructor so the tween can report its end to the owning manager.
        /// </summary>
        protected UETipTweenMan mTipTweenMan;
        private UECounter mCurCounter = new UECounter();
        protected TipTweenBase() { }
        public virtual void SetParam(object[] p)
        {
            mParams = p;
        }
        public abstract bool DoPlayTween();
        /// <summary>
        /// The counter runs in the same units as its period, which StartCounter sets in
        /// milliseconds.
        /// </summary>
        public void Tick(uint deltime)
        {
            if (mCurCounter != null)
            {
                mCurCounter.IncCounter(deltime);
                if (mCurCounter.IsFull())
                {
                    // FinishTween may already start the next tween. This tween's counter is then
                    // reset for any reuse.
                    FinishTween();
                    mCurCounter.Reset();
                }
            }
        }
        /// <summary>
        /// A dialog that does not implement ITipTween gives 0, so the counter period becomes 0.
        /// </summary>
        protected float GetNextTipTime(DlgChild dlg)
        {
            ITipTween interfaceDlg = dlg as ITipTween;
            if (interfaceDlg != null)
            {
                return interfaceDlg.GetNextTipTime();
            }
            return 0f;
        }
        protected void StartCounter(DlgChild dlg)
        {
            // For example, a dialog returning 1.5 seconds gives a period of 1500.
            mCurCounter.period = (uint)(GetNextTipTime(dlg) * 1000);
            mCurCounter.Reset();
        }
        protected void FinishTween()
        {
            if (mTipTweenMan != null)
            {
                mTipTweenMan.FinishTween(this);
            }
        }
    }
    /// <summary>
    /// 战力的显示
    /// </summary>
    public class TipTweenFightPower : TipTweenBase
    {
        public TipTweenFightPower(UETipTweenMan tipTweenMan)
        {
            mTipTweenMan = tipTweenMan;
        }
        /// <summary>
        /// Reuses an open DlgFightPower or opens one. mParams[0] is the power and mParams[1] the
        /// difference, both unboxed as int, with 0 and 0 when they are missing.
        /// </summary>
        public override bool DoPlayTween()
        {
            DlgFightPower fightPower = UEGlobal.GetUIMan().GetDialog<DlgFightPower>();
            if (fightPower == null)
            {
                fightPower = UEGlobal.GetUIMan().OpenDialog<DlgFightPower>(false);
            }
            if (fightPower != null)
            {
                int power = 0;
                int diff = 0;
                if (mParams != null
                    && mParams.Length >= 2)
                {
                    power = ((int)mParams[0]);
                    diff = (int)mParams[1];
                }
                fightPower.SetPower(power, diff);
                StartCounter(fightPower);
                return true;
            }
            return false;
        }
    }
    /// <summary>
    /// 经验的获取
    /// </summary>
    public class TipTweenExp : TipTweenBase
    {
        public TipTweenExp(UETipTweenMan tipTweenMan)
        {
            mTipTweenMan = tipTweenMan;
        }
        /// <summary>
        /// Plays only when DlgLargeExp already exists and is not playing. This tween never opens
        /// the dialog, so otherwise it returns false and the manager drops it. It expects an IncExp
        /// and a world position.
        /// </summary>
        public override bool DoPlayTween()
        {
            DlgLargeExp dlgLargeExp = UEGlobal.GetUIMan().GetDialog<DlgLargeExp>();
            if (dlgLargeExp != null
                && dlgLargeExp.IsPlaying == false)
            {
                dlgLargeExp.Show(true);
                IncExp exp = null;
                Vector3 worldPos = Vector3.zero;
                if (mParams != null
                    && mParams.Length >= 2)
                {
                    exp = (IncExp)mParams[0];
                    worldPos = (Vector3)mParams[1];
                }
                dlgLargeExp.PlayTween(exp, worldPos);
                StartCounter(dlgLargeExp);
                return true;
            }
            return false;
        }
    }
    /// <summary>
    /// 主角升级的特效展示
    /// </summary>
    public class TipTweenLvlUp : TipTweenBase
    {
        public TipTweenLvlUp(UETipTweenMan tipTweenMan)
        {
            mTipTweenMan = tipTweenMan;
        }
        /// <summary>
        /// Takes no parameters. It only opens the level-up dialog and times it.
        /// </summary>
        public override bool DoPlayTween()
        {
            DlgLevelUp dlgLvlUp = UEGlobal.GetUIMan().OpenDialog<DlgLevelUp>(false);
            if (dlgLvlUp != null)
            {
                StartCounter(dlgLvlUp);
                return true;
            }
            return false;
        }
    }
    /// <summary>
    /// 属性变化的提升
    /// </summary>
    public class TipTweenProp : TipTweenBase
    {
        public TipTweenProp(UETipTweenMan tipTweenMan)
        {
            mTipTweenMan = tipTweenMan;
        }
        /// <summary>
        /// mParams[0] must be a List of DlgTipProp.PlayerPropInc. Otherwise the dialog is
        /// initialised with null.
        /// </summary>
        public override bool DoPlayTween()
        {
            DlgTipProp dlgTipProp = UEGlobal.GetUIMan().OpenDialog<DlgTipProp>(false);
            if (dlgTipProp != null)
            {
                List<DlgTipProp.PlayerPropInc> lstInc = null;
                if (mParams != null
                    && mParams.Length >= 1)
                {
                    lstInc = (List<DlgTipProp.PlayerPropInc>)mParams[0];
                }
                dlgTipProp.Init(lstInc);
                StartCounter(dlgTipProp);
                return true;
            }
            return false;
        }
    }
    /// <summary>
    /// AddTween silently drops requests once this many tweens are waiting.
    /// </summary>
    public const int MAX_COUNT = 10;
    public Queue<TipTweenBase> mTipTweens;
    public UETipTweenMan()
    {
        mTipTweens = new Queue<TipTweenBase>();
    }
    /// <summary>
    /// After the enqueue, a count of 1 means the queue was empty and this tween is the head, so it
    /// starts at once. If it cannot play, it is removed immediately. Later tweens wait until
    /// FinishTween.
    /// </summary>
    public void AddTween(TipTweenType type, params object[] args)
    {
        if (mTipTweens != null
            && mTipTweens.Count >= MAX_COUNT)
        {
            return;
        }
        TipTweenBase tipTween = CreateTipTween(type);
        if (tipTween != null)
        {
            tipTween.SetParam(args);
            mTipTweens.Enqueue(tipTween);
            if (mTipTweens.Count <= 1)
            {
                if (tipTween.DoPlayTween() == false)
                {
                    mTipTweens.Dequeue();
                }
            }
        }
    }
    /// <summary>
    /// Ignored unless the caller is the current head. A tween that is no longer at the front cannot
    /// pop another.
    /// </summary>
    public void FinishTween(TipTweenBase tipTween)
    {
        if (tipTween != null
            && mTipTweens.Count > 0
            && mTipTweens.Peek() == tipTween)
        {
            mTipTweens.Dequeue();
            while (mTipTweens.Count > 0)
            {
                // Followers are tried in turn. One that fails is dequeued and the next is tried.
                if (mTipTweens.Peek().DoPlayTween() == false)
                {
                    mTipTweens.Dequeue();
                }
                else
                {
                    break;
                }
            }
        }
    }
    /// <summary>
    /// Drops all waiting tweens, including the head. Dialogs already shown are not closed here.
    /// </summary>
    public void ClearTips()
    {
        if (mTipTweens != null)
        {
            mTipTweens.Clear();
        }
    }
    /// <summary>
    /// 获取并且执行当前队列的
    /// </summary>
    public void Tick(uint deltime)
    {
        if (mTipTweens != null
            && mTipTweens.Count > 0)
        {
            TipTweenBase tipTween = mTipTweens.Peek();
            if (tipTween != null)
            {
                tipTween.Tick(deltime);
            }
        }
    }
    /// <summary>
    /// Each tween gets this manager so it can report back through FinishTween.
    /// </summary>
    private TipTweenBase CreateTipTween(TipTweenType type)
    {
        switch (type)
        {
            case TipTweenType.Exp:
                {
                    return new TipTweenExp(this);
                }
            case TipTweenType.LvlUp:
                {
                    return new TipTweenLvlUp(this);
                }
            case TipTweenType.FightPoint:
                {
                    return new TipTweenFightPower(this);
                }
            case TipTweenType.Prop:
                {
                    return new TipTweenProp(this);
                }
        }
        return null;
    }
}
