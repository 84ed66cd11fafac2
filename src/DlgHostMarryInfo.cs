/*
 * Shows the host player's marriage status as nodes and flags chosen by MarriageState, plus the
 * spouse icon, spouse name, wedding type, ring icon and the couple-teleport cooldown. OnInit
 * caches the host player and marriage objects and sets up a counter with a period of 1000. OnShow
 * draws everything once. Tick keeps retrying the spouse icon and name until each is found, and
 * once per counter period refreshes the cooldown label. The state button opens a dialog that
 * matches the state, and the couple button checks several conditions before it sends GOTOCouple.
 */
using UnityEngine;

public class DlgHostMarryInfo : DlgChild
{
    public GameObject SingleNode;
    public GameObject UnSingleNode;

    public GameObject EngagedNode;
    public GameObject EngagedRemoveFlag;
    public GameObject EngagedNormalFlag;

    public GameObject MarriedNode;
    public GameObject MarriedRemoveFlag;

    public UILabel  SpouseNameLabel;
    public UISprite SpouseIcon;
    public UILabel  WedTypeLabel;
    public DlgButton MarryStateBtn;
    public UISprite  MarryLvSp;

    public DlgButton CoupleGoBtn;
    public UILabel CoolDownLabel;

    /// <summary>
    /// Stay true until the spouse icon and name are filled in; Tick keeps retrying while they are
    /// true.
    /// </summary>
    private bool mNoSpouseInfo;
    private bool mNoSpouseName;

    private UEHostPlayer mHostPlayer;
    private UEHostMarry mHostMarry;

    /// <summary>
    /// Adds up RealTickTime each Tick, so CheckGoToCouple runs once per period instead of every
    /// frame.
    /// </summary>
    private UECounter mCounter;

    public override void OnInit()
    {
        base.OnInit();

        mHostPlayer = UEGlobal.GetHostPlayer();
        mHostMarry = UEGlobal.GetHostMerry();

        if (MarryStateBtn != null)
        {
            MarryStateBtn.SetOnClickCallback(OnMarryStateClick);
        }
        if (CoupleGoBtn != null)
        {
            CoupleGoBtn.SetOnClickCallback(OnCoupleGoClick);
        }

        // Start true, so the first Tick tries to fill in the spouse data.
        mNoSpouseInfo = true;
        mNoSpouseName = true;

        mCounter = new UECounter();
        mCounter.period = 1000;
    }

    public override void OnShow()
    {
        base.OnShow();

        RefreshUI();
        TrySetSpouseIcon();
        TrySetSpouseName();

        CheckGoToCouple();
    }

    /// <summary>
    /// Returns at once if either cached object is null. The engaged node covers ENGAGEMENT and
    /// REMOVE_ENGAGED, and its two flags tell them apart. The married node covers MARRIED and
    /// INDIVORCE, and its remove flag marks INDIVORCE.
    /// </summary>
    public void RefreshUI()
    {
        if(mHostPlayer == null || mHostMarry == null)
        {
            return;
        }

        if(SingleNode != null)
        {
            SingleNode.SetActive(mHostPlayer.MarriageState == UEPlayerDef.MARRIAGE_STATE.SINGLE);
        }

        if(UnSingleNode != null)
        {
            UnSingleNode.SetActive(mHostPlayer.MarriageState != UEPlayerDef.MARRIAGE_STATE.SINGLE);
        }

        if(EngagedNode != null)
        {
            EngagedNode.SetActive(mHostPlayer.MarriageState == UEPlayerDef.MARRIAGE_STATE.ENGAGEMENT
                                  || mHostPlayer.MarriageState == UEPlayerDef.MARRIAGE_STATE.REMOVE_ENGAGED);
        }

        if(EngagedRemoveFlag != null)
        {
            EngagedRemoveFlag.SetActive(mHostPlayer.MarriageState == UEPlayerDef.MARRIAGE_STATE.REMOVE_ENGAGED);   
        }

        if(EngagedNormalFlag != null)
        {
            EngagedNormalFlag.SetActive(mHostPlayer.MarriageState == UEPlayerDef.MARRIAGE_STATE.ENGAGEMENT);   
        }

        if(MarriedRemoveFlag != null)
        {
            MarriedRemoveFlag.SetActive(mHostPlayer.MarriageState == UEPlayerDef.MARRIAGE_STATE.INDIVORCE);   
        }

        if(MarriedNode != null)
        {
            MarriedNode.SetActive(mHostPlayer.MarriageState == UEPlayerDef.MARRIAGE_STATE.MARRIED
                                  || mHostPlayer.MarriageState == UEPlayerDef.MARRIAGE_STATE.INDIVORCE);
        }

        if(WedTypeLabel != null)
        {
            WedTypeLabel.text = mHostMarry.GetHostWedTypeName();
        }

        MARRIED_CONFIG marryConfig = UEDataUtil.GetMarryConfig();
        int curLv = mHostMarry.GetCurMarryLv();

        // Marriage levels start at 1 and stages at 0, so level 1 uses stages[0]. Level 0, or a
        // level past the array, leaves the sprite unchanged.
        int stageLv = curLv - 1;
        if (marryConfig != null && stageLv >= 0 && stageLv < marryConfig.stages.Length && MarryLvSp != null)
        {
            MarryLvSp.spriteName = UIUtility.GetIconName((uint)marryConfig.stages[stageLv].ring_id);
        }
    }

    private void LvCellCreate(DlgGridCell cell, int index)
    {
        
    }

    /// <summary>
    /// Fetches fresh globals rather than the cached ones, and does nothing when CanDoMarryOp is
    /// false. Any state not handled below opens no dialog.
    /// </summary>
    private void OnMarryStateClick()
    {
        UEHostMarry hostMarry = UEGlobal.GetHostMerry();   
        if (hostMarry != null && !hostMarry.CanDoMarryOp())
        {
            return;
        }

        UEHostPlayer hostPlayer = UEGlobal.GetHostPlayer();
        if (hostPlayer != null)
        {
            if (hostPlayer.MarriageState == UEPlayerDef.MARRIAGE_STATE.SINGLE)
            {
                UEGlobal.GetUIMan().OpenDialog<DlgMarriageInfoSingle>();
            }
            else if(hostPlayer.MarriageState == UEPlayerDef.MARRIAGE_STATE.ENGAGEMENT 
                    || hostPlayer.MarriageState == UEPlayerDef.MARRIAGE_STATE.REMOVE_ENGAGED)
            {
                UEGlobal.GetUIMan().OpenDialog<DlgMarriageInfoEngagedMain>();
            }
            else if(hostPlayer.MarriageState == UEPlayerDef.MARRIAGE_STATE.MARRIED 
                    || hostPlayer.MarriageState == UEPlayerDef.MARRIAGE_STATE.INDIVORCE)
            {
                UEGlobal.GetUIMan().OpenDialog<DlgMarriageInfo>();
            }
        }
    }

    protected override void Tick()
    {
        base.Tick();
        if(mNoSpouseInfo)
        {
            TrySetSpouseIcon();
        }

        if(mNoSpouseName)
        {
            TrySetSpouseName();
        }

        // IncCounter returns true once the period has built up; Reset starts the next period.
        if(mCounter != null && mCounter.IncCounter(UEGlobal.GetGame().RealTickTime))
        {
            mCounter.Reset();
            CheckGoToCouple();
        }
    }

    /// <summary>
    /// Reads cooldown 21. A missing entry or a CurTime of 0 or less hides the label; otherwise
    /// CurTime / 1000 is formatted, so 65000 becomes 65 before TimeToString.
    /// </summary>
    void CheckGoToCouple()
    {
        UEHostCoolTime coolTimeMan = UEGlobal.GetCoolTimeMan();
        if (coolTimeMan == null)
        {
            return;
        }

        UEHostCoolTime.CoolTime item = coolTimeMan.GetCoolTime(21);
        if (item == null || item.CurTime <= 0)
        {
            if(CoolDownLabel != null)
            {
                CoolDownLabel.gameObject.SetActive(false);
            }
        }
        else
        {
            if(CoolDownLabel != null)
            {
                int leftTime = item.CurTime / 1000;
                CoolDownLabel.gameObject.SetActive(true);
                CoolDownLabel.text = UIUtility.TimeToString(leftTime);
            }
        }
    }

    /// <summary>
    /// Does nothing for SINGLE. On a cache miss it asks the session for the spouse's brief info and
    /// leaves mNoSpouseInfo true, so a later Tick draws the icon once the cache holds it.
    /// </summary>
    private void TrySetSpouseIcon()
    {
        if(mHostPlayer == null)
        {
            return;
        }

        if(mHostPlayer.MarriageState != UEPlayerDef.MARRIAGE_STATE.SINGLE)
        {
            UEPlayerInfoCache playerCache = UEGlobal.GetPlayerInfoCache();
            if(playerCache != null)
            {
                var playerInfo = playerCache.GetPlayerInfo(mHostPlayer.SpouseId);
                if(playerInfo == null)
                {
                    var session = UEGlobal.GetSession();
                    if(session != null)
                    {
                        session.RequestPlayerBriefInfo(mHostPlayer.SpouseId);
                    }
                }
                else
                {
                    if (SpouseIcon != null)
                    {
                        SpouseIcon.spriteName = UEPlayerUtil.GetHeadIcon(playerInfo.prof, playerInfo.gender);
                    }

                    this.mNoSpouseInfo = false;
                }
            }
        }
    }

    /// <summary>
    /// Fetches the host player again if OnInit got none. An empty name leaves mNoSpouseName true so
    /// Tick tries again.
    /// </summary>
    private void TrySetSpouseName()
    {
        if (mHostPlayer == null)
        {
            mHostPlayer = UEGlobal.GetHostPlayer();
        }

        if (mHostPlayer == null)
        {
            return;
        }

        if (mHostPlayer.MarriageState != UEPlayerDef.MARRIAGE_STATE.SINGLE)
        {
            string spouseName = UEGlobal.GetPlayerName(mHostPlayer.SpouseId);
            if(!string.IsNullOrEmpty(spouseName))
            {
                if(SpouseNameLabel != null)
                {
                    SpouseNameLabel.text = spouseName;
                }

                this.mNoSpouseName = false;
            }
        }
    }

    /// <summary>
    /// The checks run in order: central server, cooldown, then player state. Each failure shows its
    /// own error, except a missing cooldown manager, which returns silently.
    /// </summary>
    void OnCoupleGoClick()
    {
        if(UEGlobal.IsServerCentral())
        {
            UEGlobal.ShowNotify(UEGlobal.GetString("ARENA_FORBID"), DlgTipMan.MessageType.ERROR);
            return;
        }
        UEHostCoolTime coolTimeMan = UEGlobal.GetCoolTimeMan();
        if (coolTimeMan == null)
        {
            return;
        }

        UEHostCoolTime.CoolTime item = coolTimeMan.GetCoolTime(21);
        // Unlike CheckGoToCouple, a missing cooldown entry blocks the request here.
        if (item == null || item.CurTime > 0)
        {
            UEGlobal.ShowNotify(UEGlobal.GetString("MARRY_COUPLE_GOTO_COOLDOWN"), DlgTipMan.MessageType.ERROR);
            return;
        }

        // With no FSM or current state, the state checks are skipped and the request is sent.
        if(mHostPlayer != null && mHostPlayer.FSM != null && mHostPlayer.FSM.curState != null)
        {
            if(mHostPlayer.FSM.curState.idState == STATE_ID.STATE_WEDDINGPARADE)
            {
                UEGlobal.ShowNotify(UEGlobal.GetString("MARRY_PARADE_FORBIT"), DlgTipMan.MessageType.ERROR);
                return;
            }
            else if (mHostPlayer.FSM.curState.idState == STATE_ID.STATE_PATHMOVE)
            {
                UEGlobal.ShowNotify(UEGlobal.GetString("COUPLE_GO_ERRO_PATHMOVE"), DlgTipMan.MessageType.ERROR);
                return;
            }
        }

        UEC2SCmd.GOTOCouple();
    }

}
