/*
 * Shows a TimeLimit indicator when the player is not limited and any child task of activity 6 is
 * currently active for the host. Missing task or activity managers give false. It marks the main
 * open-buttons control, the main-menu activity button and the activity dialog's hang-up button.
 */
using System.Collections.Generic;

/// <summary>
/// 主界面-活动-冒险系统红点
/// </summary>
public class UERedPointTimeLimtiActivity : UERedPointBase
{

    public override bool CanShow()
    {
        List<UIDataRedPointLevel> lstRedLevel = UIDataUtil.GetLstRedPointLevel();
        int curLevel = UEGlobal.GetHostPlayerLevel();
        // Unlike most points, this gate does not require a host player before checking
        // activity_limit.
        if (lstRedLevel != null && lstRedLevel.Count > 0 && UEGlobal.IsLimited(lstRedLevel[0].activity_limit))
        {
            //受限制了
            return false;
        }

        //看下活动对应的所有任务是不是--都领取完了.
        UEHostTask task = UEGlobal.GetHostTaskMan();
        if (task == null)
        {
            return false;
        }
        if (UEGlobal.GetActivityMan() == null)
        {
            return false;
        }


        // The child task ids of activity 6 come from the activity manager.
        List<uint> listTaskId = UEGlobal.GetActivityMan().GetActivity(6).GetRelateChildTasks();
        for (int i = 0; i < listTaskId.Count; i++)
        {
            // Zero ids are skipped. Example: ids [0, 12, 15] with only 15 active returns true at
            // 15; if none are active the loop ends and the result is false.
            if (listTaskId[i] > 0 && task.GetActiveTaskByID(listTaskId[i]) != null)
            {
                return true;
            }
        }

        return false;
    }

    protected override void SetRedPointBtns()
    {
        DlgMain main = UEGlobal.GetUIMan().GetDialog<DlgMain>();
        if (main != null)
        {
            this.AddBtn(main._openMainButtons);
        }

        DlgMainMenu menu = UEGlobal.GetUIMan().GetDialog<DlgMainMenu>();
        if (menu != null)
        {
            this.AddBtn(menu._activeButton);
        }

        DlgActivity act = UEGlobal.GetUIMan().GetDialog<DlgActivity>();
        if (act != null)
        {
            this.AddBtn(act.HangupBtn);
        }

    }

    /// <summary>
    /// 显示时限类型的红点.
    /// </summary>
    /// <returns></returns>
    public override DlgButton.RedPointType GetRedPointType()
    {
        // TimeLimit wins or loses against other showing points on shared buttons according to the
        // per-button merge.
        return DlgButton.RedPointType.TimeLimit;
    }

}
