/*
 * Queues short on-screen notifications such as errors, successes, item gains and resource changes.
 * Each public Show method builds a message string and picks a TipProperty. ShowTip then drops
 * empty messages or those blocked by a visible excluded dialog. CreateMessage either restarts the
 * newest cell when the text repeats, or takes a cell from a pool, stacks it below the earlier ones
 * and starts its fade. Up to MaxCount cells stay queued, including faded ones, and the oldest is
 * returned to the pool when room is needed. OnInit must run first because it creates the pool.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class DlgTipMan : DlgPanel
{
    [System.Serializable]
    public class TipProperty
    {
        public Color msgColor; //文本颜色
        /// <summary>
        /// When true, a message equal to the newest queued tip restarts that tip instead of adding
        /// a new one.
        /// </summary>
        public bool IgnoreSameMsg = true; //忽略相同的文本
        public int bgWidth; //背景宽度
        public Color bgColor; //背景颜色
        public int tweenGroupID;
        public string[] ExceptDialogs; //不在哪个对话框中显示
        public string[] ShowObjNames; //需要显示的对象
        public string[] HideObjNames; //需要隐藏的对象
        public string iconName;//图标

    }

    [System.Serializable]
    public class ItemQualitySetting
    {
        public bool ChangeTextColor = false;
        public bool ChangeBgColor = false;

        /// <summary>
        /// Both arrays are indexed by item quality in ShowItemTip: qualityColors supplies the
        /// background colour and qualityTweenGroup supplies the tween group.
        /// </summary>
        public Color[] qualityColors = new Color[6];
        public int[] qualityTweenGroup = new int[6];
    }

    /// <summary>
    /// GetMsg writes the name followed by "+value" wrapped in NGUI colour markup. Speeds use the
    /// SPEED_UNIT format, and percentages go through GetMasterOrResistString after truncation to
    /// int (2.7 becomes 2). Other values print as plain numbers.
    /// </summary>
    public class PlayerPropInc
    {
        public float num;
        public bool isPercent;
        public bool isSpeed;
        public string name;
        public string icon;

        public string GetMsg()
        {
            string numStr;
            if (isSpeed)
            {
                numStr = string.Format(UEGlobal.GetString("SPEED_UNIT"), num);
            }
            else if (isPercent)
            {
                numStr = UEGlobal.GetMasterOrResistString((int)num);
            }
            else
            {
                numStr = num.ToString();
            }

            return name + "[00FF00]+" + numStr + "[-]";
        }
    }

    private const int MAX_PROP_NUM = 3;
    private const string PROP_SPACE = "    ";

    public GameObject CellRoot;
    public TipProperty ErrorProperty; //错误消息文字属性
    public TipProperty SuccessProperty; //成功消息文字属性
    public TipProperty ItemProperty; //道具文字属性
    public TipProperty EquipProperty; //装备文字属性
    public ItemQualitySetting ItemQuality; //道具品质文字属性
    public TipProperty MoneyProperty; //金币文字属性
    public TipProperty BindCashProperty; //礼金文字属性
    public TipProperty CashProperty; //RMB文字属性
    public TipProperty StrengthProperty; //体力文字属性
    public TipProperty AchievePointProperty; //成就点文字属性
    public TipProperty LeagueContributionProperty; //玩家联赛贡献度文字属性
    public TipProperty PlayerRepuSpreadProperty;//玩家家族扬名度文字属性
    public TipProperty FlowerProperty; //鲜花文字属性

    /// <summary>
    /// Besides capping the queue, MaxCount also sizes the pool created in OnInit.
    /// </summary>
    public int MaxCount = 5; //提示框最多个数
    public float StayTime = 3f; //提示框停留时间
    public float AlphaChangeTime = 1f; //提示框消失时间
    public float CellDistY = 54f; //每个提示框的垂直距离

    //队列
    private Queue<DlgTipCell> mCellQueue = new Queue<DlgTipCell>();
    //提示框预制
    private GameObject mPromptCellPrefab;
    //资源池
    private UIResPool mResPool;

    public override void OnInit()
    {
        base.OnInit();

        // The template is the DlgTipCell child found by GetDialog. It is kept under this panel and
        // left inactive, so it serves only as the pool's template.
        mPromptCellPrefab = GetDialog<DlgTipCell>().gameObject;
        mPromptCellPrefab.transform.parent = this.transform;
        mPromptCellPrefab.SetActive(false);

        mResPool = new UIResPool(gameObject, mPromptCellPrefab, MaxCount);
    }

    //得到消息个数
    public int GetTipCount()
    {
        // Only cells currently shown are counted, so faded cells still in the queue are ignored.
        // The method returns 0 once OnDestroy has nulled the queue.
        int count = 0;
        if (mCellQueue != null)
        {
            foreach (DlgTipCell cell in mCellQueue)
            {
                if (cell.IsShow())
                {
                    count++;
                }
            }
        }
        return count;
    }

    //显示消息
    private void ShowTip(string msg, TipProperty property)
    {
        if (string.IsNullOrEmpty(msg))
        {
            BelraVex.UELogMan.LogError("msg cannot be null or empty !");
            return;
        }

        if (property == null)
        {
            return;
        }

        // If any listed dialog is open, the whole tip panel is hidden and the message is dropped
        // rather than deferred.
        if (property.ExceptDialogs != null && property.ExceptDialogs.Length > 0)
        {
            for (int i = 0; i < property.ExceptDialogs.Length; i++)
            {
                if (string.IsNullOrEmpty(property.ExceptDialogs[i]))
                {
                    continue;
                }

                DlgPanel panel = UEGlobal.GetUIMan().GetDialog(property.ExceptDialogs[i]);
                if (panel != null && panel.IsShow())
                {
                    Hide();
                    return;
                }
            }
        }

        CreateMessage(msg, property);
    }

    #region MoneyTip

    //显示获得游戏币消息
    public void ShowMoneyTip(long amount)
    {
        //如果是抽奖 则屏蔽资源变化的提示
        DlgLottery dlgLottery = UEGlobal.GetUIMan().GetDialog<DlgLottery>();
        // The check is on whether GetDialog returns the lottery dialog at all, not on whether that
        // dialog is shown.
        if (dlgLottery != null)
        {
            return;
        }

        ShowTip(GetResMsg(amount), MoneyProperty);
    }

    //显示获得礼金消息
    public void ShowBindCashTip(long amount)
    {
        //如果是抽奖 则屏蔽资源变化的提示
        DlgLottery dlgLottery = UEGlobal.GetUIMan().GetDialog<DlgLottery>();
        if (dlgLottery != null)
        {
            return;
        }

        ShowTip(GetResMsg(amount), BindCashProperty);
    }

    //显示获得人民币消息
    public void ShowCashTip(long amount)
    {
        //如果是抽奖 则屏蔽资源变化的提示
        DlgLottery dlgLottery = UEGlobal.GetUIMan().GetDialog<DlgLottery>();
        if (dlgLottery != null)
        {
            return;
        }

        ShowTip(GetResMsg(amount), CashProperty);
    }

    //显示获得体力消息
    public void ShowStrengthTip(long amount)
    {
        ShowTip(GetResMsg(amount), StrengthProperty);
    }

    //显示获得成就点消息
    public void ShowAchievePointTip(long amount)
    {
        ShowTip(GetResMsg(amount), AchievePointProperty);
    }

    //得到资源相关message
    private string GetResMsg(long amount)
    {
        // The NOTYFY_RES text takes the amount as its only format argument, so all resource tips
        // share one template and differ only in their TipProperty.
        return string.Format(UEGlobal.GetString("NOTYFY_RES"), amount);
    }

    #endregion [end MoneyTip]

    #region ItemTip

    //显示获得物品消息
    public void ShowItemTip(UEIvtrItem item, int count)
    {
        if (item == null || count < 1)
        {
            return;
        }

        string name;

        // ChangeTextColor chooses the item's coloured link name over the plain one.
        if (ItemQuality != null && ItemQuality.ChangeTextColor)
        {
            name = item.GetLinkNameWithColor();
        }
        else
        {
            name = item.GetLinkName();
        }
        
        string msg = null;
        // A count greater than 1 uses the multiple-item message.
        if (count == 1)
        {
            msg = string.Format(UEGlobal.GetString("NOTYFY_ITEM_ONE"), name, count);
        }
        else
        {
            msg = string.Format(UEGlobal.GetString("NOTYFY_ITEM_MUL"), name, count);
        }

        //改变属性
        if (ItemProperty == null || EquipProperty == null)
        {
            return;
        }

        // These writes change the shared ItemProperty and EquipProperty in place, so the quality's
        // colour and tween group carry over into later tips that use those properties. Both this
        // block and the next are gated by ChangeBgColor.
        if (ItemQuality != null && ItemQuality.ChangeBgColor)
        {
            ItemProperty.bgColor = ItemQuality.qualityColors[item.Quality];
            EquipProperty.bgColor = ItemQuality.qualityColors[item.Quality];
        }

        if (ItemQuality != null && ItemQuality.ChangeBgColor)
        {
            ItemProperty.tweenGroupID = ItemQuality.qualityTweenGroup[item.Quality];
            EquipProperty.tweenGroupID = ItemQuality.qualityTweenGroup[item.Quality];
        }

        // Equipment and other items differ only in which property formats the tip.
        if (item.IsEquipment())
        {
            ShowTip(msg, EquipProperty);
        }
        else
        {
            ShowTip(msg, ItemProperty);
        }
    }

    #endregion [end ItemTip]

    #region FlowerTip
    public void ShowFlowerTip(string msg)
    {
        ShowTip(msg, FlowerProperty);
    }

    #endregion [end FlowerTip]

    //显示玩家联赛贡献度
    public void ShowLeagueContribution(int amount)
    {
        ShowTip(GetResMsg(amount), LeagueContributionProperty);
    }

    //扬名度
    public void ShowPlayerRepuSpread(int amount)
    {
        ShowTip(GetResMsg(amount), PlayerRepuSpreadProperty);
    }

    //错误Tip
    public void ShowErrorTip(string msg)
    {
        ShowTip(msg, ErrorProperty);
    }

    //成功Tip
    public void ShowSuccessTip(string msg)
    {
        ShowTip(msg, SuccessProperty);
    }

    //创建消息
    protected void CreateMessage(string msg, TipProperty property)
    {
        DlgTipCell existCell = null;
        if (mCellQueue != null && mCellQueue.Count > 0)
        {
            //队列中最近的一个Tip
            existCell = mCellQueue.ToArray()[mCellQueue.Count - 1];
        }

        //隐藏相同的消息
        if (property.IgnoreSameMsg && existCell != null && existCell.GetMsg() == msg)
        {
            // Re-running Init and StartToChange on the existing cell refreshes its look from the
            // new property and restarts its stay and fade timing. No cell moves.
            existCell.Init(msg, property.msgColor, property.bgWidth, property.bgColor, property.tweenGroupID,
                property.ShowObjNames, property.HideObjNames, StayTime, AlphaChangeTime, property.iconName);
            existCell.Show();
            existCell.StartToChange();
        }
        else
        {
            //删除最早创建的消息框
            if (mCellQueue.Count >= MaxCount)
            {
                DlgTipCell dequeueCell = mCellQueue.Dequeue();
                if (dequeueCell != null)
                {
                    mResPool.ReleaseRes(dequeueCell.gameObject);
                }
            }

            //之前的消息框空降位置
            foreach (DlgTipCell cell in mCellQueue)
            {
                // Each older cell moves up by CellDistY. With MaxCount 5 and CellDistY 54, the
                // oldest kept cell ends up 4 × 54 = 216 above the newest.
                cell.transform.localPosition += new Vector3(0, CellDistY, 0);
            }

            //首先生成cell对象
            DlgTipCell newCell = CreateCell(msg, property.msgColor, property.bgWidth, property.bgColor, property.tweenGroupID, property.ShowObjNames,
                 property.HideObjNames, property.iconName);

            UEMonoTools.SetChildIdentity(CellRoot, newCell.gameObject);         
            newCell.Show(); //显示对象
            newCell.StartToChange(); //开始变化

            // The new cell is enqueued last, so it becomes the tail that the next duplicate check
            // compares against.
            mCellQueue.Enqueue(newCell);
        }
    }


    //创建消息的onCell
    protected DlgTipCell CreateCell(string msg, Color msgColor, int bgWidth, Color bgColor, int tweenGroupID, string[] ShowObjNames, 
        string[] HideObjNames, string iconName)
    {
        DlgTipCell cell = null;

        // Returns null when the pool has not been created, that is, before OnInit.
        if (mResPool != null)
        {
            GameObject cellObj = mResPool.GetRes();
            cellObj.SetActive(true);

            cell = cellObj.GetComponent<DlgTipCell>();
            cell.Init(msg, msgColor, bgWidth, bgColor, tweenGroupID, ShowObjNames, HideObjNames, StayTime, AlphaChangeTime, iconName);
        }

        return cell;
    }

    //清理之前的队列
    protected override void OnDestroy()
    {
        base.OnDestroy();

        // Because the queue is nulled here, GetTipCount checks it for null.
        mCellQueue = null;
    }

    //消息类型
    public enum MessageType
    {
        /// <summary>
        /// Callers such as UEGlobal.ShowNotify pass these values to pick the kind of notification.
        /// </summary>
        ERROR,
        SUCCES,
        SPECIAL,
    }
}
