/*
 * Rank row with a send-flower button that opens DlgFlowerGive aimed at the row's roleId and
 * roleName.
 */
using UnityEngine;
using LANRAREL.Rpcdata;

public class DlgRankFlowerCell : DlgRankCell 
{
    public UILabel _value;
    public DlgButton SendFlowerBtn;
    
    public override void OnInit()
    {
        base.OnInit();

        //给Ta送花按钮
        if (SendFlowerBtn != null)
        {
            SendFlowerBtn.SetOnClickCallback(SendFlowerBtnOnClick);
        }
    }

    void SendFlowerBtnOnClick()
    {
        DlgFlowerGive dlg = UEGlobal.GetUIMan().OpenDialog<DlgFlowerGive>(false);
        dlg.SetTarget(roleId,roleName);
    }

    public override void Init(TopItem data, int rank)
    {
        base.Init(data, rank);
        if (data == null)
            return;

        //是否是本周榜

        DlgRankFlower dlg = UEGlobal.GetUIMan().GetDialog<DlgRankFlower>();
        // If the flower ranking dialog is not open, Init stops here. The button then keeps its
        // previous state, and the level label keeps the base value rather than show1.
        if (dlg == null)
        {
            return ;
        }

        //Ta和自己不是一个人，非上周排行
        if (SendFlowerBtn != null)
        {
            // Shown only for other players' rows on this week's list.
            SendFlowerBtn.Show (data.roleid != UEGlobal.GetHostPlayerID() && dlg.IsThisWeekRank ());
        }

        if (_lv != null)
        {
            _lv.text = data.show1.ToString();
        }

        if (_value != null)
        {
            _value.text = data.value.ToString();
        }
    }
}
