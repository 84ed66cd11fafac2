/*
 * Shows a quick-travel button while the host is auto-moving and, when pressed, sends a request to
 * teleport to the move's destination. Tick feeds frame time into a millisecond counter. Each time
 * the counter fills, CheckShowBtn decides visibility from player state, limits, buffs and map
 * rules, and Refresh then updates the item count and the item-or-cash cost display. A click spends
 * a teleport item if one is held; otherwise it checks currency and asks for confirmation first.
 */
using UnityEngine;

public class DlgQuickGoto : DlgChild
{
    const int SLOW_TICK_FRAME_INTERNAL = 200;//Unite is: ms, Loop tick time is 1000/SLOW_TICK_FRAME_INTERNAL per-seconde.

    public DlgButton QuickGotoBtn;
    public UILabel QuickGotoItemNum;
    public GameObject ItemObj;
    public GameObject CashObj;
    public string EffectName;
    public Transform EffectNode; //特效节点
    /// <summary>
    /// Created in OnInit, so Tick does nothing until the dialog has been initialised.
    /// </summary>
    UECounter mSlowTickCounter;

    public override void OnInit()
    {
        base.OnInit();

        mSlowTickCounter = new UECounter();
        mSlowTickCounter.period = SLOW_TICK_FRAME_INTERNAL;

        if(QuickGotoBtn != null)
        {
            QuickGotoBtn.SetOnClickCallback(QuickGotoBtnOnClick);
        }

        // Refresh acts only while the button is shown, so visibility itself is first decided by
        // the throttled check in Tick.
        Refresh();
    }

    /// <summary>
    /// With a positive item count the request goes out at once with item use. Otherwise the
    /// confirmation box, showing the quick_goto_cash cost, appears only when CheckCash returns
    /// true.
    /// </summary>
    void QuickGotoBtnOnClick()
    {
        if(GetQuickGotoItemNum() > 0)
        {
            QuickGoto(true);
        }
        else
        {
            if(UEGlobal.GetHostTreasure() != null && UEDataUtil.GetSpecialIDConfig() != null)
            {
                long hasCashNum = 0;
                //需要货币
                if (UEGlobal.GetHostTreasure().CheckCash(UEDataUtil.GetSpecialIDConfig().quick_goto_cash, ref hasCashNum, true, true))
                {
                    UEGlobal.PopupMsgBox(DlgMsgBox.MB_STYLE.YES_NO, string.Format(UEGlobal.GetString("QUICK_GOTO_COST_CASH"), UEDataUtil.GetSpecialIDConfig().quick_goto_cash), string.Empty, CallbackBuy);
                }
            }
        }
    }

    /// <summary>
    /// Only OK sends the request, and it sends the cash variant with isUseItem false.
    /// </summary>
    void CallbackBuy(DlgMsgBox.MB_BUTTON whichBtn, object info1 = null, object info2 = null, object info3 = null)
    {
        if (whichBtn == DlgMsgBox.MB_BUTTON.OK)
        {
            QuickGoto(false);
        }
    }

    /// <summary>
    /// Sends nothing unless the host is still auto-moving and the FSM's pending AfterMoveInstr, the
    /// current world and the server list all exist.
    /// </summary>
    void QuickGoto(bool isUseItem)
    {
        if (UEGlobal.GetHostPlayer() != null && UEGlobal.GetHostPlayer().IsAutoMoving() && UEGlobal.GetHostPlayer().FSM != null)
        {
            UEHostInstr ai = UEGlobal.GetHostPlayer().FSM.AfterMoveInstr;
            if (ai != null && UEGlobal.GetCurWorld() != null && UEGlobal.GetServerListMan() != null)
            {
                int worldIntId = ai.destInstanceID == UEGlobal.GetCurWorld().InstanceID ? -1 : ai.destInstanceID;//目标是本地图则传-1
                // For example, lineID 3 is sent as 3, while lineID 0 or -1 is replaced by the
                // current line ID.
                int lineId = ai.lineID > 0 ? ai.lineID : UEGlobal.GetServerListMan().CurLineID;  //[灵爆运营活动优化]:服务器线路指示, 0表示服务器自动选择, -1表示本线，大于0表示选择的线路
                UEC2SCmd.QuickGoto(isUseItem
                    , worldIntId
                    , lineId
                    , ai.targetPos);
            }
        }
    }

    /// <summary>
    /// The item panel shows when at least one teleport item is held, otherwise the cash panel; the
    /// label shows the count, 0 when nothing is found.
    /// </summary>
    void Refresh()
    {
        if (QuickGotoBtn != null && QuickGotoBtn.IsShow())
        {
            //显示同时刷新道具数量
            ShowItem(GetQuickGotoItemNum() > 0);

            if (QuickGotoItemNum != null)
            {
                QuickGotoItemNum.text = GetQuickGotoItemNum().ToString();
            }
        }
    }

    /// <summary>
    /// Returns 0 when the special ID config or the normal pack is unavailable, which sends clicks
    /// down the cash path.
    /// </summary>
    int GetQuickGotoItemNum()
    {
        //传送道具数量
        if (UEDataUtil.GetSpecialIDConfig() != null)
        {
            UEInventory tmpInv = UEGlobal.GetHostPack(IVTR_TYPE.IVTR_NORMAL_PACK);
            if (tmpInv != null)
            {
                return tmpInv.GetItemTotalNum(UEDataUtil.GetSpecialIDConfig().quick_goto_item_id);
            }
        }

        return 0;
    }

    void ShowItem(bool isShowItem)
    {
        if (ItemObj != null)
        {
            ItemObj.SetActive(isShowItem);
        }
        if(CashObj != null)
        {
            CashObj.SetActive(!isShowItem);
        }
    }

    public override void OnShow()
    {
        base.OnShow();

        Refresh();
    }

    protected override void Tick()
    {
        base.Tick();
        if (mSlowTickCounter != null)
        {
            // deltaTime is converted to whole milliseconds by truncation. At 60 fps, 0.0167 s adds
            // 16, so the 200 ms period fills after about thirteen frames.
            mSlowTickCounter.IncCounter((uint)(Time.deltaTime * 1000f));
            if (mSlowTickCounter.IsFull() == true)
            {
                mSlowTickCounter.Reset(false);
                // Visibility is decided before Refresh because Refresh skips its work while the
                // button is hidden. Reversing the order would leave the count one cycle stale when
                // the button first appears.
                CheckShowBtn();
                Refresh();
            }
        }
    }

    /// <summary>
    /// The effect is added only when the button goes from hidden to shown, so it plays once per
    /// appearance rather than on every check.
    /// </summary>
    void CheckShowBtn()
    {
        if(QuickGotoBtn != null)
        {
            bool isCanQuickGoto = CheckCanQuickGoto();

            if (isCanQuickGoto)
            {
                // 调起特效
                if (!QuickGotoBtn.IsShow())
                {
                    UEGlobal.GetUIMan().AddEffect(EffectName, EffectNode);
                }
                QuickGotoBtn.Show(true);
            }
            else
            {
                QuickGotoBtn.Show(false);
            }
        }
    }

    /// <summary>
    /// Returns true only when every guard passes. The order matters because the world, client
    /// config, FSM and AfterMoveInstr are null-checked before later steps read them. A pending
    /// instruction created by clicking the map, or any buff listed in QuickGotoForbidBuffIDs, keeps
    /// the button hidden.
    /// </summary>
    bool CheckCanQuickGoto()
    {
        /***** 条件
         * 1.自己：玩家，非攻击状态，非受击状态，在移动中
         * 2.条件限制：全局限制，非攻击限制
         * 3.Buff限制
         * 4.地图限制：禁止从指定地图快速前往，禁止前往指定地图，禁止从指定地图前往指定地图
         */
        if(UEGlobal.GetHostPlayer() == null)
        {
            return false;
        }

        //玩家状态判断
        if (UEGlobal.GetHostPlayer().PrepareFighting)
        {
            return false;
        }
        if (UEGlobal.GetHostPlayer().Fighting)
        {
            return false;
        }

        if (UEGlobal.GetCurWorld() == null)
        {
            return false;
        }

        if (UEPlayerUtil.IsHostInInstance())
        {
            return false;
        }

        if(!UEGlobal.GetHostPlayer().IsAutoMoving())
        {
            return false;
        }

        if(UEGlobal.GetHostPlayer().IsInLeagueWarState())
        {
            return false;
        }
        if(UEGlobal.GetHostPlayer().IsPathMoving())
        {
            return false;
        }
        if(UEGlobal.GetClientSpecialConf() == null)
        {
            return false;
        }
        if(UEGlobal.GetHostPlayer().FSM == null)
        {
            return false;
        }
        if(UEGlobal.GetHostPlayer().FSM.AfterMoveInstr == null)
        {
            return false;
        }
        if(UEGlobal.GetHostPlayer().FSM.AfterMoveInstr.isClickMap)
        {
            return false;
        }
            // 玩家条件限制
        if(UEGlobal.IsLimited(UEGlobal.GetClientSpecialConf().QuickGotoGeneralLimitID))
        {
            return false;
        }

        // 玩家Buff限制
        for(int i = 0; i < UEGlobal.GetClientSpecialConf().QuickGotoForbidBuffIDs.Length; ++ i)
        {
            if(UEGlobal.GetHostPlayer().DoHaveBuff((uint)UEGlobal.GetClientSpecialConf().QuickGotoForbidBuffIDs[i]))
            {
                return false;
            }
        }

        // 地图限制
        int curMapInstanceID = UEGlobal.GetCurWorld().InstanceID;
        // Each forbidden-map list below is skipped when it is null.
        int targetMapInstanceID = UEGlobal.GetHostPlayer().FSM.AfterMoveInstr.destInstanceID;

        if(UEGlobal.GetClientSpecialConf().QuickGotoForbidFromInstIDs != null)
        {
            for(int i = 0; i < UEGlobal.GetClientSpecialConf().QuickGotoForbidFromInstIDs.Length; ++ i)
            {
                if(UEGlobal.GetClientSpecialConf().QuickGotoForbidFromInstIDs[i] == curMapInstanceID)
                {
                    return false;
                }
            }
        }
        if(UEGlobal.GetClientSpecialConf().QuickGotoForbidToInstIDs != null)
        {
            for(int i = 0; i < UEGlobal.GetClientSpecialConf().QuickGotoForbidToInstIDs.Length; ++ i)
            {
                if(UEGlobal.GetClientSpecialConf().QuickGotoForbidToInstIDs[i] == targetMapInstanceID)
                {
                    return false;
                }
            }
        }
        // This list only blocks travel within one map, because it matters only when the current
        // and target instance are the same. For example, current 5, target 5 and 5 listed returns
        // false, while target 7 passes this check.
        if(UEGlobal.GetClientSpecialConf().QuickGotoForbidInInstIDs != null)
        {
            for(int i = 0; i < UEGlobal.GetClientSpecialConf().QuickGotoForbidInInstIDs.Length; ++ i)
            {
                if(curMapInstanceID == targetMapInstanceID)
                {
                    if(UEGlobal.GetClientSpecialConf().QuickGotoForbidInInstIDs[i] == curMapInstanceID)
                    {
                        return false;
                    }
                }
            }
        }
        return true;
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();
    }
}
