/*
 * Offers three donation tiers, each with a task id and a cost. A click on a tier runs checks in
 * order: the task can be received, the gate is open, the task is not complete, and there are
 * enough funds. Then it shows an OK/Cancel box. Pressing OK sends a task notify for that id and
 * closes the mClickNext gate, which all three handlers share. RefreshTimes reopens the gate, hides
 * every tier button and shows the three completion markers. OnInit shows that same state when the
 * first task is already complete, and closing the dialog reopens the league main dialog.
 */
using System;
using LANRAREL;
using UnityEngine;

public class DlgLeagueDonation : DlgPanel
{
    public UILabel          TimesLabel;

    public DlgButton        PrimaryBtn;
    public DlgButton        MiddleBtn;
    public DlgButton        HighBtn;

    public GameObject       OverObj1;
    public GameObject       OverObj2;
    public GameObject       OverObj3;

    /// <summary>
    /// Task ids, one per tier button. Each id is checked with the task manager and also handed to
    /// the confirmation box as its first info value.
    /// </summary>
    public const uint TASKID1 = 736;
    public const uint TASKID2 = 884;
    public const uint TASKID3 = 885;

    /// <summary>
    /// MONEY1 is compared against the treasure's Money field, while MONEY2 and MONEY3 go through
    /// CheckCash. Each value is also formatted into its tier's confirmation text.
    /// </summary>
    public const uint MONEY1 = 5000;
    public const uint MONEY2 = 100;
    public const uint MONEY3 = 998;

    /// <summary>
    /// Click gate read by all three handlers. It turns false once OK is pressed in any tier's
    /// confirmation, so later clicks do nothing until RefreshTimes sets it back to true.
    /// </summary>
    private bool mClickNext = true;

    // base methods
    public override void OnInit()
    {
        base.OnInit();

        if (PrimaryBtn != null)
        {
            // Callbacks are registered before the task-manager lookup, so the buttons stay wired
            // even when the method returns early because the manager is missing.
            PrimaryBtn.SetOnClickCallback(OnClickPrimaryBtn);
        }

        if (MiddleBtn != null)
        {
            MiddleBtn.SetOnClickCallback(OnClickMiddleBtn);
        }

        if (HighBtn != null)
        {
            HighBtn.SetOnClickCallback(OnClickHighBtn);
        }

        UEHostTask rHostTask = UEGlobal.GetHostTaskMan();
        if (null == rHostTask)
        {
            return;
        }

        // Only TASKID1's completion is tested here. When it is complete, all three buttons are
        // hidden and all three markers are shown, the same end state that RefreshTimes produces.
        if (rHostTask.IsTaskComplete(TASKID1))
        {
            TimesLabel.text = UEGlobal.GetString("LEAGUE_DONATION_TIMES");
            if (PrimaryBtn != null)
            {
                PrimaryBtn.gameObject.SetActive(false);
            }

            if (MiddleBtn != null)
            {
                MiddleBtn.gameObject.SetActive(false);
            }

            if (HighBtn != null)
            {
                HighBtn.gameObject.SetActive(false);
            }

            if (OverObj1 != null)
            {
                OverObj1.SetActive(true);
            }

            if (OverObj2 != null)
            {
                OverObj2.SetActive(true);
            }

            if (OverObj3 != null)
            {
                OverObj3.SetActive(true);
            }
        }
    }

    /// <summary>
    /// Primary tier. The checks stop at the first failure, and only the completed-task and
    /// low-money cases show a notice. The other failures return silently.
    /// </summary>
    public void OnClickPrimaryBtn()
    {
        //检查任务领取
        if (false == UEGlobal.GetHostTaskMan().CheckCanReceiveTaskMannually(TASKID1))
        {
            return;
        }

        if (false == mClickNext)
        {
            return;
        }

        UEHostTask rHostTask = UEGlobal.GetHostTaskMan();
        if (null == rHostTask)
        {
            return;
        }

        if (rHostTask.IsTaskComplete(TASKID1))
        {
            UEGlobal.ShowNotify(UEGlobal.GetString("LEAGUE_DONATION_FINISHED"), DlgTipMan.MessageType.ERROR);
            return;
        }

        UEHostTreasure hostTreasure = UEGlobal.GetHostTreasure();
        // A missing treasure object skips the funds check and lets the flow reach the
        // confirmation. With a treasure present, Money 4999 is below 5000 and stops with the lack
        // notice, while 5000 passes.
        if (null != hostTreasure && hostTreasure.Money < MONEY1)
        {
            UEGlobal.ShowNotify(UEGlobal.GetString("LEAGUE_MONEY1_LACK"), DlgTipMan.MessageType.ERROR);
            return;
        }

        string msg = string.Format(UEGlobal.GetString("LEAGUE_DONATION_CONFIRM_MONEY"), MONEY1);

        // TASKID1 travels as info1 and is cast back to uint in the callback, so the notify carries
        // the id the box was opened with. Cancel leaves mClickNext unchanged.
        UEGlobal.PopupMsgBox(DlgMsgBox.MB_STYLE.OK_CANCEL, msg, string.Empty, delegate(DlgMsgBox.MB_BUTTON witchbth, object info1, object info2, object info3)
        {
            if (witchbth == DlgMsgBox.MB_BUTTON.OK)
            {
                UEC2SCmd.UEGSC2STaskNotify(4, (uint)info1);
                this.mClickNext = false;
            }
            return;
        }, TASKID1);
    }

    /// <summary>
    /// Middle tier, the same flow as the primary tier with two differences. A missing treasure
    /// object returns silently here, and funds are checked through CheckCash against MONEY2.
    /// </summary>
    public void OnClickMiddleBtn()
    {
        //检查任务领取
        if (false == UEGlobal.GetHostTaskMan().CheckCanReceiveTaskMannually(TASKID2))
        {
            return;
        }

        if (false == mClickNext)
        {
            return;
        }

        UEHostTreasure hostTreasure = UEGlobal.GetHostTreasure();
        if (null == hostTreasure)
        {
            return;
        }

        UEHostTask rHostTask = UEGlobal.GetHostTaskMan();
        if (null == rHostTask)
        {
            return;
        }

        if (rHostTask.IsTaskComplete(TASKID2))
        {
            UEGlobal.ShowNotify(UEGlobal.GetString("LEAGUE_DONATION_FINISHED"), DlgTipMan.MessageType.ERROR);
            return;
        }

        Int64 leftMoney = 0;
        // CheckCash gets MONEY2 and fills leftMoney by reference, but nothing below reads
        // leftMoney. A false result stops with the lack notice and no box is shown.
        if (false == hostTreasure.CheckCash(MONEY2, ref leftMoney, true))
        {
            UEGlobal.ShowNotify(UEGlobal.GetString("LEAGUE_MONEY2_LACK"), DlgTipMan.MessageType.ERROR);
            return;
        }

        string msg = string.Format(UEGlobal.GetString("LEAGUE_DONATION_CONFIRM_CASH"), MONEY2);

        UEGlobal.PopupMsgBox(DlgMsgBox.MB_STYLE.OK_CANCEL, msg, string.Empty, delegate(DlgMsgBox.MB_BUTTON witchbth, object info1, object info2, object info3)
        {
            if (witchbth == DlgMsgBox.MB_BUTTON.OK)
            {
                UEC2SCmd.UEGSC2STaskNotify(4, (uint)info1);
                this.mClickNext = false;
            }
            return;
        }, TASKID2);
    }

    /// <summary>
    /// High tier, the same flow as the middle tier using TASKID3 and MONEY3. Here the task manager
    /// is looked up before the treasure.
    /// </summary>
    public void OnClickHighBtn()
    {
        //检查任务领取
        if (false == UEGlobal.GetHostTaskMan().CheckCanReceiveTaskMannually(TASKID3))
        {
            return;
        }

        if (false == mClickNext)
        {
            return;
        }

        UEHostTask rHostTask = UEGlobal.GetHostTaskMan();
        if (null == rHostTask)
        {
            return;
        }

        UEHostTreasure hostTreasure = UEGlobal.GetHostTreasure();
        if (null == hostTreasure)
        {
            return;
        }

        if (rHostTask.IsTaskComplete(TASKID3))
        {
            UEGlobal.ShowNotify(UEGlobal.GetString("LEAGUE_DONATION_FINISHED"), DlgTipMan.MessageType.ERROR);
            return;
        }

        Int64 leftMoney = 0;
        if (false == hostTreasure.CheckCash(MONEY3, ref leftMoney, true))
        {
            UEGlobal.ShowNotify(UEGlobal.GetString("LEAGUE_MONEY2_LACK"), DlgTipMan.MessageType.ERROR);
            return;
        }

        string msg = string.Format(UEGlobal.GetString("LEAGUE_DONATION_CONFIRM_CASH"), MONEY3);

        UEGlobal.PopupMsgBox(DlgMsgBox.MB_STYLE.OK_CANCEL, msg, string.Empty, delegate(DlgMsgBox.MB_BUTTON witchbth, object info1, object info2, object info3)
        {
            if (witchbth == DlgMsgBox.MB_BUTTON.OK)
            {
                UEC2SCmd.UEGSC2STaskNotify(4, (uint)info1);
                this.mClickNext = false;
            }
            return;
        }, TASKID3);
    }

    /// <summary>
    /// Closing this dialog opens the league main dialog non-modally.
    /// </summary>
    public override void OnClose()
    {
        base.OnClose();

        UEGlobal.GetUIMan().OpenDialog<DlgLeagueMain>(false);
    }

    /// <summary>
    /// Reopens the click gate and, at the same time, puts the view in its finished state: the
    /// buttons are hidden and the markers shown.
    /// </summary>
    public void RefreshTimes()
    {
        if (TimesLabel != null)
        {
            TimesLabel.text = UEGlobal.GetString("LEAGUE_DONATION_TIMES");
        }
        
        
        mClickNext = true;

       // Each group changes only when all three of its references are set. If any one is null,
       // that whole group keeps its current visibility.
       if (PrimaryBtn != null && MiddleBtn != null && HighBtn != null)
       {
            PrimaryBtn.gameObject.SetActive(false);
            MiddleBtn.gameObject.SetActive(false);
            HighBtn.gameObject.SetActive(false);
       }

       if (OverObj1 != null && OverObj2 != null && OverObj3 != null)
       {
           OverObj1.SetActive(true);
           OverObj2.SetActive(true);
           OverObj3.SetActive(true);
       }
    }
}
