/*
 * Shows the host player's selected target (name, level, HP, break bar and the target's own target)
 * plus a timed skill bar over it. TargetUpdate is called repeatedly, for example by DlgTargetMain.
 * On each call it reads the host's selection, resets the skill bar and closes the operate menu
 * when the selection changes, and refreshes through the player or NPC path; both paths set mTTId
 * and call UpdateTT. ShowSkillProgress starts the skill bar and TargetUpdate advances it. It ends
 * when its time runs out, when InterruptSkill's fade finishes into SkillTweenOver, or in OnHide.
 * OnInit must run first so the tweens and the bar's rest position and alpha are captured.
 */
using UnityEngine;
using System;

public class DlgTarget : DlgChild
{
    public UILabel _name;
    public UILabel _lv;
    public DlgHPProgress _hpBar;
    public UISlider _breakValue;
    public UISlider _skillValue;
    public UILabel _skillNameLabel;
    public DlgButton _operateBtn;
    public DlgButton TargetBtn;
    public UILabel TargetLabel;
    public UISprite Icon;

    /// <summary>
    /// Set by UpdateTargetPlayer to true when the HP bar was filled for a newly selected player and
    /// to false for a repeat; the NPC path leaves it unchanged.
    /// </summary>
    protected bool ChangeTarget;
    /// <summary>
    /// mPreTargetId holds the id shown before the current TargetUpdate call, mCurTargetId the id
    /// shown now, and mTTId the id the shown target has itself selected.
    /// </summary>
    long mPreTargetId = 0;
    long mCurTargetId = 0;
    long mTTId = 0;

    /// <summary>
    /// mCurTime counts up toward mTotalTime; mSkillForward chooses a filling bar (cur/total) or a
    /// draining one (1 - cur/total).
    /// </summary>
    float mTotalTime = 0.0f;
    float mCurTime = 0.0f;
    bool mSkillForward = false;

    /// <summary>
    /// Tweens found on the skill bar at init; the defaults are its resting alpha and position,
    /// restored by ShowSkillProgress after InterruptSkill's tweens have moved or faded it.
    /// </summary>
    TweenAlpha mSkillTweenAlpha = null;
    TweenPosition mSkillTweenPostion = null;
    float mDefaultAlpha = 0.0f;
    Vector3 mDefaultPostion = Vector3.zero;

    /// <summary>
    /// Wires the button callbacks and caches the skill bar's tweens; only the alpha tween's finish
    /// event is hooked, so an interrupt ends when the fade completes.
    /// </summary>
    override public void OnInit()
    {
        base.OnInit();
        if (_operateBtn != null)
        {
            _operateBtn.SetOnClickCallback(OnOperateClick);
        }

        if (TargetBtn != null)
        {
            TargetBtn.SetOnClickCallback(OnTargetClick);
        }

        if (_skillValue != null)
        {
            mSkillTweenAlpha = _skillValue.gameObject.GetComponent<TweenAlpha>();
            mSkillTweenPostion = _skillValue.gameObject.GetComponent<TweenPosition>();
            if (mSkillTweenAlpha != null)
            {
                mSkillTweenAlpha.onFinished.Add(new EventDelegate(SkillTweenOver));
            }
            // Recorded before any tween has run, so these are the untouched rest values.
            mDefaultPostion = _skillValue.transform.localPosition;
            mDefaultAlpha = _skillValue.alpha;
        }
    }

    public void TargetUpdate()
    {
        if (UEGlobal.GetHostPlayer() == null)
        {
            return;
        }

        // A selection of 0 means nothing is selected: the panel hides and any open target menu
        // closes.
        long playerId = UEGlobal.GetHostPlayer().GetSelTarget();
        if (playerId == 0)
        {
            Hide();
            ShowOperateMenu(false);
            return;
        }

        // Copied before mCurTargetId changes, so during this call the two ids differ only when the
        // selection is new; the refresh paths use that to call _hpBar.SetValue with false.
        mPreTargetId = mCurTargetId;
        if (playerId != mCurTargetId)
        {
            mCurTargetId = playerId;

            // A skill bar belongs to the previous target, so it is dropped on a switch.
            _skillValue.gameObject.SetActive(false);
            ShowOperateMenu(false);
        }

        // An id that is neither a player nor an NPC id leaves the labels as they were, but the
        // skill bar below still advances.
        if (UENetDef.IsPlayerID(playerId))
        {
            UpdateTargetPlayer(playerId);
        }
        else if (UENetDef.IsNPCID(playerId))
        {
            UpdateTargetNpc(playerId);
        }

        if (_skillValue.gameObject.activeSelf)
        {
            // Example: with mTotalTime 2 and mCurTime 0.5, a forward bar shows 0.25 and a reverse
            // bar 0.75; once mCurTime reaches 2 the bar hides.
            mCurTime += Time.deltaTime;
            if (mSkillForward)
                _skillValue.value = mCurTime / mTotalTime;
            else
                _skillValue.value = 1.0f - mCurTime / mTotalTime;


            if (mCurTime >= mTotalTime)
            {
                HideSkillProgress();
            }
        }
    }

    /// <summary>
    /// Fills the panel from a UEPlayer; the panel hides if the id no longer resolves to a player.
    /// </summary>
    protected void UpdateTargetPlayer(long iTargetID)
    {
        UEPlayer player = UEGlobal.GetPlayer(iTargetID);
        if (player == null)
        {
            Hide();
            return;
        }

        Show();

        if (Icon != null)
        {
            Icon.gameObject.SetActive(true);
            Icon.spriteName = UEPlayerUtil.GetProfIcon(player.Profession);
        }

        // The name is shown only when RenameTime is positive; otherwise the label is blanked.
        if (player.RenameTime > 0)
        {
            _name.text = player.Name;
            UIUtility.AppendDebugMaxHP(_name, player.CurHP, player.MaxHP);
        }
        else
        {
            _name.text = string.Empty;
        }
        _name.color = player.GetNameColor();

        _lv.text = UEGlobal.GetString("LEVEL") + player.Level;
        _lv.color = player.GetNameColor();
        // With MaxHP 0 the HP bar keeps its previous state; players always pass 1 where NPCs pass
        // GetHpBarNum().
        if (player.MaxHP != 0)
        {
            if (mPreTargetId == mCurTargetId)
            {
                _hpBar.SetValue(player.CurHP, player.MaxHP, 1);
                ChangeTarget = false;
            }
            else
            {
                _hpBar.SetValue(player.CurHP, player.MaxHP, 1, false);
                ChangeTarget = true;
            }

        }
        // Players never show the break bar.
        _breakValue.gameObject.SetActive(false);

        // Stores whom the target has selected and refreshes the target-of-target button.
        mTTId = player.GetSelTarget();
        UpdateTT();
    }

    /// <summary>
    /// Fills the panel from a UENPC. Labels and colours are compared before assignment so unchanged
    /// values are not written on every call.
    /// </summary>
    protected virtual void UpdateTargetNpc(long iTargetID)
    {
        UENPC npc = UEGlobal.GetNPC(iTargetID);
        if (npc == null)
        {
            Hide();
            return;
        }

        Show();

        if (Icon != null)
        {
            Icon.gameObject.SetActive(false);
        }

        string name = npc.Name;
        if (!_name.text.Equals(name))
        {
            _name.text = name;
        }
        UIUtility.AppendDebugMaxHP(_name, npc.CurHP, npc.MaxHP);

        if (npc.GetNameColor() != _name.color)
        {
            _name.color = npc.GetNameColor();
        }

        name = UEGlobal.GetString("LEVEL") + npc.Level;
        if (!name.Equals(_lv.text))
        {// 经常会GC
            _lv.text = name;
        }

        if (_lv.color != npc.GetNameColor())
        {
            _lv.color = npc.GetNameColor();
        }
        if (npc.MaxHP != 0)
        {
            if (mPreTargetId == mCurTargetId)
            {
                _hpBar.SetValue(npc.CurHP, npc.MaxHP, npc.GetHpBarNum(), true);
            }
            else
            {
                _hpBar.SetValue(npc.CurHP, npc.MaxHP, npc.GetHpBarNum(), false);
            }
        }

        // The break bar is shown only for monsters with a positive MaxBP; for example, CurBP 30 of
        // MaxBP 120 gives 0.25.
        if (npc.IsMonster() && npc.MaxBP > 0)
        {
            _breakValue.gameObject.SetActive(true);
            _breakValue.value = ((float)npc.CurBP) / npc.MaxBP;
        }
        else
        {
            _breakValue.gameObject.SetActive(false);
        }

        mTTId = npc.GetSelTarget();
        UpdateTT();
    }

    /// <summary>
    /// Shows the name of whoever the target has selected. The button is hidden when mTTId resolves
    /// to no NPC or player, when the name is empty, or when the target has selected itself (mTTId
    /// equals mCurTargetId).
    /// </summary>
    void UpdateTT()
    {
        if (TargetBtn != null && TargetLabel != null)
        {
            UEObject target = UEGlobal.GetObject(mTTId);
            string name = string.Empty;
            if (target != null && target is UENPC)
            {
                name = (target as UENPC).Name;
            }
            else if (target != null && target is UEPlayer)
            {
                name = (target as UEPlayer).Name;
            }

            if (string.IsNullOrEmpty(name) || mCurTargetId == mTTId)
            {
                TargetBtn.Show(false);
            }
            else
            {
                TargetLabel.text = name;
                TargetBtn.Show(true);
            }
        }
    }

    /// <summary>
    /// Starts or resumes the bar at currentTime, so a skill already in progress begins part filled.
    /// Both tweens are reset and disabled, and the rest position and alpha are reapplied directly.
    /// </summary>
    public virtual void ShowSkillProgress(bool forward, float totalTime, float currentTime, string skillName)
    {
        if (_skillValue == null)
            return;

        mTotalTime = totalTime;
        mCurTime = currentTime;
        mSkillForward = forward;

        if (forward)
            _skillValue.value = mCurTime / mTotalTime;
        else
            _skillValue.value = 1.0f - mCurTime / mTotalTime;


        if (mSkillTweenAlpha != null)
        {
            mSkillTweenAlpha.ResetToBeginning();
            mSkillTweenAlpha.enabled = false;// 先禁用 为了不回调 tweenover
        }
        if (mSkillTweenPostion != null)
        {
            mSkillTweenPostion.RestToEnd();
            mSkillTweenPostion.enabled = false;
        }

        // Activating the bar is what makes TargetUpdate advance mCurTime from here on.
        _skillValue.gameObject.SetActive(true);
        _skillNameLabel.text = skillName;
        _skillValue.transform.localPosition = mDefaultPostion;
        _skillValue.alpha = mDefaultAlpha;
    }

    /// <summary>
    /// Only deactivates the bar; mCurTime is left as is until the next ShowSkillProgress overwrites
    /// it.
    /// </summary>
    public virtual void HideSkillProgress()
    {
        _skillValue.gameObject.SetActive(false);
    }

    /// <summary>
    /// Opens the operate menu for player targets only, and only while it is not already open, so a
    /// second click does not close it.
    /// </summary>
    void OnOperateClick()
    {
        bool bPlayer = UENetDef.IsPlayerID(mCurTargetId);
        if (!bPlayer)
        {
            // 目前先只对玩家做相关操作
            return;
        }

        DlgTargetMenu menu = UEGlobal.GetUIMan().GetDialog<DlgTargetMenu>();
        if (menu == null || !menu.IsShow())
        {
            if (UEGlobal.IsServerCentral())
            {
                // 中央服禁止弹出对某个玩家的操作菜单
                return;
            }
            ShowOperateMenu(true);
        }
    }

    /// <summary>
    /// Moves the host's selection to the target's own target, unless that id is not positive or is
    /// the host itself; the next TargetUpdate then shows the new target.
    /// </summary>
    void OnTargetClick()
    {
        if (mTTId > 0 && mTTId != UEGlobal.GetHostPlayerID())
        {
            UEHostPlayer hostPlayer = UEGlobal.GetHostPlayer();
            if (hostPlayer != null)
            {
                hostPlayer.UCSelectTarget(mTTId);
            }
        }
    }

    /// <summary>
    /// Opening hands mCurTargetId to DlgTargetMenu.SetPlayer, which chooses the friend buttons for
    /// that player.
    /// </summary>
    void ShowOperateMenu(bool isShow)
    {
        if (isShow)
        {
            DlgTargetMenu menu = UEGlobal.GetUIMan().OpenDialog<DlgTargetMenu>();
            if (menu)
            {
                menu.SetPlayer(mCurTargetId);
            }
        }
        else
        {
            UEGlobal.GetUIMan().HideDialog<DlgTargetMenu>();
        }
    }

    /// <summary>
    /// Plays the fade and move tweens from their start while the bar stays active with its current
    /// value. The move tween runs only when an alpha tween exists, and the bar hides when the fade
    /// finishes. TargetUpdate keeps advancing mCurTime meanwhile and can hide the bar earlier.
    /// </summary>
    public virtual void InterruptSkill()
    {
        if (mSkillTweenAlpha != null)
        {
            mSkillTweenAlpha.ResetToBeginning();
            mSkillTweenAlpha.PlayForward();

            if (mSkillTweenPostion != null)
            {
                mSkillTweenPostion.ResetToBeginning();
                mSkillTweenPostion.PlayForward();
            }
        }
    }

    /// <summary>
    /// Finish callback of the alpha tween: both tweens are disabled before the bar is hidden.
    /// </summary>
    void SkillTweenOver()
    {
        if (mSkillTweenPostion != null)
        {
            mSkillTweenPostion.enabled = false;
        }
        if (mSkillTweenAlpha != null)
        {
            mSkillTweenAlpha.enabled = false;
        }
        HideSkillProgress();
    }

    /// <summary>
    /// Clears the skill bar and the HP bar so the next target starts from a fresh display.
    /// </summary>
    public override void OnHide()
    {
        base.OnHide();
        HideSkillProgress();
        if (_hpBar != null)
        {
            _hpBar.Clear();
        }
    }
}
