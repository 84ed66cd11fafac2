/*
 * Decides how an experience gain is shown. ReceiveExp stores the gain in an IncExp and picks an
 * on-screen origin from the gain's reason. It then compares the gain with a threshold taken either
 * from a fixed value or from a rate of the exp the current level needs. Smaller gains get a small
 * floating tip through DlgTip3DMan; larger ones are handed to the tip tween manager for the large
 * animation, whose DlgLargeExp child is hidden at init.
 */
using UnityEngine;
using LANRAREL.Rpcdata;

public class IncExp
{
    public IncExp(long expAdd, long exp, int level)
    {
        expInc = expAdd;
        curExp = exp;
        curLevel = level;
    }

    public long expInc { get; set; }
    public long curExp { get; set; }
    public int curLevel { get; set; }

}

public class ExpReasonType
{
    /// <summary>
    /// These values are matched against cmd.reason in ReceiveExp; any other reason uses the centre
    /// anchor.
    /// </summary>
    public const int TASK_FINISH = 4;
    public const int GET_AWARD = 5;
    public const int KILL_MONSTER = 2;
}

public class DlgCommonExp : DlgPanel
{
    public DlgLargeExp _largeExp;
    public Transform _mainTask;
    public Transform _regionTask;
    public Transform _center;

    //金色与白色经验滚动动画的分界值
    public float DIVIDING_EXP_VALUE = -1;
    //金色与白色经验滚动动画的分界值（比率）
    public float DIVIDING_EXP_RATE = -1;

    private IncExp mCurCmd;

    public override void OnInit()
    {
        base.OnInit();
        _largeExp = GetDialog<DlgLargeExp>();
        _largeExp.Hide();
    }

    public void ReceiveExp(UEGSS2CReceiveExp cmd, long curExp, int level)
    {
        if (!IsShow())
        {
            Show();
        }
        mCurCmd = new IncExp(cmd.exp, curExp, level);

        // Stays at the zero vector when a finished task is neither a key nor a region task, or
        // when its template is not found.
        Vector3 vec = new Vector3(0, 0, 0);       
        switch (cmd.reason)
        {
            case ExpReasonType.TASK_FINISH:
                {
                    UETaskMan taskMan = UEGlobal.GetTaskMan();
                    if (taskMan != null)
                    {
                        UETaskDef.UETask task = taskMan.GetTaskTempByID((uint)cmd.param);
                        if (task != null)
                        {
                            if (task.IsKeyTask())
                            {
                                vec = _mainTask.position;
                            }
                            else if (task.IsRegionTask())
                            {
                                vec = _regionTask.position;
                            }
                        }
                    }
                }
                break;
            case ExpReasonType.GET_AWARD:
                {
                    UIManager uiMan = UEGlobal.GetUIMan();
                    if (uiMan == null)
                    {
                        // A missing UI manager ends the whole call here, after the panel was shown
                        // and before any tip appears.
                        return;
                    }
                    vec = uiMan.GetLastHitButton().gameObject.transform.position;
                }
                break;
            case ExpReasonType.KILL_MONSTER:
                {
                    vec = cmd.pos;
                    // Projects the monster's world position to the screen through the main camera,
                    // drops the depth, then maps the point into the UI camera's world space so the
                    // tip starts over the monster.
                    vec = Camera.main.WorldToScreenPoint(vec);
                    vec.z = 0;
                    vec = UICamera.currentCamera.ScreenToWorldPoint(vec);
                }
                break;
            default:
                {
                    UIManager uiMan = UEGlobal.GetUIMan();
                    if (uiMan == null)
                    {
                        return;
                    }
                    vec = _center.position;
                }
                break;
        }
        _largeExp.GetCurLevelNeedExp(mCurCmd.curLevel);
        // A positive DIVIDING_EXP_VALUE wins; otherwise the threshold is the rate times the
        // level's needed exp. For example, value -1, rate 0.1 and need 5000 give 500, so a gain of
        // 300 takes the small tip and a gain of 800 takes the large animation. With both fields at
        // their -1 defaults the threshold is negative, so every non-negative gain takes the large
        // path.
        float devidingExpValue = DIVIDING_EXP_VALUE > 0 ? DIVIDING_EXP_VALUE : DIVIDING_EXP_RATE * _largeExp.CurLevelNeedExp;
        if (mCurCmd.expInc < devidingExpValue)
        {
            DlgTip3DMan tip3DMan = UEGlobal.GetUIMan().OpenDialog<DlgTip3DMan>();
            if (tip3DMan != null)
            {
                tip3DMan.ShowSmallExpTip(vec, mCurCmd.expInc);
            }
            // A small gain leaves the panel open only while a large animation is still playing.
            if (!_largeExp.IsPlaying)
            {
                Hide();
            }
        }
        else
        {
            // A large gain that arrives while the animation is already playing queues nothing
            // here.
            if (!_largeExp.IsPlaying && UEGlobal.GetTipTweenMan() != null)
            {
                UEGlobal.GetTipTweenMan().AddTween(UETipTweenMan.TipTweenType.Exp, new object[] { mCurCmd, vec });
            }
        }
    }

}
