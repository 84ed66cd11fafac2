/*
 * Skill-button bar with six DlgButtonSkill slots indexed by SkillBtnID; every press, release and
 * long-press event funnels into shared handlers that take the slot index. Each Tick reads the host
 * player to pick the normal or shape-changed shortcut set. It also repeats the big button's press
 * while held, rebinds each visible slot's shortcut, icon and effect, and folds or unfolds the bar
 * with a tween to follow PrepareFighting. Pressing the big button outside that state enters it
 * instead of casting. The fold state and tween playback are read from the Noraml1 slot alone.
 */
using System;
using UnityEngine;

public class DlgMainSkill : DlgChild
{
    /// <summary>
    /// Tween group IDs passed to UEUITools to reset or play the unfold and fold animations.
    /// </summary>
    public const int UNFOLD_TWEEN_ID = 1;
    public const int FOLD_TWEEN_ID = 2;

    public class SkillBtnType
    {
        public const int NORMAL = 0;
        public const int SHAPE = 1;
    }

	/// <summary>
	/// Slot indexes into _btns. OnInit indexes slots 0 to 5 directly and the loops run to Count, so
	/// _btns needs at least six non-null entries.
	/// </summary>
	public class SkillBtnID
	{
		public const int Big = 0;
		public const int Noraml1 = 1;
		public const int Noraml2 = 2;
		public const int Noraml3 = 3;
		public const int Noraml4 = 4;
        public const int Servant = 5;
		public const int Count = 6;
	}

    public DlgButtonSkill[] _btns;    
    public DlgButton MountBtn;
    public string _activeCSkillEffectPath;    

    /// <summary>
    /// SHAPE while the host player uses shape-changed skills, NORMAL otherwise; recomputed at the
    /// start of each Tick.
    /// </summary>
    private int mBtnType;
    /// <summary>
    /// Millisecond time of the last long-press repeat; Tick uses it to space the repeats.
    /// </summary>
    private uint mLastClickTime;
    private bool mLongPress;
    /// <summary>
    /// Slot being repeated by a long press; -1 until a long press starts, and only the big slot
    /// ever sets it.
    /// </summary>
    private int mLongPressBtnId;

    public override void OnCreate()
    {
        base.OnCreate();
        // Slots start hidden here; OnInit shows and initialises them.
        if (_btns != null)
        {
            for (int i = 0; i < _btns.Length; i++)
            {
                if (_btns[i] != null)
                {
                    _btns[i].Show(false);
                }
            }
        }
    }

	public override void OnInit()
	{
		base.OnInit();        

        _btns[SkillBtnID.Big].SetOnPressDownCallback(OnPressBigBtn);
        _btns[SkillBtnID.Noraml1].SetOnPressDownCallback(OnPressBtn1);
        _btns[SkillBtnID.Noraml2].SetOnPressDownCallback(OnPressBtn2);
        _btns[SkillBtnID.Noraml3].SetOnPressDownCallback(OnPressBtn3);
        _btns[SkillBtnID.Noraml4].SetOnPressDownCallback(OnPressBtn4);
        _btns[SkillBtnID.Servant].SetOnPressDownCallback(OnPressBtnServant);

        _btns[SkillBtnID.Big].SetOnPressUpCallback(OnReleaseBigBtn);
        _btns[SkillBtnID.Noraml1].SetOnPressUpCallback(OnReleaseBtn1);
        _btns[SkillBtnID.Noraml2].SetOnPressUpCallback(OnReleaseBtn2);
        _btns[SkillBtnID.Noraml3].SetOnPressUpCallback(OnReleaseBtn3);
        _btns[SkillBtnID.Noraml4].SetOnPressUpCallback(OnReleaseBtn4);
        _btns[SkillBtnID.Servant].SetOnPressUpCallback(OnReleaseBtnServant);

        // The servant slot gets no long-press handler, so it never repeats.
        _btns[SkillBtnID.Big].SetOnLongPressCallback(OnLongPressBigBtn);
        _btns[SkillBtnID.Noraml1].SetOnLongPressCallback(OnLongPressBtn1);
        _btns[SkillBtnID.Noraml2].SetOnLongPressCallback(OnLongPressBtn2);
        _btns[SkillBtnID.Noraml3].SetOnLongPressCallback(OnLongPressBtn3);
        _btns[SkillBtnID.Noraml4].SetOnLongPressCallback(OnLongPressBtn4);

        mBtnType = SkillBtnType.NORMAL;
        mLastClickTime = 0;
        mLongPress = false;
        mLongPressBtnId = -1;

        //记录展开时的按钮位置用来确定是折叠的方向
        Vector3 unfoldSkillBtnPos = _btns[SkillBtnID.Big].transform.localPosition;
        for (int i = 0; i < _btns.Length; i++)
        {
            if (_btns[i] != null)
            {
                _btns[i].Show();
                _btns[i].Init(_activeCSkillEffectPath);
            }
        }

        // The bar starts folded without animation. If the player is already preparing to fight,
        // the first Tick animates it open.
        Reset(false);
	}

    /// <summary>
    /// With animation, nothing happens unless the target state differs and no tween is running. In
    /// that case the slots first snap to the opposite pose, so the tween starts from a known
    /// position. Example: for a folded bar and isUnfold true, Reset(false) snaps it folded and then
    /// the unfold tween plays. Without animation the slots snap straight to the target.
    /// </summary>
    public void Unfold(bool isUnfold, bool withAnim)
    {
        if (withAnim)
        {
            // Tick calls this every frame; this guard keeps a running or unneeded tween from being
            // restarted.
            if (IsUnfold() != isUnfold &&
                IsPlaying() == false)
            {
                Reset(!isUnfold);
                PlayAnim(isUnfold);
            }
        }
        else
        {
            Reset(isUnfold);
        }
    }

    /// <summary>
    /// Snaps the bar by resetting the matching tween and each slot's fold state. The unfolded pose
    /// also hides the mount button, while the folded pose leaves it as it is.
    /// </summary>
    private void Reset(bool isUnfold)
    {
        if (isUnfold == true)
        {
            if (MountBtn != null)
            {
                MountBtn.Show(false);
            }
            UEUITools.ResetTween(this, UNFOLD_TWEEN_ID);
            for (int i = 0; i < SkillBtnID.Count; ++i)
            {
                if (_btns[i] != null)
                {
                    _btns[i].ResetUnfold(true);
                }
            }
        }
        else
        {
            UEUITools.ResetTween(this, FOLD_TWEEN_ID);
            for (int i = 0; i < SkillBtnID.Count; ++i)
            {
                if (_btns[i] != null)
                {
                    _btns[i].ResetUnfold(false);
                }
            }
        }
    }

    private bool PlayAnim(bool isUnfold)
    {
        int mountNum = UEGlobal.GetHostUser() != null ? UEGlobal.GetHostUser().HostMount.GetCanMountNum() : 0;
        // Unfolding hides the mount button and folding shows it, each only when at least one mount
        // is available (0 when there is no host user). If a tween is already playing, nothing
        // starts, false is returned, and the mount button is hidden when no mount is available.
        if (isUnfold && IsPlaying() == false)
        {
            if (MountBtn != null && mountNum > 0)
            {
                MountBtn.Show(false);
            }
            UEUITools.PlayTween(this, UNFOLD_TWEEN_ID, true);
            return true;
        }
        else if (!isUnfold && IsPlaying() == false)
        {
            if (MountBtn != null && mountNum > 0)
            {
                MountBtn.Show(true);
            }
            UEUITools.PlayTween(this, FOLD_TWEEN_ID, true);
            return true;
        }
        if (mountNum == 0 && MountBtn != null)
        {
            MountBtn.Show(false);
        }
        return false;
    }

	public override void OnHide()
	{
		base.OnHide();

        // Clears the long-press flag so the repeated big-button press stops while the bar is
        // hidden.
        mLongPress = false;
	}

    private void OnPressBigBtn()
    {
        OnPressSkillButton(SkillBtnID.Big);
    }

    private void OnPressBtn1()
    {
        OnPressSkillButton(SkillBtnID.Noraml1);
    }

    private void OnPressBtn2()
    {
        OnPressSkillButton(SkillBtnID.Noraml2);
    }

    private void OnPressBtn3()
    {
        OnPressSkillButton(SkillBtnID.Noraml3);
    }

    private void OnPressBtn4()
    {
        OnPressSkillButton(SkillBtnID.Noraml4);
    }

    private void OnPressBtnServant()
    {
        OnPressSkillButton(SkillBtnID.Servant);
    }

    private void OnReleaseBigBtn()
    {
        OnReleaseSkillButton(SkillBtnID.Big);
    }

    private void OnReleaseBtn1()
    {
        OnReleaseSkillButton(SkillBtnID.Noraml1);
    }

    private void OnReleaseBtn2()
    {
        OnReleaseSkillButton(SkillBtnID.Noraml2);
    }

    private void OnReleaseBtn3()
    {
        OnReleaseSkillButton(SkillBtnID.Noraml3);
    }

    private void OnReleaseBtn4()
    {
        OnReleaseSkillButton(SkillBtnID.Noraml4);
    }

    private void OnReleaseBtnServant()
    {
        OnReleaseSkillButton(SkillBtnID.Servant);
    }

    private void OnLongPressBigBtn()
    {
        OnLongPressSkillBtn(SkillBtnID.Big);
    }

    private void OnLongPressBtn1()
    {
        OnLongPressSkillBtn(SkillBtnID.Noraml1);
    }

    private void OnLongPressBtn2()
    {
        OnLongPressSkillBtn(SkillBtnID.Noraml2);
    }

    private void OnLongPressBtn3()
    {
        OnLongPressSkillBtn(SkillBtnID.Noraml3);
    }

    private void OnLongPressBtn4()
    {
        OnLongPressSkillBtn(SkillBtnID.Noraml4);
    }

    private void OnLongPressSkillBtn(int quickIdx)
    {
        // Only the big slot (index 0) starts a repeat. Setting mLastClickTime to now delays the
        // first repeat by 355 ms.
        if (quickIdx != 0) return;
        mLastClickTime = UETimeUtil.GetMilliSecond();
        mLongPressBtnId = quickIdx;
        mLongPress = true;
    }

	protected void OnReleaseSkillButton(int skillBtnId)
	{
        // Releasing the big slot ends the repeat before any other check, so the repeat stops even
        // when casting is not allowed.
        if (skillBtnId == SkillBtnID.Big) mLongPress = false;
        UEHostPlayer hostPlayer = UEGlobal.GetHostPlayer();
        if (hostPlayer == null || hostPlayer.CheckCanCastSkill(true) == false)
        {
            return;
        }
        if (skillBtnId < 0 || skillBtnId >= _btns.Length)
        {
            return;
        }

        DlgButtonSkill skillBtn = _btns[skillBtnId];
        // A locked slot only shows its notice and runs nothing, unless the host player has a
        // changed entity. Release passes false and press passes true.
        if (hostPlayer.ChangedEntity == null && skillBtn.IsLock == true)
        {
            skillBtn.ShowNotice(false);
            return;
        }

        UEShortcut shortcut = skillBtn.GetShortcut();
        UEHostUserSkill hostSkill = UEGlobal.GetHostUserSkill();
        if (shortcut == null || hostSkill == null)
        {
            return;
        }
        shortcut.ExecuteRelease();
	}

    protected void OnPressSkillButton(int skillBtnId)
    {
        UEHostPlayer hostPlayer = UEGlobal.GetHostPlayer();
        if (hostPlayer == null || hostPlayer.CheckCanCastSkill(true) == false)
        {
            return;
        }
        if (skillBtnId < 0 || skillBtnId >= _btns.Length)
        {
            return;
        }
        DlgButtonSkill skillBtn = _btns[skillBtnId];
        if (hostPlayer.ChangedEntity == null && skillBtn.IsLock == true)
        {
            skillBtn.ShowNotice(true);
            return;
        }

        // 点击大按钮做战斗状态转换
        if (skillBtnId == SkillBtnID.Big && !hostPlayer.PrepareFighting)
        {
            // The prepare-fighting counter is reset and unpaused before the refusal checks, so it
            // restarts even when entry fails in world instance 4 or without an attached weapon.
            hostPlayer.CntPrepareFighting.Reset(false);
            hostPlayer.CntPrepareFighting.pause = false;
            if (UEGlobal.GetCurWorld() != null && UEGlobal.GetCurWorld().InstanceID == 4)
            {
                UEGlobal.ShowNotify(UEGlobal.GetString("CANNOT_FIGHT_HERE"), DlgTipMan.MessageType.ERROR);
                return;
            }

            GameObject leftWeapon, rightWeapon;
            if (!hostPlayer.GetWeaponAttacher(out leftWeapon, out rightWeapon))
            {
                UEGlobal.ShowNotify(UEGlobal.GetString("CANNOT_FIGHT_NO_WEAPON"), DlgTipMan.MessageType.ERROR);
                return;
            }
            hostPlayer.EnterPrepareFighting();
        }
        else
        {
            // Runs for any other slot, or for the big slot once the player is already preparing to
            // fight. It resets both fighting counters and runs the bound shortcut; with no
            // shortcut or no host skill data, nothing is cast.
            UEHostUserSkill hostSkill = UEGlobal.GetHostUserSkill();
            hostPlayer.CntPrepareFighting.Reset(false);
            hostPlayer.CntOutOfFighting.Reset(false);

            UEShortcut shortcut = skillBtn.GetShortcut();
            if (shortcut == null || hostSkill == null)
            {
                return;
            }
            shortcut.Execute(true, true);
        }

        // After a successful press in either branch, a mounted player gets a mount request with 0
        // and the current mount ID. Every early return above skips this.
        if (hostPlayer.MountID > 0)
        {
            UEHostMount hostMount = UEGlobal.GetHostMount();
            if (hostMount != null)
            {
                hostMount.RequestMount(0, (int)hostPlayer.MountID);
            }
        }
    }

	protected override void Tick() 
	{
        // 更新在变形技能与普通技能之间切换的状态
        UEHostPlayer hostPlayer = UEGlobal.GetHostPlayer();
        if (hostPlayer != null)
        {
            if (hostPlayer.IsUsingShapedSkill())
            {
                mBtnType = SkillBtnType.SHAPE;
            }
            else
            {
                mBtnType = SkillBtnType.NORMAL;
            }
        }

        // Repeats every 355 ms while the big slot is held: a long press at 1000 ms fires at 1355
        // and then 1710. Once the player is preparing to fight, each repeat runs the big slot's
        // shortcut.
        if (mLongPress && UETimeUtil.GetMilliSecond() - mLastClickTime >= 355)
        {
            OnPressSkillButton(mLongPressBtnId);
            mLastClickTime = UETimeUtil.GetMilliSecond();
        }

        UpdateSkillBtns();
        UpdateSkillBtnState(false);
	}

    /// <summary>
    /// forceReset snaps the bar to the player's PrepareFighting state; otherwise the bar animates
    /// there. Once no tween is playing, each slot's alpha is reset to match the fold state.
    /// </summary>
    public void UpdateSkillBtnState(bool forceReset)
    {
        UEHostPlayer hostPlayer = UEGlobal.GetHostPlayer();
        if (hostPlayer != null)
        {
            if (forceReset)
            {
                Unfold(hostPlayer.PrepareFighting, false);
            }
            else
            {
                Unfold(hostPlayer.PrepareFighting, true);
            }
        }
        if (!IsPlaying())
        {
            MakeSureBtnsAlpha(IsUnfold());
        }
    }

    private void UpdateSkillBtns()
    {
        UEHostPlayer hostPlayer = UEGlobal.GetHostPlayer();
        if (hostPlayer == null)
        {
            return;
        }

        long curSelId = hostPlayer.GetSelTarget();

        // Skill effects show only when the bar is not animating and the player is preparing to
        // fight.
        bool effectShow = IsPlaying() == false && hostPlayer.PrepareFighting == true;
        for (int i = 0; i < SkillBtnID.Count; i++)
        {
            if (_btns == null || i >= _btns.Length)
            {
                continue;
            }

            DlgButtonSkill skillBtn = _btns[i];
            // Hidden slots are skipped and keep their previous binding.
            if (skillBtn == null || skillBtn.IsShow() == false)
            {
                continue;
            }

            if (i >= SkillBtnID.Big && i < SkillBtnID.Count)
            {
                UEShortcutSkill sc = null;
                DlgButtonSkill.IconState iconState = DlgButtonSkill.IconState.NONE;
                // The servant slot takes the servant shortcut. Every other slot takes index i of
                // the normal set (SHOW_ALL icons) or of the changed set (NO_LOCKED icons). A
                // missing set, or an entry that is not a skill shortcut, leaves the slot bound to
                // null.
                if (i == SkillBtnID.Servant)
                {
                    sc = UEShortcutMan.Get().GetServantShortCut();
                    iconState = DlgButtonSkill.IconState.SHOW_ALL;
                }
                else
                {
                    if (mBtnType == SkillBtnType.NORMAL)
                    {
                        UEShortcutSet set = UEShortcutMan.Get().GetNormalSCSet();
                        sc = set != null ? set.GetShortcut(i) as UEShortcutSkill : null;
                        iconState = DlgButtonSkill.IconState.SHOW_ALL;
                    }
                    else if (mBtnType == SkillBtnType.SHAPE)
                    {
                        UEShortcutSet set = UEShortcutMan.Get().GetChangedSCSet();
                        sc = set != null ? set.GetShortcut(i) as UEShortcutSkill : null;
                        iconState = DlgButtonSkill.IconState.NO_LOCKED;
                    }
                }
                skillBtn.SetBtnID(i);
                skillBtn.SetShortcut(sc);
                skillBtn.UpdateShortcutIcon(iconState);
                // The effect also needs a bound skill whose current skill is not the default.
                skillBtn.SetBtnEffectVisible(effectShow && (sc != null && !sc.IsCurrentSkillDefault()));
            }
        }
    }

    /// <summary>
    /// Noraml1 stands for the whole bar. Without it, the bar counts as folded and not animating.
    /// </summary>
    private bool IsUnfold()
    {
        if (SkillBtnID.Noraml1 < _btns.Length && _btns[SkillBtnID.Noraml1] != null)
        {
            return _btns[SkillBtnID.Noraml1].IsUnfold();
        }
        return false;
    }

    private bool IsPlaying()
    {
        if (SkillBtnID.Noraml1 < _btns.Length && _btns[SkillBtnID.Noraml1] != null)
        {
            return _btns[SkillBtnID.Noraml1].IsPlaying();
        }
        return false;
    }

    private void MakeSureBtnsAlpha(bool isUnfold)
    {
        for (int i = 0; i < SkillBtnID.Count; ++i)
        {
            if (_btns == null || i >= _btns.Length)
            {
                continue;
            }
            if (_btns[i] != null)
            {
                _btns[i].ResetAlpha(isUnfold);
            }
        }
    }
}
