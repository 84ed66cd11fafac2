/*
 * Shows an animated 3D preview of the host player's skills, with a demo player attacking a dummy
 * target inside a viewport dialog. OnInit finds or creates the demo player and loads the target
 * model, and Tick waits until both entity models are ready before anything plays. PlaySkillPreview
 * fills playData from the skill shortcut config, and Tick then plays each skill's processes in
 * turn, waiting for each animation to end, with a pause on the counter before the list loops.
 * PlayActionName switches to a mode with no skill list that repeats one named action. The same
 * counter times both that repeat delay and the loop pause.
 */
using System.Collections.Generic;
using UnityEngine;

public class DlgSkillPreview : Dlg3DViewPort 
{
    public Transform playerModel;
    public Transform targetModel;
    public Transform camPos;
    /// <summary>
    /// Demo player fetched from the demo player manager by pid on each init. It is only created
    /// here if no usable one exists.
    /// </summary>
    UEDemoPlayer avatar;
    UENPC target;

    /// <summary>
    /// Skills for the current button and rune selection. It stays empty while the dialog is in
    /// named-action mode.
    /// </summary>
    List<UESkill> playData = new List<UESkill>();

    /// <summary>
    /// Position in playback: skillIndex indexes playData and processIndex indexes that skill's
    /// processes. Tick advances both.
    /// </summary>
    int skillIndex = 0;
    int processIndex = 0;
    /// <summary>
    /// Action last started by PlayAction. Tick treats its end as the cue to advance.
    /// </summary>
    string aniName = string.Empty;
    string innerActionName = string.Empty;
    /// <summary>
    /// Stays false until both entity models report ready. PlayAction does nothing before then.
    /// </summary>
    bool isResReady = false;
    /// <summary>
    /// The last selection, so a repeated PlaySkillPreview call is ignored. The fields start at 0,
    /// so a first call with 0, 0, 0 counts as a repeat.
    /// </summary>
    int lastBranch = 0;
    int lastBtnIndex = 0;
    int lastRune = 0;

    /// <summary>
    /// Millisecond counter that Tick fills from frame time.
    /// </summary>
    UECounter cnt = new UECounter();

    public override void OnInit()
    {
        base.OnInit();

        // A 2000 ms period gives about a two-second wait before the list loops or the named action
        // repeats.
        cnt.period = 2000u;
        cnt.Reset(false);

        if (UEGlobal.GetDemoPlayerMan() != null)
        {
            avatar = UEGlobal.GetDemoPlayerMan().GetDemoPlayer(25);    ///25为demoplayer内部约定的技能预览的人物pid
            // An existing demo player is reused only when its resources are complete. Otherwise
            // one is built from the login-role entry for the host's profession and gender.
            if (avatar == null || !avatar.IsResComplete())
            {
                if (playerModel != null)
                {
                    UEHostPlayer host = UEGlobal.GetHostPlayer();
                    UELoginRoleConf config = UEXmlConfigMan.GetInstance().GetConfig<UELoginRoleConf>(UEXmlConfigMan.ConfigType.LoginRole);
                    if (config != null && host != null)
                    {
                        UELoginRoleConf.CreateRoleInfo info = config.GetCreateRoleInfo(host.Profession, host.Gender);
                        if (info != null)
                        {
                            DemoPlayerInfo node = new DemoPlayerInfo();
                            node.pid = 25;
                            node.profession = info.prof;
                            node.gender = info.gender;
                            node.weaponId = info.weapon;
                            node.skinId = (ushort)info.skin;
                            // When the UI model may not be loaded, avatar can stay null, and Tick
                            // then returns at once every frame.
                            if (UEGlobal.CanLoadUIModel(UEConfig.UIModelID.PLAYER_SKILL_PREVIEW))
                            {
                                avatar = UEGlobal.GetDemoPlayerMan().CreateDemoPlayer(node);
                            }
                        }
                    }
                }
            }
        }

        if (avatar != null)
        {
            avatar.SetPos(playerModel.position);
            avatar.SetDir(playerModel.forward);
        }

        if (targetModel != null)
        {
            // The target is placed at its anchor even when the model load is skipped.
            target = new UENPC(null);
            if (target != null)
            {
                if (UEGlobal.CanLoadUIModel(UEConfig.UIModelID.NPC_SKILL_TARGET))
                {
                    target.LoadNPCModel("Model&NPC&monster&XunLianJiaRen&XunLianJiaRen.mod",
                BelraVex.LOADPRIORITY.HIGH, false);
                }
                target.SetPos(targetModel.position);
                target.SetDir(targetModel.forward);
            }
        }
        // Forces Tick to run the readiness check again after each init.
        isResReady = false;
    }
    /// <summary>
    /// Runs once, from Tick, when both models are ready. It shows the avatar, hides the target
    /// entity, stops any skill-layer channel action and leaves the avatar in the fight-stand pose.
    /// </summary>
    void AfterResReady()
    {
        if (avatar != null && avatar.PlayerEntity != null && target != null)
        {
            avatar.Visible = true;
            BelraVex.UEActorEntity tempTarget = target.GetActiveEntity(false);
            if (tempTarget != null)
            {
                tempTarget.Visible = false;
            }

            if (avatar.PlayerEntity != null)
                avatar.PlayerEntity.StopChannelAction(BelraVex.UEACTIONLAYER.SKILL_LAYER);

            avatar.PlayAction(UEPlayerDef.PLAYER_ACTION.ACT_FIGHT_STAND, false, false);
        }
    }
    protected override void Tick()
    {
        base.Tick();
        if (avatar == null || target == null)
            return;

        if (!isResReady)
        {
            // Starts whichever mode was chosen before loading finished. Each of the two calls does
            // nothing if its mode has no data.
            if (avatar.IsResReady(BelraVex.UEMODEL_TYPE.ENTITY) && target.IsResReady(BelraVex.UEMODEL_TYPE.ENTITY))
            {
                AfterResReady();
                isResReady = true;
                PlayAction(skillIndex, processIndex);
                PlayInnerAction();
            }
            return;
        }

        if (playData.Count <= 0)
        {
            PlayInnerAction();
            return;
        }

        // Advances only after the current animation stops. For a skill with process_num 2,
        // PlayAction runs for processes 0, 1 and 2 before skillIndex moves on.
        if (avatar.PlayerEntity != null && !avatar.PlayerEntity.IsActionPlaying(aniName))
        {
            if (processIndex >= playData[skillIndex].GetEssence().process_num)
            {
                if (skillIndex + 1 >= playData.Count)
                {
                    // While the pause runs, Tick returns before PlayAction below, so the last
                    // process is not played again.
                    if (!cnt.IsFull())
                    {
                        // Frame time is added in milliseconds. At about 16 ms per frame, filling
                        // the 2000 ms period takes roughly 125 frames.
                        cnt.IncCounter((uint)(Time.deltaTime * 1000f));
                        return;
                    }
                    else
                    {
                        // Wraps to the first process of the first skill after the pause.
                        skillIndex = 0;
                        processIndex = 0;
                        cnt.Reset(false);
                    }
                }
                else
                {
                    skillIndex++;
                    processIndex = 0;
                }
            }
            else
            {
                processIndex++;
            }

            if (skillIndex >= 0 && skillIndex < playData.Count)
                PlayAction(skillIndex, processIndex);
        }
    }

    /// <summary>
    /// Restarts innerActionName each time it stops playing, but only once the counter is full.
    /// After one plays, the counter is reset, so repeats are spaced by the counter period.
    /// </summary>
    private void PlayInnerAction()
    {
        if (!string.IsNullOrEmpty(innerActionName) && avatar != null)
        {
            if (avatar.PlayerEntity != null && !avatar.PlayerEntity.IsActionPlaying(innerActionName))
            {
                if (!cnt.IsFull())
                {
                    cnt.IncCounter((uint)(Time.deltaTime * 1000f));
                }
                else
                {
                    // The dummy's entity and position are passed so the preview action is aimed at
                    // it.
                    SkillATTParam param = new SkillATTParam(target.GetActiveEntity(false), target.GetPos());
                    avatar.PlayPreviewSkillAction(innerActionName, true, 0, param);
                    cnt.Reset(false);
                }
            }
        }
    }
    /// <summary>
    /// Starts one process's action and records its name for Tick. Resetting the counter makes the
    /// next pause start from zero.
    /// </summary>
    private void PlayAction(int skillIndex, int processIndex)
    {
        if (!isResReady)
            return;

        if (playData.Count <= 0)
            return;

        // Callers keep skillIndex within playData.
        UESkill skill = playData[skillIndex];
        SkillExpTypes.SKILL_PROCESS process = skill.GetProcessByIndex(processIndex);
        if (skill == null || process == null)
            return;

        string name = skill.GetActName(processIndex);
        
        // With no action name nothing plays and aniName keeps its old value, so Tick sees nothing
        // playing and advances on the next frame.
        if (!string.IsNullOrEmpty(name))
        {
            if (avatar != null)
            {
                aniName = name;

                SkillATTParam param = new SkillATTParam(target.GetActiveEntity(false), target.GetPos());
                avatar.PlayPreviewSkillAction(aniName, true, 0, param);
                cnt.Reset(false);
            }
        }
    }

    /// <summary>
    /// Leaves named-action mode, reloads playData for the host profession and restarts at the first
    /// process. If the models are not ready yet, PlayAction returns and Tick starts playback later.
    /// </summary>
    public void PlaySkillPreview(int branch, int btnIndex,int rune)
    {
        if (lastBranch == branch && lastBtnIndex == btnIndex && lastRune == rune)
            return;
        innerActionName = string.Empty;
        lastBranch = branch;
        lastBtnIndex = btnIndex;
        lastRune = rune;
        GetBtnSkills(UEGlobal.GetHostPlayer().Profession, lastBranch, lastBtnIndex,lastRune);
        skillIndex = 0;
        processIndex = 0;
        PlayAction(skillIndex, processIndex);
    }

    /// <summary>
    /// A null name, or the name already set, is ignored. Zeroing the last selection lets a
    /// following PlaySkillPreview with the earlier non-zero selection play again.
    /// </summary>
    public void PlayActionName(string actionName)
    {
        if (actionName == null)
            return;

        if (innerActionName.Equals(actionName))
        {
            return;
        }

        lastBranch = 0;
        lastBtnIndex = 0;
        lastRune = 0;

        playData.Clear();

        innerActionName = actionName;

        PlayInnerAction();
    }

    /// <summary>
    /// Looks up profession and branch to get the shortcut set, btnIndex to get the macro, and rune
    /// to get the rune skill, then creates one UESkill per skill cell. A missing lookup leaves
    /// playData empty, and cells whose skill cannot be created are skipped.
    /// </summary>
    private void GetBtnSkills(int profession, int branch, int btnIndex,int rune)
    {
        playData.Clear();
        UESkillShortcutConfig skillShortcutConfig = UEGlobal.GetXmlConfigMan().GetConfig<UESkillShortcutConfig>(UEXmlConfigMan.ConfigType.SkillShortcut);

        if (skillShortcutConfig == null)
            return;
        SkillShortcutSet skillShortcutSet = skillShortcutConfig.GetSkillShortcutByProfessionAndBranch(profession, branch);
        if (skillShortcutSet == null)
            return;
        SkillMacro skillMacro = null;
        if (skillShortcutSet.skillMacroDic.TryGetValue(btnIndex, out skillMacro))
        {
            RuneSkill temp = null;
            if (skillMacro.runeSkillDic.TryGetValue(rune, out temp))
            {
                for (int i = 0; i < temp.skillCellList.Count;i++)
                {
                    UESkill skill = UESkill.CreateSkill(temp.skillCellList[i].skillId);
                    if (skill != null)
                        playData.Add(skill);
                }
            }
            else
            {
                return;
            }
        }
        else
        {
            return;
        }
    }
    /// <summary>
    /// Resets the viewport camera, stops the avatar's skill-layer action and releases the target
    /// model.
    /// </summary>
    public override void Close()
    {
        base.Close();
        DlgRoot.Instance.Reset3DViewCam();

        if (avatar != null && avatar.PlayerEntity != null)
            avatar.PlayerEntity.StopChannelAction(BelraVex.UEACTIONLAYER.SKILL_LAYER);
        if (target != null)
            target.Release();
    }
    public override void OnShow()
    {
        base.OnShow();
        if (avatar != null)
        {
            avatar.Visible = true;
        }
        // Moves the viewport camera to the camPos anchor before enabling it.
        DlgRoot.Instance.Camera3DViewport.transform.localPosition = camPos.localPosition;
        DlgRoot.Instance.Camera3DViewport.transform.localRotation = camPos.localRotation;

        DlgRoot.Instance.Camera3DViewport.gameObject.SetActive(true);
    }
    public override void OnHide()
    {
        base.OnHide();
        if (avatar != null)
        {
            avatar.Visible = false;
        }
        if (target != null)
        {
            target.Visible = false;
        }
        // Restores the viewport camera and disables it while the dialog is hidden.
        DlgRoot.Instance.Reset3DViewCam();
        DlgRoot.Instance.Camera3DViewport.gameObject.SetActive(false);
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();
        this.playData = null;
    }
}
