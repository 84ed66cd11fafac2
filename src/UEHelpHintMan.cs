/*
 * Runs the tutorial help hints that are defined in config. Init loads the hint and event configs.
 * OnHelpEvent maps a game event to a hint id, and TrigHelpHint checks the hint's profession, level
 * and trigger-count limits. Trigger counts are kept per id in mHelpTimes and are saved and
 * restored through Marshal and UnMarshal. Tick drives the active hint through its stages: a start
 * delay, then waiting for the target dialog, aligning to a target transform, and opening the hint,
 * cover or guide dialog, which subscribes UIGestureInput. A matching gesture on the close target,
 * or a timeout, calls EndCurHelpHint. That tears down the dialogs, clears all per-hint state,
 * unsubscribes and may trigger a chained NextHelp.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using LANRAREL.Common;
using BelraVex;

public class UEHelpHintMan
{
    /// <summary>
    /// Starts with no active hint and no trigger counts. Init must still run, because TrigHelpHint
    /// and OnHelpEvent return early while the configs are null.
    /// </summary>
    public UEHelpHintMan()
    {
        mHelpTimes = new Dictionary<uint, uint>();
        mCurHelpHint = null;
        mCurHelpStarted = false;
        mPanelOpened = false;
        mCurHintTickCount = 0;
        topLeft = new Vector3(0, 0, 0);
        bottomRight = new Vector3(0, 0, 0);
        mHintSetSucceed = false;
        mIsDlgHintShow = false;
        mIsGuidMoving = false;
        mIsGuidATK = false;
        AlignDlg = null;
        AlignImg = null;
        mGuideSkillID = -1;
        clickTime = 0;
    }

    /// <summary>
    /// AlignImg is the transform the hint points at and is resolved by AlignToObj. AlignDlg is the
    /// dialog that paths are resolved under. CloseTrans is the object whose gesture ends the hint.
    /// EndCurHelpHint clears all three.
    /// </summary>
    public Transform AlignImg { set; get; }
    public DlgPanel AlignDlg { set; get; }
    public Transform CloseTrans { set; get; }
    public void SetGuideSkill(int skillID)
    {
        mGuideSkillID = skillID;
    }
    public int GetGuideSkill()
    {
        return mGuideSkillID;
    }

    /// <summary>
    /// 对应技能是不是引导技能
    /// 只有1,2键才有引导
    /// </summary>
    public bool IsGuideSkill(int skillID, int btnID)
    {
        // True only when the guide skill id is positive, equals both skillID and the host branch's
        // default skill for btnID, and btnID is 1 or 2. For example, with a guide skill of 5 and
        // button 1's default also 5, IsGuideSkill(5, 1) is true, while a call with button 3 is
        // false.
        if ((mGuideSkillID > 0)
         && UEGlobal.GetSkillRuneMan() != null
         && (mGuideSkillID == UEGlobal.GetSkillRuneMan().GetDefaultSkillID(UEGlobal.GetHostPlayer().Branch, btnID))
         && (mGuideSkillID == skillID)
            )
        {
            if ((btnID == 1) || (btnID == 2))
            {
                return true;
            }

        }

        return false;

    }
    public bool CanGuideSkill
    {
        get
        {
            return mCanGuideSkill;
        }
        set
        {
            mCanGuideSkill = value;
        }
    }

    /// <summary>
    /// Returns false and leaves both configs null when the config manager is absent. Every trigger
    /// is then ignored.
    /// </summary>
    public bool Init()
    {
        if (UEXmlConfigMan.GetInstance() != null)
        {
            mHelpInfoConf = UEXmlConfigMan.GetInstance().GetConfig<UEHelpInfoConf>(UEXmlConfigMan.ConfigType.HelpInfo);
            mHelpEventConf = UEXmlConfigMan.GetInstance().GetConfig<UEHelpEventConf>(UEXmlConfigMan.ConfigType.HelpEvent);
            return true;
        }
        return false;
    }

    public HelpInfo GetCurHelpInfo()
    {
        return mCurHelpHint;
    }

    /// <summary>
    /// Reading an unseen id inserts a zero entry, so this lookup also grows mHelpTimes and the
    /// count written by Marshal.
    /// </summary>
    public uint GetHelpTriTimes(int helpId)
    {
        uint val = 0;
        if (!mHelpTimes.TryGetValue((uint)helpId, out val))
        {
            mHelpTimes.Add((uint)helpId, 0);
            return 0;
        }

        return val;
    }

    /// <summary>
    /// Id 0 is ignored. Otherwise the count is added or overwritten.
    /// </summary>
    public void SetHelpTrigTimes(uint helpId, uint times)
    {
        if (helpId <= 0 || times < 0)
        {
            return;
        }

        if (!mHelpTimes.ContainsKey(helpId))
        {
            mHelpTimes.Add(helpId, times);
        }
        else
        {
            mHelpTimes[helpId] = times;
        }
    }

    public void TrigHelpHint(int helpId)
    {
        if (mHelpInfoConf == null)
        {
            return;
        }

        HelpInfo info = mHelpInfoConf.GetHelpInfo(helpId);
        if (info == null)
        {
            return;
        }

        UEHostPlayer host = UEGlobal.GetHostPlayer();
        int level = host == null ? 0 : host.Level;

        // The profession check applies only when ReqProf is positive, and each level bound only
        // when it is non-negative. For example, with ReqLvlMin 10 and ReqLvlMax -1, level 8 is
        // rejected and level 12 passes.
        if (((info.ReqProf > 0) && (host == null || info.ReqProf != host.Profession))
            || ((info.ReqLvlMin >= 0) && (info.ReqLvlMin > level))
            || ((info.ReqLvlMax >= 0) && (info.ReqLvlMax < level)))
        {
            return;
        }

        uint triedTimes = GetHelpTriTimes(helpId);
        // A TrigTimesMax of 0 means there is no limit. With a maximum of 3, a hint already
        // triggered 3 times is rejected.
        if (triedTimes < 0 || (triedTimes >= info.TrigTimesMax && info.TrigTimesMax > 0))
        {
            return;
        }

        if (mCurHelpHint != null)
        {
            // Ending the current hint may start its NextHelp recursively, which is why
            // mCurHelpHint is checked again.
            EndCurHelpHint(false);
            // A chained NextHelp is now active and takes precedence over this trigger.
            if (mCurHelpHint != null)
            {
                return;
            }
        }

        // The count rises before any UI appears, so a hint that later fails to align still uses up
        // one trigger.
        SetHelpTrigTimes((uint)helpId, triedTimes + 1);
        mCurHelpHint = info;
        mCurHelpStarted = false;
        mCurHintTickCount = 0;

        //设置技能栏展开
        if (mCurHelpHint.SkillUnFold)
        {
            if (host != null)
            {
                host.EnterPrepareFighting();
            }

            DlgMainSkill skillDlg = UEGlobal.GetUIMan().GetDialog<DlgMainSkill>();
            if (skillDlg != null)
            {
                skillDlg.Unfold(true, false);
            }
        }

        // With no delay the hint starts now. Otherwise Tick starts it once the accumulated deltime
        // reaches DelayStartCnt.
        if (mCurHelpHint.DelayStartCnt == 0)
        {
            StartCurHelpHint();
            mCurHintTickCount = 0;
        }

        if (mCurHelpHint.UseCover)
        {
            // Showing the cover also stops the robot.
            ShowHintCover();
        }
    }

    public void StartCurHelpHint()
    {
        if (mCurHelpHint == null)
        {
            return;
        }

        // Tick acts on the hint's stages only after this flag is set.
        mCurHelpStarted = true;

        SDKMan.GetInstance().DataBreakPoint("Game_Help_Hint_Start", string.Format("id:{0}", mCurHelpHint.HelpId));

        // The first backslash-separated segment of AlignImg names the dialog, and Tick looks the
        // dialog up by that name. For example, "DlgA\Panel\Btn" gives "DlgA". The value is written
        // into the shared HelpInfo object.
        if (!string.IsNullOrEmpty(mCurHelpHint.AlignImg))
        {
            string[] Dlgpath = mCurHelpHint.AlignImg.Split('\\');
            mCurHelpHint.AlignDlg = Dlgpath[0];
        }

        // These flags are cleared so that Tick opens the hint UI afresh for this hint.
        mIsDlgHintShow = false;
        mIsGuidMoving = false;
        mIsGuidATK = false;
    }

    //获取关闭引导的对象
    public void GetCloseObj()
    {
        // CloseType 2 leaves no close target, so the press and click branches of UIGestureInput
        // ignore every event.
        if (mCurHelpHint.CloseType == 2)//点击其他任何输入源关闭
        {
            CloseTrans = null;
        }
        else
        {
            // Only gesture types 0, 3 and 4 resolve a target. The order of checks is item id
            // first, then a grid cell (using TrigCloseImg's path, or AlignImg's), then the
            // TrigCloseImg path, then AlignImg itself when no item id is set.
            if (mCurHelpHint.GestureType == 3 || mCurHelpHint.GestureType == 4 || mCurHelpHint.GestureType == 0)//点击引导关闭
            {
                if (mCurHelpHint.TrigItemId > -1)
                {
                    CloseTrans = GetObjByItemID((uint)mCurHelpHint.TrigItemId);
                }

                if (mCurHelpHint.TrigCell > -1)
                {
                    if (mCurHelpHint.TrigCloseImg != null)
                    {
                        CloseTrans = GetObjByCellID(mCurHelpHint.TrigCloseImg, mCurHelpHint.TrigCell);
                    }
                    else
                    {
                        CloseTrans = GetObjByCellID(mCurHelpHint.AlignImg, mCurHelpHint.TrigCell);
                    }
                }
                else if (mCurHelpHint.TrigCloseImg != null)
                {
                    CloseTrans = GetObjByObjPath(mCurHelpHint.TrigCloseImg);
                }
                else if (mCurHelpHint.TrigItemId <= -1)
                {
                    CloseTrans = AlignImg;
                }
                // Climbs to the nearest ancestor that has a BoxCollider and stops at
                // DlgRoot.Instance. The close target therefore becomes the object that can receive
                // the input.
                while (CloseTrans != null && !CloseTrans.Equals(DlgRoot.Instance) && CloseTrans.GetComponent<BoxCollider>() == null)
                {
                    CloseTrans = CloseTrans.parent;
                }


                // Both problems are only logged, and the hint carries on.
                if (CloseTrans != null)
                {
                    DlgButton CloseTarBtn = CloseTrans.GetComponent<DlgButton>();
                    if (CloseTarBtn == null && mCurHelpHint.AlignImg != null)
                    {
                        BelraVex.UELogMan.LogError(mCurHelpHint.AlignImg + "xml配置错误 控件和父级控件都不是按钮");
                    }
                }
                else
                {
                    BelraVex.UELogMan.LogError(mCurHelpHint.AlignImg + "没有碰撞域");
                }
            }
        }
    }

    public void UIGestureInput(UIManager.UIGestureType type, GameObject go)
    {
        // Gestures are dropped when there is no active hint, the gesture type differs from the
        // configured GestureType, the panel has not been opened and aligned, or a press or click
        // arrives with no close target.
        if (mCurHelpHint == null || type != (UIManager.UIGestureType)mCurHelpHint.GestureType || !mPanelOpened ||
            (type == UIManager.UIGestureType.PressDown && CloseTrans == null) ||
            (type == UIManager.UIGestureType.PressUp && CloseTrans == null) ||
            (type == UIManager.UIGestureType.Click && CloseTrans == null)) return;
        if (type == UIManager.UIGestureType.JoystickMove)
        {
            EndCurHelpHint(false);
        }
        else if (type == UIManager.UIGestureType.PressDown ||
            type == UIManager.UIGestureType.PressUp ||
            type == UIManager.UIGestureType.Click)
        {
            if (CloseTrans == null) return;
            // Only gestures on the close target count. The hint ends once the count reaches
            // ClickTime; for example, with ClickTime 2 the second click ends it.
            if (go.Equals(CloseTrans.gameObject))
            {
                clickTime++;
                if (clickTime >= mCurHelpHint.ClickTime)
                {
                    EndCurHelpHint(false);
                    clickTime = 0;
                }
            }
        }
        else if (type == UIManager.UIGestureType.CameraRotaion)
        {
            EndCurHelpHint(false);
        }
    }

    public Transform GetObjByItemID(uint id)
    {
        if (AlignDlg != null)
        {
            // The item id is looked up as a cell of AlignDlg. A missing dialog or cell is logged
            // and returns null.
            DlgCellBase cell = AlignDlg.GetCellByID(id);
            if (cell != null)
            {
                return cell.transform;
            }
        }
        BelraVex.UELogMan.LogError("HelphintConfig  AlignItemId配置错误");
        return null;
    }

    public Transform GetObjByCellID(string str, int index)
    {
        // Segment 0 is the dialog name and is skipped. The walk descends from AlignDlg one segment
        // at a time until it reaches a node with a DlgGridViewBase, then looks up the last segment
        // under cell `index`. For example, "Dlg\Root\Grid\Icon" with index 2 finds Root, then
        // Grid, and returns the child "Icon" of cell 2. AlignDlg must be set.
        string[] path = str.Split('\\');
        Transform parent = AlignDlg.transform;
        int j = 1;
        parent = parent.Find(path[j]);
        while (parent != null && parent.GetComponent<DlgGridViewBase>() == null)
        {
            j++;
            parent = parent.Find(path[j]);
        }
        if (parent == null)
        {
            BelraVex.UELogMan.LogError("HelphintConfig  CellID配置错误");
            return null;
        }

        DlgGridViewBase grid = parent.GetComponent<DlgGridViewBase>();
        if (grid != null)
        {
            return grid.GetCell(index).transform.Find(path[path.Length - 1]);
        }
        BelraVex.UELogMan.LogError("HelphintConfig  CellID配置错误");
        return null;
    }

    public Transform GetObjByObjPath(string str)
    {
        string[] path = str.Split('\\');
        if (AlignDlg != null)
        {
            string path_ = null;
            // Joins segments 1 onward with '/' for Transform.Find relative to AlignDlg, so
            // "Dlg\Panel\Btn" becomes "Panel/Btn". A path with a single segment searches for that
            // segment itself.
            for (int i = 1; i < path.Length - 1; i++)
            {
                path_ = path_ + path[i] + "/";
            }
            path_ = path_ + path[path.Length - 1];
            return AlignDlg.transform.Find(path_);
        }
        BelraVex.UELogMan.LogError("HelphintConfig 配置错误 AlignImg 未找到");
        return null;
    }

    public void CloseHelphintDialog()
    {
        // Tick calls this on every frame that has no active hint, so these dialogs stay closed
        // between hints.
        UEGlobal.GetUIMan().CloseDialog<DlgHelpHint>();
        UEGlobal.GetUIMan().CloseDialog<DlgGuidMoving>();
        UEGlobal.GetUIMan().CloseDialog<DlgHintCover>();
    }

    public void EndCurHelpHint(bool timeout = false)
    {
        if (mCurHelpHint == null)
        {
            return;
        }

        // The timeout argument only affects this reported data.
        SDKMan.GetInstance().DataBreakPoint("Game_Help_Hint_End", string.Format("id:{0} timeout:{1}", mCurHelpHint.HelpId, timeout));

        if (mCurHelpHint.UseCover)
        {
            HideHintCover();
        }

        //8帧动画停止
        if (mCurHelpHint.FrameType == 4 && AlignImg != null)
        {
            DlgButton align = AlignImg.GetComponent<DlgButton>();
            if (align != null)
            {
                align.ShowSurroundEffect(false);
            }
        }

        DlgHelpHint helpDlg = UEGlobal.GetUIMan().GetDialog<DlgHelpHint>();
        if (helpDlg != null && (helpDlg.gameObject.activeSelf))
        {
            // With no NextHelp the dialogs are closed. When a hint is chained they are only
            // hidden, and the next hint opens them again.
            if (mCurHelpHint.NextHelp <= 0)
            {
                UEUITools.ResetTween(helpDlg.gameObject);
                UEUITools.PlayTween(helpDlg, 1, false);
                helpDlg.Close();
            }
            else
            {
                helpDlg.Hide();
            }
        }
        DlgGuidMoving GUdlg = UEGlobal.GetUIMan().GetDialog<DlgGuidMoving>();
        if (GUdlg != null && (GUdlg.gameObject.activeSelf))
        {
            if (mCurHelpHint.NextHelp <= 0)
            {
                GUdlg.Close();
            }
            else
            {
                GUdlg.Hide();
            }
        }

        //旁白在定时引导结束时释放
        if (mCurHelpHint != null)
        {
            if (mCurHelpHint.TrigTalk > 0)
            {
                UEGlobal.GetDialogMan().ShowTalk(mCurHelpHint.TrigTalk, UETalkType.NONE, string.Empty);
            }
        }

        // Per-hint state is cleared before NextHelp is triggered. Otherwise TrigHelpHint would see
        // this hint still active and end it again.
        mCurHelpStarted = false;
        mCurHintTickCount = 0;
        // The next id is read before mCurHelpHint is cleared.
        int nextHelp = mCurHelpHint.NextHelp;
        mCurHelpHint = null;
        AlignDlg = null;
        AlignImg = null;
        CloseTrans = null;
        mHintSetSucceed = false;
        mPanelOpened = false;

        if (nextHelp > 0)
        {
            TrigHelpHint(nextHelp);
        }

        UIManager uim = UEGlobal.GetUIMan();
        if (uim != null)
        {
            // Unsubscribing after the chain is safe, because the next hint subscribes only later,
            // from Tick.
            uim.UIGesture -= UIGestureInput;
        }
    }

    public void ShowHintCover()
    {
        // Stops the robot and shows the full cover in the hint's CoverType.
        DlgHintCover dlg = UEGlobal.GetUIMan().OpenDialog<DlgHintCover>(false);

        if (dlg == null)
        {
            return;
        }

        UERobot robot = UEGlobal.GetRobot();
        if (robot != null)
        {
            robot.SetRun(false, UERobot.RobotSourceType.SOURCE_MANNUAL);
        }

        dlg.ShowHintALL(mCurHelpHint.CoverType);
    }

    public void SetHintCover()
    {
        DlgHintCover dlg = UEGlobal.GetUIMan().OpenDialog<DlgHintCover>(false);
        if (dlg == null)
        {
            return;
        }

        // Covers the whole screen, centred on the origin. For example, 1920x1080 gives corners
        // (-960,540) and (960,-540). topLeft and bottomRight, taken from the hint or guide dialog,
        // mark the area left uncovered.
        Vector3 lastFilltopLeft = new Vector3((-Screen.width) / 2, (Screen.height) / 2, 0);
        Vector3 lastFilltopbot = new Vector3((Screen.width) / 2, (-Screen.height) / 2, 0);

        if (Vector3.Distance(lastFilltopLeft, lastFilltopbot) > 0 && Vector3.Distance(topLeft, bottomRight) >= 0)
        {
            bool war = dlg.SetHintCover(lastFilltopLeft, lastFilltopbot, topLeft, bottomRight, mCurHelpHint.CoverType);
            if (war)
            {
                dlg.Show();
            }
            else
            {
                dlg.Hide();
            }
        }

        // Dragging on the close target is disabled while the cover is up, and HideHintCover
        // enables it again.
        if (CloseTrans != null)
        {
            UIDragScrollView dragScrollView = CloseTrans.GetComponent<UIDragScrollView>();
            if (dragScrollView != null)
            {
                dragScrollView.enabled = false;
            }
        }
    }

    public void HideHintCover()
    {
        if (CloseTrans != null)
        {
            UIDragScrollView dragScrollView = CloseTrans.GetComponent<UIDragScrollView>();
            if (dragScrollView != null)
            {
                dragScrollView.enabled = true;
            }
        }

        DlgHintCover dlg = UEGlobal.GetUIMan().GetDialog<DlgHintCover>();

        if (dlg != null && dlg.active)
        {
            // The full cover is restored before hiding, so the next SetHintCover starts from a
            // complete cover.
            dlg.ShowHintALL(mCurHelpHint.CoverType);
            dlg.Hide();
        }
    }

    public void Tick(uint deltime)
    {
        if (mCurHelpHint == null)
        {
            CloseHelphintDialog();
            return;
        }

        // The count runs from the trigger until the start, and is then reset, so TimeOutCnt is
        // measured from the start.
        mCurHintTickCount += deltime;

        if (!mCurHelpStarted && mCurHintTickCount >= mCurHelpHint.DelayStartCnt)
        {
            StartCurHelpHint();
            mCurHintTickCount = 0;
        }
        else if (mCurHelpStarted)
        {
            // Types 0, 1 and 9 take one step per tick. The first step waits until the target
            // dialog is shown and aligns to it. A later tick opens the hint dialog.
            if (mCurHelpHint.HintType == 0 || mCurHelpHint.HintType == 1 || mCurHelpHint.HintType == 9)
            {
                if (!mPanelOpened)
                {
                    if (AlignDlg == null)
                    {
                        if (!string.IsNullOrEmpty(mCurHelpHint.AlignDlg))
                        {
                            AlignDlg = UEGlobal.GetUIMan().GetDialog(mCurHelpHint.AlignDlg);
                        }

                        // For a dungeon hint, the dungeon dialog replaces the named dialog. It is
                        // scrolled to the dungeon, and the dungeon's cell is selected while it is
                        // folded.
                        if (mCurHelpHint.DungeonId != -1)
                        {
                            DlgDungeon dungeonDialog = UEGlobal.GetUIMan().GetDialog<DlgDungeon>();
                            if (dungeonDialog != null)
                            {
                                AlignDlg = dungeonDialog;
                                dungeonDialog.ScrollToDungeonCell((uint)mCurHelpHint.DungeonId);
                                DlgDungeonCell cell = dungeonDialog.GetDungeonCell(mCurHelpHint.DungeonId);
                                if (cell != null && cell.IsFolding == true)
                                {
                                    dungeonDialog.SelectDungeonCell((uint)mCurHelpHint.DungeonId);
                                }
                            }
                        }
                    }

                    if (mCurHelpHint.UseCover)
                    {
                        // The cover is hidden while the target dialog is not showing.
                        if (!coverCanshow())
                        {
                            HideHintCover();
                        }
                    }

                    if ((AlignDlg != null) && (AlignDlg.ShowState == UIShowState.Show))
                    {
                        //如果是副本选择界面，还得检测副本选择对象是不是展开完成。
                        if (mCurHelpHint.DungeonId != -1)
                        {
                            DlgDungeon dungeonDialog = UEGlobal.GetUIMan().GetDialog<DlgDungeon>();
                            if (dungeonDialog != null)
                            {
                                DlgDungeonCell cell = dungeonDialog.GetCurrentSelectCell();
                                // Returning here until the selected cell has finished its fold
                                // animation retries on the next tick, and it also skips the
                                // timeout check below.
                                if (cell == null)
                                {
                                    return;
                                }

                                if (!cell.isFoldFinish)
                                {
                                    return;
                                }
                            }
                        }

                        // The panel is marked as opened before alignment. A failed lookup ends the
                        // hint at once.
                        mPanelOpened = true;
                        if (!AlignToObj())
                        {
                            EndCurHelpHint();
                            return;
                        }
                    }
                }
                else if (!mIsDlgHintShow)
                {
                    // A failed alignment of the hint dialog ends the hint.
                    if (!ShowHelpHintDlg())
                    {
                        EndCurHelpHint();
                        return;
                    }
                }
            }
            else if (mCurHelpHint.HintType == 2)
            {
                // Type 2 opens the movement guide once and then only waits for a gesture or the
                // timeout.
                if (!mIsGuidMoving)
                {
                    ShowGuidMove();
                    mPanelOpened = true;
                }
            }
            else if (mCurHelpHint.HintType == 3)
            {
                // Type 3 opens the target dialog and the main dialog on every tick, aligns once,
                // and then shows the attack guide.
                UEGlobal.GetUIMan().OpenDialog<DlgTargetMain>(false);
                AlignDlg = UEGlobal.GetUIMan().GetDialog<DlgMain>();
                if (AlignDlg == null)
                {
                    AlignDlg = UEGlobal.GetUIMan().OpenDialog<DlgMain>(false);
                }

                if (!mPanelOpened)
                {
                    if (AlignDlg != null && AlignDlg.ShowState == UIShowState.Show)
                    {
                        mPanelOpened = true;
                        if (!AlignToObj())
                        {
                            EndCurHelpHint();
                            return;
                        }
                    }
                }
                else if (!mIsGuidATK)
                {
                    ShowGuidATK();
                }
            }
            else if (mCurHelpHint.HintType == 10)
            {
                //无条件界面打开 使用技能
                if (mCurHelpHint.AlignImg != null)
                {
                    if (mCurHelpHint.SkillBtnId >= 0)
                    {
                        if (UEGlobal.GetSkillRuneMan() != null)
                        {
                            SetGuideSkill(UEGlobal.GetSkillRuneMan().GetDefaultSkillID(UEGlobal.GetHostPlayer().Branch, mCurHelpHint.SkillBtnId));                          
                        }
                        else
                        {
                            SetGuideSkill(-1);
                        }
                    }
                  
                    UEGlobal.GetUIMan().OpenDialog(mCurHelpHint.AlignImg, false);
                    EndCurHelpHint();
                    return;
                }
            }
            else
            {
                // Any other hint type ends immediately.
                EndCurHelpHint();
                return;
            }

            //防止时间初值配置错误
            if ((mCurHintTickCount > (mCurHelpHint.TimeOutCnt - 500)) && mCurHelpHint.CloseType == 1 &&
                mCurHelpHint.HintType == 0 && this.CloseTrans != null)
            {
                DlgButton closeTarBtn = this.CloseTrans.GetComponent<DlgButton>();
                if (closeTarBtn != null)
                {
                    closeTarBtn.SimulateClick();
                    closeTarBtn.SimulatePressDown();
                    closeTarBtn.SimulatePressUp();
                }
            }

            // Passing TimeOutCnt ends the hint with timeout set.
            if (mCurHelpHint != null && mCurHintTickCount > mCurHelpHint.TimeOutCnt)
            {
                EndCurHelpHint(true);
                return;
            }
        }

        return;
    }

    //全局坐标转移过来
    private bool AlignToObj()
    {
        // The first matching source decides the target: item id, then grid cell, then dungeon
        // button, then object path. A failed lookup returns false. If no source applies, or the
        // dungeon dialog is missing, AlignImg is left as it is and alignment still succeeds.
        if (mCurHelpHint.AlignItemId > 0)
        {
            AlignImg = GetObjByItemID((uint)mCurHelpHint.AlignItemId);
            if (AlignImg == null)
            {
                return false;
            }
        }
        else if (mCurHelpHint.CellID >= 0)
        {
            AlignImg = GetObjByCellID(mCurHelpHint.AlignImg, mCurHelpHint.CellID);
            if (AlignImg == null)
            {
                return false;
            }
        }
        else if (mCurHelpHint.DungeonId != -1 && mCurHelpHint.DungeonButton != -1)
        {
            DlgDungeon dungeon = UEGlobal.GetUIMan().GetDialog<DlgDungeon>();
            if (dungeon != null)
            {
                AlignImg = dungeon.GetDungeonButton(mCurHelpHint.DungeonId, mCurHelpHint.DungeonButton);
                if (AlignImg == null)
                {
                    return false;
                }
            }
        }
        else if (!string.IsNullOrEmpty(mCurHelpHint.AlignImg))
        {
            AlignImg = GetObjByObjPath(mCurHelpHint.AlignImg);
            if (AlignImg == null)
            {

                return false;
            }
        }

        GetCloseObj();

        return true;
    }
    private bool coverCanshow()
    {
        int[] rects = mCurHelpHint.AlignRect;
        // Either branch returns true exactly when AlignDlg exists and is shown. The rect test does
        // not change the result.
        if (rects != null && AlignDlg != null && (rects[2] - rects[0]) >= 0 && (rects[1] - rects[3]) >= 0)
        {
            if (AlignDlg.IsShow() == true)
            {
                return true;
            }
        }
        else if (AlignDlg != null && AlignDlg.IsShow() == true)
        {
            return true;
        }
        return false;
    }

    private bool ShowHelpHintDlg()
    {
        int[] rects = mCurHelpHint.AlignRect;

        DlgHelpHint helphintdialog = UEGlobal.GetUIMan().OpenDialog<DlgHelpHint>(false);

        if (helphintdialog != null)
        {
            helphintdialog.HintType = mCurHelpHint.HintType;
            helphintdialog.HintText = mCurHelpHint.HintText;
            helphintdialog.FrameType = mCurHelpHint.FrameType;
            helphintdialog.ModelID = mCurHelpHint.ModelID;
            helphintdialog.ModelNameID = mCurHelpHint.ModelNameID;
            helphintdialog.AudioID = mCurHelpHint.AudioID;

            // AlignRect is used when rects[2] >= rects[0] and rects[1] >= rects[3]; for example,
            // {0,100,200,0} aligns to that rect inside AlignDlg. Otherwise the dialog aligns to
            // AlignImg. With neither, mHintSetSucceed stays false, and the dialog is hidden while
            // true is still returned.
            if (rects != null && AlignDlg != null && (rects[2] - rects[0]) >= 0 && (rects[1] - rects[3]) >= 0)
            {
                mHintSetSucceed = helphintdialog.AlignToRect(AlignDlg.transform, rects);
                if (!mHintSetSucceed) return false;

            }
            else if (AlignImg != null)
            {
                mHintSetSucceed = helphintdialog.AlignToImage(AlignImg);
                if (!mHintSetSucceed) return false;
            }

            // Corners 1 and 3 become the uncovered area used by SetHintCover.
            topLeft = helphintdialog.AlignCorners[1];
            bottomRight = helphintdialog.AlignCorners[3];
            if (mCurHelpHint.UseCover && mHintSetSucceed)
            {
                SetHintCover();
            }
            helphintdialog.ShowInfo();
            if (mHintSetSucceed)
            {
                UEUITools.PlayTween(helphintdialog, 1);
            }
            else
            {
                helphintdialog.Hide();
            }
        }

        UIManager uim = UEGlobal.GetUIMan();
        if (uim != null)
        {
            // From here on, gestures can end the hint. mIsDlgHintShow stops Tick from opening the
            // dialog again.
            uim.UIGesture += UIGestureInput;
        }
        mIsDlgHintShow = true;

        return true;
    }

    private void ShowGuidMove()
    {
        DlgGuidMoving guidmoving = UEGlobal.GetUIMan().OpenDialog<DlgGuidMoving>(false);
        if (guidmoving != null)
        {
            guidmoving.HintText = mCurHelpHint.HintText;
            guidmoving.HintType = mCurHelpHint.HintType;
            guidmoving.ShowInfo();
            UIManager uim = UEGlobal.GetUIMan();
            if (uim != null)
            {
                uim.UIGesture += UIGestureInput;
            }
        }
        // The flag is set even if the dialog failed to open, so Tick does not retry.
        mIsGuidMoving = true;
    }

    private void ShowGuidATK()
    {
        DlgGuidMoving guidATK = UEGlobal.GetUIMan().OpenDialog<DlgGuidMoving>(false);
        if (guidATK != null)
        {
            guidATK.HintText = mCurHelpHint.HintText;
            guidATK.HintType = mCurHelpHint.HintType;
            if (AlignImg != null)
            {
                // A failed alignment ends the hint. When the dialog fails to open, mIsGuidATK
                // stays false and Tick retries on the next tick.
                mHintSetSucceed = guidATK.AlignToImage(AlignImg);
                if (!mHintSetSucceed)
                {
                    EndCurHelpHint();
                    return;
                }
                if (mHintSetSucceed)
                {
                    topLeft = guidATK.toLeftUp;
                    bottomRight = guidATK.toRightDown;
                    if (mCurHelpHint.UseCover)
                    {
                        SetHintCover();
                    }
                    guidATK.ShowInfo();
                }
                else
                {
                    guidATK.Hide();
                }
            }

            UIManager uim = UEGlobal.GetUIMan();
            if (uim != null)
            {
                uim.UIGesture += UIGestureInput;
            }

            mIsGuidATK = true;
        }
    }
    public void OnHelpEvent(int type, int eventID, int param = -1)
    {
        if (mHelpEventConf == null)
        {
            return;
        }

        // A non-negative id triggers that hint. A negative id ends the active hint whose id is its
        // negation; for example, -7 ends hint 7.
        int helpId = mHelpEventConf.GetEventHelpID(type, eventID, param);

        if (helpId >= 0)
        {
            TrigHelpHint(helpId);
        }
        else if (mCurHelpHint != null && mCurHelpHint.HelpId == -helpId)
        {
            EndCurHelpHint();
        }
    }

    public void ResetData()
    {
        mHelpTimes.Clear();
    }

    public OctetsStreamLE Marshal(OctetsStreamLE os)
    {
        // Writes the entry count, then one key and value pair per entry. UnMarshal reads the same
        // layout back as uints.
        os.marshal(mHelpTimes.Count);

        foreach (var it in mHelpTimes)
        {
            os.marshal(it.Key);
            os.marshal(it.Value);
        }

        return os;
    }

    public bool UnMarshal(OctetsStreamLE os, int version)
    {
        // Data older than version 2 carries no counts. Nothing is read, and the current counts are
        // kept.
        if (version < 2)
        {
            return true;
        }

        uint count = os.unmarshal_uint();

        mHelpTimes.Clear();

        for (int i = 0; i < count; ++i)
        {
            uint key = os.unmarshal_uint();
            uint val = os.unmarshal_uint();
            // For a duplicate key, the first value read is kept.
            if (!mHelpTimes.ContainsKey(key))
            {
                mHelpTimes.Add(key, val);
            }
        }

        return true;
    }

    private UEHelpInfoConf mHelpInfoConf = null;
    private UEHelpEventConf mHelpEventConf = null;

    /// <summary>
    /// Maps each help id to the number of times it has been triggered, and is checked against
    /// TrigTimesMax.
    /// </summary>
    public Dictionary<uint, uint> mHelpTimes;

    private HelpInfo mCurHelpHint;
    private bool mCurHelpStarted;

    /// <summary>
    /// Set once the target dialog is shown and alignment is done. UIGestureInput ignores gestures
    /// until then.
    /// </summary>
    private bool mPanelOpened;

    /// <summary>
    /// Accumulated deltime for the current hint, used for both DelayStartCnt and TimeOutCnt.
    /// </summary>
    private uint mCurHintTickCount;

    private Vector3 topLeft;
    private Vector3 bottomRight;

    private bool mHintSetSucceed;
    private bool mIsDlgHintShow;
    private bool mIsGuidMoving;
    private bool mIsGuidATK;

    private bool mCanGuideSkill = true;
    //引导技能
    private int mGuideSkillID = -1;

    /// <summary>
    /// Counts matching gestures on the close target toward ClickTime. It is reset only when that
    /// number is reached.
    /// </summary>
    private int clickTime;
}
