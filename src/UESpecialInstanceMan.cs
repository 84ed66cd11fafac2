using System.Collections.Generic;
using UnityEngine;
using LANRAREL;

/// <summary>
/// 战场管理器
/// </summary>
public class UEBattleMan : UETeamPlatformBaseMan
{
    /// <summary>
    /// Config ids used for lookups in the data manager: the instance settings and the battlefield
    /// settings.
    /// </summary>
    public const int BATTLE_INSTANCEID = 6779;
    public const int BATTLE_ID = 6899;

	public UEBattleMan()
        : base(PlatformType.BATTLE_INSTANCE)
	{
	}

    public enum BATTLE_FACTION : int
    {
        ATTACK = 1,
        DEFENCE = 2,
    };

    // 战场我的阵营
    public int MyFaction = 0;
    public int Score = 0;

    public int Mine_num = 0;
    public int Kill_player_num = 0;
    public int Kill_npc_num = 0;
    public int Death_num = 0;
    public int AttackerScore = 0;
    public int AttackerKillPlayerNum = 0;
    public int DefencerScore = 0;
    public int DefencerKillPlayerNum = 0;

	// 获得战场的的副本配置
    public DYNAMIC_INSTANCE_CONFIG GetBattleInstanceConfig()
    {
		// 获得数据
		DATA_TYPE dt;
		DYNAMIC_INSTANCE_CONFIG config = UEGlobal.GetDataMan().GetData(BATTLE_INSTANCEID, ID_SPACE.ID_SPACE_CONFIG, out dt) as DYNAMIC_INSTANCE_CONFIG;

		return config;
    }

    // 获得战场战场配置
    public BATTLE_FIELD_CONFIG GetBattleFieldConfig()
    {
		// 获得数据
		DATA_TYPE dt;
		BATTLE_FIELD_CONFIG config = UEGlobal.GetDataMan().GetData(BATTLE_ID, ID_SPACE.ID_SPACE_CONFIG, out dt) as BATTLE_FIELD_CONFIG;

		return config;
    }
	
	// 获得战场副本增益配置的配置
    public TASK_FIX_CONFIG GetBattleFixConfig()
    {
        BATTLE_FIELD_CONFIG battleConfig = GetBattleFieldConfig();
        if (battleConfig == null)
		{
			return null;
		}

		// 获得增益配置数据，有可能为 0
		DATA_TYPE dt;
		// exp_fix_config may be 0, in which case the lookup can find no entry and the method
		// returns null.
		TASK_FIX_CONFIG fixConfig = UEGlobal.GetDataMan().GetData((uint)battleConfig.exp_fix_config, ID_SPACE.ID_SPACE_CONFIG, out dt) as TASK_FIX_CONFIG;

		return fixConfig;
    }

    public override void RegisterRe(PlatformRegister_Re p)
    {
        base.RegisterRe(p);

        // The base handler runs first, so the registration entry for p.tid is expected to exist
        // before its type is set here.
        RegisterInfo info = this.GetRegisterInfo(p.tid);
        info.type = ClientPlatformType.Battle_INSTANCE;

        // 报名UI界面刷新
        DlgBattle dlg = UEGlobal.GetUIMan().GetDialog<DlgBattle>();
        if (dlg != null)
        {
            dlg.RefreshRegisterState();
        }        
    }

    public override void ReceiveError(PlatformRegister_Re p)
    {
        base.ReceiveError(p);

        switch (p.retcode)
        {
            case (int)NET_ERROR.ERR_IDIP_ARENA_MEMBER_NO_ENOUGH:	// 报名失败 - 参加竞技场的队伍中有%s不符合条件。
                {
                    string roleName = UEGlobal.GetPlayerName(p.err_role);
                    UEGlobal.ShowNotify(string.Format(UEGlobal.GetString("ARENA_MEMBER_FAILED"), roleName), DlgTipMan.MessageType.ERROR);
                }
                break;
            case (int)NET_ERROR.ERR_PLATFORM2_NOT_ONLINE:	// 报名失败 - 竞技场的队伍中有%s不在线。
                {
                    string roleName = UEGlobal.GetPlayerName(p.err_role);
                    UEGlobal.ShowNotify(roleName + UEGlobal.GetString("ROLE_NOT_IN_LINE"), DlgTipMan.MessageType.ERROR);
                }
                break;
            default:	//  默认提示
                UEGlobal.NotifyNetError((NET_ERROR)p.retcode);
                break;
        }
    }

    // 获得状态
    public TeamPlatform_STATE GetBattleState()
    {
        // With no registration the state is UnRegister. Otherwise only the first entry counts,
        // since this mode keeps at most one active registration.
        if (RegisterInfoList.Count == 0)
        {
		    return TeamPlatform_STATE.UnRegister;
        }

        return RegisterInfoList[0].state;
    }

    // 检查能否报名
    public bool CheckCanRegister()
    {
        // 功能开关
        bool canSwitch = UEFunctionSwtich.Get().CheckFuncSwitch(UEFunctionSwtich.FUNC_TYPE.FUNC_BATTLE);
        if (!canSwitch)
        {
            // 功能暂时关闭
            UEGlobal.ShowNotify(UEGlobal.GetString("BATTLE_SWITCH_CLOSE"), DlgTipMan.MessageType.ERROR);
            return false;
        }
        UEHostPlayer hostPlayer = UEGlobal.GetHostPlayer();
        // Only solo sign-up is allowed: having any team blocks it, and so does being inside a
        // dungeon instance.
        if (hostPlayer != null && hostPlayer.Team != null)
        {
            UEGlobal.ShowNotify(UEGlobal.GetString("BATTLE_TEAM_REGISTE_ERRO"), DlgTipMan.MessageType.ERROR);
            return false;
        }
        if (UEPlayerUtil.IsHostInInstance())
        {
            UEGlobal.ShowNotify(UEGlobal.GetString("BATTLE_REGIST_ERRO_INDUNGEON"), DlgTipMan.MessageType.ERROR);
            return false;
        }
		
		// 获得战场副本
		DYNAMIC_INSTANCE_CONFIG instanceConfig = GetBattleInstanceConfig();
		if (instanceConfig == null)
		{
			return false;
		}

			// 体力或门票可扣其中一个即可
		bool hasEnoughInstanceNum = false;

		// 判断门票是否足够
		if (instanceConfig.premise_item != null)
		{
			int itemNum = UEGlobal.GetHostPackSet() == null ? 0 : UEGlobal.GetHostPackSet().GetItemNum((uint)instanceConfig.premise_item.id);
			if (instanceConfig.premise_item.cost <= itemNum)
			{
				// 门票够了
				hasEnoughInstanceNum = true;
			}
		}

        // Tickets and stamina are alternatives: stamina is checked only when tickets fall short,
        // and passing either one allows sign-up. With no pack set the ticket count is taken as 0,
        // so stamina decides.
        if (!hasEnoughInstanceNum)
        {
            // 判断体力是否足够
            UEHostTreasure hostTreasure = UEGlobal.GetHostTreasure();
            // When the host treasure is missing, stamina is not checked and sign-up is allowed.
            // Returning false after the popup keeps sign-up blocked while the player chooses
            // whether to buy stamina.
            if (hostTreasure != null && instanceConfig.min_vital_req > hostTreasure.CurVital)
            {
                UEGlobal.PopupMsgBox(DlgMsgBox.MB_STYLE.YES_NO, UEGlobal.GetString("BUY_VITAL"),
                    UEGlobal.GetString("NOT_ENOUGH_VITAL"),
                    new DlgMsgBox.DelegateMsgBox(CallbackVital));

                return false;
            }
        
        }
        return true;
    }

    public void CallbackVital(DlgMsgBox.MB_BUTTON btn, object info1 = null, object info2 = null, object info3 = null)
    {
        if (btn == DlgMsgBox.MB_BUTTON.OK)
        {
            UEGlobal.GetUIMan().OpenDialog<DlgStrengthPoint>();
        }
    }

    protected override void DungeonCancel(int tid, bool isRegist)
    {
        base.DungeonCancel(tid, isRegist);

        // 报名UI界面刷新
        DlgBattle dlg = UEGlobal.GetUIMan().GetDialog<DlgBattle>();
        if (dlg != null)
        {
            dlg.RefreshRegisterState();
        }

        //  队伍界面刷新
        DlgTeamWaiting dlgTeamWaiting = UEGlobal.GetUIMan().GetDialog<DlgTeamWaiting>();
        if (dlgTeamWaiting != null)
        {
            dlgTeamWaiting.UpdateTeamInfo();
        }


    }
    #region 副本取消报名返回
    public override void RegisterCancelRe(PlatformCancel_Re re)
    {
        // A cancel reply with tid 0 is mapped to the first registration, so the base handler
        // cancels a real entry. With an empty list it is passed on unchanged.
        if (re.tid == 0 && RegisterInfoList.Count > 0)
        {
            re.tid = RegisterInfoList[0].instanceId;
        }
        base.RegisterCancelRe(re);
    }
    #endregion
}

/// <summary>
/// 混战管理器
/// </summary>
public class UEChaorsWarMan : UETeamPlatformBaseMan
{
    public const int CHAORS_WAR_INSTANCEID = 7250;
	public const int CHAORS_WAR_ID = 7248;

    /// <summary>
    /// 混战战场信息
    /// </summary>
    public class ChaosWarInfo
    {
        public Vector3 worldCenter;
        public float length;
        public float width;
    }

    public ChaosWarInfo mUIChaosWar { get; set; }

    public UEChaorsWarMan()
        : base(PlatformType.CHAORS_WAR_INSTANCE)
    {

        mSaveArenaCounter = new UECounter();
        // The counter is built here, after field initializers have run, so it picks up
        // ShowInTwoMin's initial 170000, roughly 2 minutes 50 seconds of Tick time; changing
        // ShowInTwoMin later does not reach this counter.
        mSaveArenaCounter.period = (uint)ShowInTwoMin;
        mSaveArenaCounter.Reset(false);

        mResultDelayCounter = new UECounter();
        // mResultDelayTime is 3000, so the results screen opens about three seconds of accumulated
        // Tick time after startResultDelay is set.
        mResultDelayCounter.period = mResultDelayTime;
        mResultDelayCounter.Reset(false);
    }

    
    // 获得混战场的的副本配置
    public DYNAMIC_INSTANCE_CONFIG GetChaorsWarInstanceConfig()
    {
        // 获得数据
        DATA_TYPE dt;
        DYNAMIC_INSTANCE_CONFIG config = UEGlobal.GetDataMan().GetData(
            CHAORS_WAR_INSTANCEID,
            ID_SPACE.ID_SPACE_CONFIG,
            out dt) as DYNAMIC_INSTANCE_CONFIG;

        return config;
    }

    // 获得混战场场配置
    public CHAOS_WAR_CONFIG GetChaorsWarConfig()
    {
        // 获得数据
        DATA_TYPE dt;
        CHAOS_WAR_CONFIG config = UEGlobal.GetDataMan().GetData(CHAORS_WAR_ID,
            ID_SPACE.ID_SPACE_CONFIG,
            out dt) as CHAOS_WAR_CONFIG;

        return config;
    }

    public override void RegisterRe(PlatformRegister_Re p)
    {
        base.RegisterRe(p);

        RegisterInfo info = this.GetRegisterInfo(p.tid);
        info.type = ClientPlatformType.CHAORS_WAR_INSTANCE;

        // 报名UI界面刷新
        DlgChaosBattle dlg = UEGlobal.GetUIMan().GetDialog<DlgChaosBattle>();
        if (dlg != null)
        {
            dlg.RefreshRegisterState();
        }
    }

    public override void ReceiveError(PlatformRegister_Re p)
    {
        base.ReceiveError(p);

        switch (p.retcode)
        {
            case (int)NET_ERROR.ERR_IDIP_ARENA_MEMBER_NO_ENOUGH: // 报名失败 - 参加竞技场的队伍中有%s不符合条件。
                {
                    string roleName = UEGlobal.GetPlayerName(p.err_role);
                    UEGlobal.ShowNotify(string.Format(UEGlobal.GetString("ARENA_MEMBER_FAILED"), roleName), DlgTipMan.MessageType.ERROR);
                }
                break;
            case (int)NET_ERROR.ERR_PLATFORM2_NOT_ONLINE: // 报名失败 - 竞技场的队伍中有%s不在线。
                {
                    string roleName = UEGlobal.GetPlayerName(p.err_role);
                    UEGlobal.ShowNotify(roleName + UEGlobal.GetString("ROLE_NOT_IN_LINE"), DlgTipMan.MessageType.ERROR);
                }
                break;
            default:	//  默认提示
                UEGlobal.NotifyNetError((NET_ERROR)p.retcode);
                break;
        }
    }

    // 获得混战场状态
    public TeamPlatform_STATE GetChaorsWarState()
    {
        if (RegisterInfoList.Count == 0)
        {
            return TeamPlatform_STATE.UnRegister;
        }

        return RegisterInfoList[0].state;
    }

    // 检查能否报名
    public bool CheckCanRegister()
    {
        // 功能开关
        bool canSwitch = UEFunctionSwtich.Get().CheckFuncSwitch(UEFunctionSwtich.FUNC_TYPE.FUNC_CHAOS_WAR);
        if (!canSwitch)
        {
            // 功能暂时关闭
            UEGlobal.ShowNotify(UEGlobal.GetString("CHAOS_WAR_SWITCH_CLOSE"), DlgTipMan.MessageType.ERROR);
            return false;
        }
        UEHostPlayer hostPlayer = UEGlobal.GetHostPlayer();
        if (hostPlayer != null && hostPlayer.Team != null)
        {
            UEGlobal.ShowNotify(UEGlobal.GetString("CHAOS_WAR_TEAM_REGISTE_ERRO"), DlgTipMan.MessageType.ERROR);
            return false;
        }
        if (UEPlayerUtil.IsHostInInstance())
        {
            UEGlobal.ShowNotify(UEGlobal.GetString("CHAOS_WAR_REGIST_ERRO_INDUNGEON"), DlgTipMan.MessageType.ERROR);
            return false;
        }

        // 获得混战场副本
        DYNAMIC_INSTANCE_CONFIG instanceConfig = GetChaorsWarInstanceConfig();
        if (instanceConfig == null)
        {
            return false;
        }

        // 门票不够
        if (instanceConfig.premise_item != null)
        {
            int itemNum = UEGlobal.GetHostPackSet() == null ? 0 : UEGlobal.GetHostPackSet().GetItemNum((uint)instanceConfig.premise_item.id);
            if (instanceConfig.premise_item.cost > itemNum)
            {
                // 没有门票提示
                UEGlobal.ShowNotify(UEGlobal.GetString("CHAOS_WAR_REGIST_ERRO_TICKET_NOT_ENOUGH"), DlgTipMan.MessageType.ERROR);
                return false;
            }
        }

        return true;
    }

    #region 报名取消
    protected override void DungeonCancel(int tid, bool isRegist)
    {
        base.DungeonCancel(tid, isRegist);

        // 报名UI界面刷新
        DlgChaosBattle dlg = UEGlobal.GetUIMan().GetDialog<DlgChaosBattle>();
        if (dlg != null)
        {
            dlg.RefreshRegisterState();
        }

        //  队伍界面刷新
        DlgTeamWaiting dlgTeamWaiting = UEGlobal.GetUIMan().GetDialog<DlgTeamWaiting>();
        if (dlgTeamWaiting != null)
        {
            dlgTeamWaiting.UpdateTeamInfo();
        }


    }

    #endregion

    #region 副本取消报名返回
    public override void RegisterCancelRe(PlatformCancel_Re re)
    {
        // Same rule as the battlefield: tid 0 falls back to the first registration when one
        // exists.
        if (re.tid == 0 && RegisterInfoList.Count > 0)
        {
            re.tid = RegisterInfoList[0].instanceId;
        }
        base.RegisterCancelRe(re);
    }
    #endregion

    public void DestorylineRender()
    {
        UEWorld curWorld = UEGlobal.GetCurWorld();
        if (curWorld == null || curWorld.lineRender == null)
            return;
        if (curWorld.lineRender != null)
        {
            // The vertex count is cleared before the object is destroyed, so nothing is drawn even
            // if destruction happens later in the frame.
            curWorld.lineRender.SetVertexCount(0);
            UEMonoTools.Destroy(curWorld.lineRender.gameObject);
            curWorld.lineRender = null;
        }
    }
    #region temp line
    void DrawChaosWarLine(List<Vector3> vectors)
    {
        UEWorld curWorld = UEGlobal.GetCurWorld();
        if (curWorld == null)
            return;

        // CreateLineRender reuses an existing renderer, so drawing again overwrites the old
        // outline instead of adding a second one. It returns null when there is no world, but this
        // method already returned in that case.
        curWorld.lineRender = CreateLineRender();
        curWorld.lineRender.SetVertexCount(vectors.Count);
        for (int i = 0; i < vectors.Count; i++)
        {
            curWorld.lineRender.SetPosition(i, vectors[i]);
        }

    }
    LineRenderer CreateLineRender()
    {
        UEWorld curWorld = UEGlobal.GetCurWorld();
        if (curWorld == null)
            return null;
        if (null == curWorld.lineRender)
        {
            GameObject mountTexGO = BelraVex.UEGameObjectUtil.NewGameObject("tlinerender");

            curWorld.lineRender = mountTexGO.GetComponent<LineRenderer>();
            if (null == curWorld.lineRender)
            {
                curWorld.lineRender = mountTexGO.AddComponent<LineRenderer>();
            }
            curWorld.lineRender.material = new Material(Shader.Find("UE/Effect/Effect_additive"));
            curWorld.lineRender.SetColors(Color.green, Color.green);
            curWorld.lineRender.SetWidth(0.08f, 0.08f);
        }

        return curWorld.lineRender;
    }
    #endregion

    public int ShowInTwoMin = 170000;
    public bool showSaveArenaMap = false;
    public bool showSaveArenaTick = false;
    UECounter mSaveArenaCounter;

    public bool CmdMapShowSaveArean = false;

    /// <summary>
    /// 刷新每日可领取物品的剩余数量
    /// </summary>
    public int todayGetItemRemain=0;

    public override void Tick(uint delTime)
    {
        base.Tick(delTime);
        // Both counters are created in the constructor, so this guard only matters if they are
        // cleared later. When a counter fills it is reset and its flag cleared, so each event
        // fires once per trigger.
        if (mSaveArenaCounter != null && mResultDelayCounter != null)
        {
            if (showSaveArenaTick)
            {
                mSaveArenaCounter.IncCounter(delTime);
                if (mSaveArenaCounter.IsFull())
                {
                    mSaveArenaCounter.Reset(false);
                    showSaveArenaTick = false;
                    showSaveArenaMap = true;
                    //draw
                    this.WorldDrawSaveLine();
                }
            }
            if (startResultDelay)
            {
                mResultDelayCounter.IncCounter(delTime);
                if (mResultDelayCounter.IsFull())
                {
                    mResultDelayCounter.Reset(false);
                    startResultDelay = false;
                    DlgChaosBattleResult result = UEGlobal.GetUIMan().OpenDialog<DlgChaosBattleResult>();

                    // The results screen opens even when gsChaosWar is null, but it is then left
                    // without result data.
                    if (result != null && gsChaosWar != null)
                    {
                        result.Init(gsChaosWar);
                    }
                }
            }
        }
    }
    public void WorldDrawSaveLine()
    {
        UEWorld world = UEGlobal.GetCurWorld();
        if (world != null && mUIChaosWar != null)
        {
            List<Vector3> tlist = world.GetRectPointLstOnTerrain(mUIChaosWar.worldCenter, mUIChaosWar.length, mUIChaosWar.width);

            // Points are raised 0.1 above the terrain samples so the outline is not hidden inside
            // the ground.
            for (int i = 0; i < tlist.Count; i++)
            {
                tlist[i] = new Vector3(tlist[i].x, tlist[i].y + 0.1f, tlist[i].z);
            }
            this.DrawChaosWarLine(tlist);
        }
    }
    public void SetSaveArean(int id)
    {
        // This sets the flag through the global manager instead of this instance; the two-minute
        // countdown in Tick starts only if that manager is this object.
        if (UEGlobal.GetChaorsWarMan() != null)
        {
            UEGlobal.GetChaorsWarMan().showSaveArenaTick = true;
        }
        List<UIDataChaosWar> lstStatus = UIDataUtil.GetLstChaosWar();
        if (lstStatus != null)
        {
            for (int i = 0; i < lstStatus.Count; i++)
            {
                // No break here, so when several entries share the same param, the last one wins.
                // If none match, the previous zone is kept.
                if (lstStatus[i].param == id)
                {
                    mUIChaosWar = new ChaosWarInfo();
                    mUIChaosWar.worldCenter = new Vector3(lstStatus[i].x, lstStatus[i].y, lstStatus[i].z);
                    // Length and width are swapped on purpose between the data entry and
                    // ChaosWarInfo. Keep the swap or the drawn rectangle turns 90 degrees.
                    mUIChaosWar.length = lstStatus[i].width;
                    mUIChaosWar.width = lstStatus[i].length;
                }
            }
        }
    }

    public bool startResultDelay = false;
    public UEGSS2CChaosWarResult gsChaosWar;
    uint mResultDelayTime = 3000;
    UECounter mResultDelayCounter;
}
