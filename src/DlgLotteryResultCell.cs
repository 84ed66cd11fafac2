/*
 * Shows one card of a lottery draw result and drives its flip. Init classifies the drawn entry
 * through InitResultCell as money, bound cash, an inventory item or a servant. It then fills the
 * count, icon, name, frame colour, quality tips and currency nodes from that classification and
 * from the lottery's last fund and draw type. A click moves CurPlayState from unPlay to playing
 * via OpenResult, the tween's finish callback OpenTweenOver moves it to playEnd, and later clicks
 * show details through ShowHover. Servant results are added to the lottery's WaitShowServant list,
 * which DlgLotteryServant consumes.
 */
using UnityEngine;

public class DlgLotteryResultCell : DlgGridCell
{
    /// <summary>
    /// Card lifecycle: unPlay accepts a click to flip, playing ignores clicks, and playEnd shows
    /// details on click.
    /// </summary>
    public enum PlayState
    {
        unPlay,
        playing,
        playEnd
    }
    public UILabel CountLabel;
    public UISprite Icon;
    public UILabel Name;
    public UISprite FrameSp;
    public UISprite FrameSp1;
    public UIPlayTween PlayTween;
    public PlayState CurPlayState = PlayState.unPlay;
    public float NextTime;
    public Transform EffectNode;
    public GameObject GoldNode;
    public GameObject DiamondNode;
    public GameObject OrangeTip;
    public GameObject PurpleTip;
    float mCurTime = 0.0f;

    /// <summary>
    /// InitResultCell sets mIvtrItem only for item results and mServantItem only for servant
    /// results.
    /// </summary>
    UEIvtrItem mIvtrItem = null;
    UEHostServant.ServantItem mServantItem = null;
    UEGSS2CLuckyDrawResult.Item mItem = null;

    /// <summary>
    /// Set by InitResultCell; if the entry's id and index match no case, it keeps its previous
    /// value.
    /// </summary>
    public UELottery.ResultType resultType;
    /// <summary>
    /// Quality used for the frame colour in Init and reused by OpenResult to pick the flip effect.
    /// It is assigned only when both frame sprites exist and a branch matches; otherwise it stays
    /// at its earlier value, 0 at first.
    /// </summary>
    private int mShowQuality;
    /// <summary>
    /// InitResultCell must run first because GetItemSpriteName, GetItemName and the tip checks read
    /// resultType and the objects it builds.
    /// </summary>
    public void Init(UEGSS2CLuckyDrawResult.Item item)
    {
        mItem = item;
        InitResultCell(item);
        if(mItem != null)
        {
            if(CountLabel != null)
            {
                // Counts of 0 or 1 leave the label blank, so single rewards show no number.
                if(mItem.count > 1)
                {
                    CountLabel.text = mItem.count.ToString();
                }
                else
                {
                    CountLabel.text = string.Empty;
                }
                
            }
            if (Icon != null)
            {
                Icon.spriteName = GetItemSpriteName();
            }
            if (Name != null)
            {
                Name.text = GetItemName();
            }
            if (FrameSp != null && FrameSp1 != null)
            {
                // Index -1 marks an entry outside the configured award table. Its frame is purple
                // for MONEY draws, purple for single CASH draws and orange for other CASH draws.
                // For other fund types the colours and mShowQuality are left as they were.
                if (item.index == -1)
                {
                    if (UEGlobal.GetLottery().GetLastFunType() == UELottery.FUND_TYPE.MONEY)
                    {
                        FrameSp.color = UEUtility.GetQualityColor32((int)ID_COLOR.PURPLE);
                        FrameSp1.color = UEUtility.GetQualityColor32((int)ID_COLOR.PURPLE);
                        mShowQuality = (int)ID_COLOR.PURPLE;
                    }
                    else if (UEGlobal.GetLottery().GetLastFunType() == UELottery.FUND_TYPE.CASH)
                    {
                        if (UEGlobal.GetLottery().GetLastDrawType() == UELottery.DRAW_TYPE.ONE_TIME)
                        {
                            FrameSp.color = UEUtility.GetQualityColor32((int)ID_COLOR.PURPLE);
                            FrameSp1.color = UEUtility.GetQualityColor32((int)ID_COLOR.PURPLE);
                            mShowQuality = (int)ID_COLOR.PURPLE;
                        }
                        else
                        {
                            FrameSp.color = UEUtility.GetQualityColor32((int)ID_COLOR.ORANGE);
                            FrameSp1.color = UEUtility.GetQualityColor32((int)ID_COLOR.ORANGE);
                            mShowQuality = (int)ID_COLOR.ORANGE;
                        }
                    }
                }
                else
                {
                    UELottery.FUND_TYPE eFunType = UEGlobal.GetLottery().GetLastFunType();
                    LOTTERY_CONFIG lotteryConf = UEGlobal.GetLottery().GetLotteryConf(eFunType);
                    // An in-range index takes show_quality from the matching award in the current
                    // fund type's config; an out-of-range index changes nothing.
                    if (item.index >= 0 && item.index < lotteryConf.awards.Length)
                    {
                        FrameSp.color = UEUtility.GetQualityColor32(lotteryConf.awards[item.index].show_quality);
                        FrameSp1.color = UEUtility.GetQualityColor32(lotteryConf.awards[item.index].show_quality);   
                        mShowQuality = lotteryConf.awards[item.index].show_quality;
                    }
                }
            }

            // Tips light only for equipment whose ShowSuiteFlag is set and whose quality is
            // exactly orange or purple; every other result hides both.
            bool bOrange = false;
            bool bPurple = false;
            if (resultType == UELottery.ResultType.IvtrItem)
            {
                if (mIvtrItem != null)
                {
                    UEIvtrEquip equip = mIvtrItem as UEIvtrEquip;
                    if (equip != null)
                    {
                        if (equip.ShowSuiteFlag)
                        {
                            if (equip.Quality == (int)ID_COLOR.ORANGE)
                                bOrange = true;
                            if (equip.Quality == (int)ID_COLOR.PURPLE)
                                bPurple = true;
                        }
                    }
                }
            }
            
            if (OrangeTip != null)
            {
                OrangeTip.SetActive(bOrange);
            }

            if (PurpleTip != null)
            {
                PurpleTip.SetActive(bPurple);
            }
        }

        if (PlayTween != null)
        {
            // Clearing first keeps repeated Init calls on a reused cell from stacking several
            // OpenTweenOver callbacks.
            PlayTween.onFinished.Clear();
            PlayTween.onFinished.Add(new EventDelegate(this.OpenTweenOver));
        }

        // MONEY draws show the gold node and CASH draws the diamond node; any other fund type
        // leaves both as they were.
        if (UEGlobal.GetLottery().GetLastFunType() == UELottery.FUND_TYPE.MONEY)
        {
            if (GoldNode != null)
                GoldNode.SetActive(true);
            if (DiamondNode != null)
                DiamondNode.SetActive(false);
        }
        else if (UEGlobal.GetLottery().GetLastFunType() == UELottery.FUND_TYPE.CASH)
        {
            if (GoldNode != null)
                GoldNode.SetActive(false);
            if (DiamondNode != null)
                DiamondNode.SetActive(true);
        }
    }


    /// <summary>
    /// Blue, purple and orange qualities each attach their own flip effect under EffectNode; any
    /// other quality adds nothing.
    /// </summary>
    void AddEffect(int quality)
    {
        if (EffectNode == null)
            return;

        switch (quality)
        {
            case (int)ID_COLOR.BLUE:
                UEGlobal.AddUIEffect("Effect&UI&Prefabs&UI_ShiLianChou_KaPai_Lan", EffectNode);
                break;
            case (int)ID_COLOR.PURPLE:
                UEGlobal.AddUIEffect("Effect&UI&Prefabs&UI_ShiLianChou_KaPai_Zi", EffectNode);
                break;
            case (int)ID_COLOR.ORANGE:
                UEGlobal.AddUIEffect("Effect&UI&Prefabs&UI_ShiLianChou_KaPai_Jin", EffectNode);
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Id 0 means money and id -1 means bound cash, whatever the index. Other ids are data IDs:
    /// index -1 builds an inventory item from essence data, and an index inside the award table
    /// takes that award's type. For example, id 2001 with index 3, where awards[3].type is Servant,
    /// looks up 2001 in the config space and builds a servant item.
    /// </summary>
    void InitResultCell(UEGSS2CLuckyDrawResult.Item item)
    {
        if (UEGlobal.GetLottery() == null)
            return;

        if(item.id == 0)
        {
            resultType = UELottery.ResultType.Money;
            return;
        }

        if(item.id == -1)
        {
            resultType = UELottery.ResultType.BindCash;
            return;
        }

        UELottery.FUND_TYPE fundType = UEGlobal.GetLottery().GetLastFunType();
        LOTTERY_CONFIG lotteryConf = UEGlobal.GetLottery().GetLotteryConf(fundType);

        uint nID = (uint)item.id;
        DATA_TYPE eDataType;
        if(item.index == -1)
        {
            resultType = UELottery.ResultType.IvtrItem;
            DATA_BASE dataDBC = UEGlobal.GetDataMan().GetData(nID, ID_SPACE.ID_SPACE_ESSENCE, out eDataType);
            if(dataDBC != null)
            {
                resultType = UELottery.ResultType.IvtrItem;
                mIvtrItem = UEIvtrItem.CreateItem(nID, 0, item.count, null);
            }

        }
        else if (item.index>=0&&item.index<lotteryConf.awards.Length)
        {
            // The award's integer type is cast directly to ResultType, so the config's type values
            // must match that enum.
            resultType = (UELottery.ResultType)lotteryConf.awards[item.index].type;
        }
        switch (resultType)
        {
            case UELottery.ResultType.Money:
            case UELottery.ResultType.BindCash://虚拟货币头像
                break;
            case UELottery.ResultType.IvtrItem://物品
                // The item is created only when essence data exists for the ID; otherwise
                // mIvtrItem is not set, and icon and name come back null.
                DATA_BASE data11 = UEGlobal.GetDataMan().GetData(nID, ID_SPACE.ID_SPACE_ESSENCE, out eDataType);
                if (data11 != null)
                {
                    resultType = UELottery.ResultType.IvtrItem;
                    mIvtrItem = UEIvtrItem.CreateItem(nID, 0, item.count, null);
                }
                break;
            case UELottery.ResultType.Servant://侍从
                DATA_BASE data = UEGlobal.GetDataMan().GetData(nID, ID_SPACE.ID_SPACE_CONFIG, out eDataType);
                // Only IDs whose config data is of servant type produce a servant. The host's own
                // servant record is preferred, and a new one is built when the host has none for
                // that ID.
                if (eDataType == DATA_TYPE.DT_SERVANT_CONFIG)
                {
                    resultType = UELottery.ResultType.Servant;
                    mServantItem = UEGlobal.GetHostServant()!=null?UEGlobal.GetHostServant().GetServantItem(nID):null;
                    if(mServantItem==null)
                    {
                        mServantItem = UEHostServant.ServantItem.CreateServantItem(nID);
                    }
                }
                break;
            default:break;
        }
    }

    /// <summary>
    /// Returns null when the result's data object was not built, for example for an unknown item
    /// ID.
    /// </summary>
    string GetItemSpriteName()
    {
        if(resultType == UELottery.ResultType.Money)
        {
            return "Gold";
        }
        if (resultType == UELottery.ResultType.BindCash)
        {
            return "Item_Diamond_Blue";
        }
        if(resultType == UELottery.ResultType.IvtrItem)
        {
            if(mIvtrItem != null)
                return mIvtrItem.GetIconName();
        }
        else if(resultType == UELottery.ResultType.Servant)
        {
            if (mServantItem != null)
                return mServantItem.GetIcon();
        }
        return null;
    }

    string GetItemName()
    {
        if(resultType == UELottery.ResultType.Money)
        {
            return UEGlobal.GetString("MONEY");
        }
        if (resultType == UELottery.ResultType.BindCash)
        {
            return UEGlobal.GetString("CASH");
        }
        if (resultType == UELottery.ResultType.IvtrItem)
        {
            if (mIvtrItem != null)
                return mIvtrItem.Name;
        }
        else if (resultType == UELottery.ResultType.Servant)
        {
            if (mServantItem != null)
                return mServantItem.GetName();
        }
        return null;
    }
    /// <summary>
    /// Money and bound cash have no details. Equipment shows a notice instead of a hover, and other
    /// items open the item hover. A servant is queued again and its dialog opened, so an already
    /// revealed servant can be viewed once more.
    /// </summary>
    public void ShowHover()
    {
        if (resultType == UELottery.ResultType.Money)
        {
            return;
        }
        else if(resultType == UELottery.ResultType.BindCash)
        {
            return;
        }
        else if(resultType == UELottery.ResultType.IvtrItem)
        {
            if (mIvtrItem is UEIvtrEquip)
            {
                UEGlobal.ShowNotify(UEGlobal.GetString("LOTTERY_EQUIP_TIP"), DlgTipMan.MessageType.ERROR, false);
            }
            else
            {
                UIUtility.ShowIvtrItemHover(mIvtrItem, DlgEquipHover.From.Other, EQUIPMENT_SLOT.INVALID, -1);
            }
        }
        else if (resultType == UELottery.ResultType.Servant)
        {
            UELottery.ServantAwardInfo info = new UELottery.ServantAwardInfo();
            info.Servant = mServantItem;
            info.Count = mItem.count;
            info.Item = mItem;
            UEGlobal.GetLottery().WaitShowServant.Add(info);
            this.ShowServant();
        }
    }
    /// <summary>
    /// A click while playing does nothing, so the flip cannot be restarted midway.
    /// </summary>
    public override void OnClickCell()
    {
        base.OnClickCell();
        if (CurPlayState == PlayState.playEnd)
        {
            ShowHover();
        }
        else if (CurPlayState == PlayState.unPlay)
        {
            OpenResult();
        }
    }
    /// <summary>
    /// The servant is queued before the flip so the entry is ready when OpenTweenOver opens the
    /// servant dialog.
    /// </summary>
    public void OpenResult()
    {
        if (resultType == UELottery.ResultType.Servant)
        {
            UELottery.ServantAwardInfo info = new UELottery.ServantAwardInfo();
            info.Servant = mServantItem;
            info.Count = mItem.count;
            info.Item = mItem;
            UEGlobal.GetLottery().WaitShowServant.Add(info);
        }
        CurPlayState = PlayState.playing;
        PlayTween.Play(true,false);
        
        AddEffect(mShowQuality);
    }
    void OpenTweenOver()
    {
        CurPlayState = PlayState.playEnd;
        // Leaves the card turned 180 degrees about Y, its face-up pose once the flip is over.
        transform.localRotation = Quaternion.Euler(new Vector3(0, 180, 0));
        if(resultType == UELottery.ResultType.Servant)
        {
            ShowServant();
        }
    }
    /// <summary>
    /// Opens the servant dialog only when GetDialog finds none; otherwise the queued entry waits
    /// until that dialog's UpdateView takes it. If the result dialog is showing, it is switched
    /// into servant mode first.
    /// </summary>
    void ShowServant()
    {
        DlgLotteryServant lottery = UEGlobal.GetUIMan().GetDialog<DlgLotteryServant>();
        if(lottery == null)
        {
            DlgLotteryResult lotteryResult = UEGlobal.GetUIMan().GetDialog<DlgLotteryResult>();
            if (lotteryResult != null&& lotteryResult.IsShow())
            {
                lotteryResult.ShowServant(true);
            }
            UEGlobal.GetUIMan().OpenDialog<DlgLotteryServant>(false);
        }
    }
    /// <summary>
    /// True only for cards that have not started flipping.
    /// </summary>
    public bool CanOpen()
    {
        return CurPlayState == PlayState.unPlay;
    }
    /// <summary>
    /// Marks the card as revealed without playing the flip, so no effect is added and no servant is
    /// queued.
    /// </summary>
    public void SetToOpenOver()
    {
        CurPlayState = PlayState.playEnd;
        if (PlayTween)
        {
            PlayTween.ResetTween(false, false);
        }
    }
}
