/*
 * Abstract prompt for a league activity with a gray button and a gold button, and Init's ready
 * flag picks which one is shown. Members with activity authority get ChooseTarget from either
 * button; other members get ShowNotify from the gray button and navigation from the gold one. Init
 * must run before navigation, since StartNavgate uses the line, map and position it stores.
 */
using UnityEngine;

public abstract class DlgLeagueActivityPush : DlgPanel
{
    public DlgButton GrayBtn;
    public DlgButton GoldBtn;

    /// <summary>
    /// Ready state from Init: true shows GoldBtn, false shows GrayBtn.
    /// </summary>
    protected bool mIsReady;
    protected int mLine;	
    protected int mMapID;
    protected Vector3 mPos;
    public override void OnInit()
    {
        base.OnInit();

        if(GrayBtn!=null)
        {
            GrayBtn.SetOnClickCallback(GrayBtnOnClick);
        }

        if (GoldBtn != null)
        {
            GoldBtn.SetOnClickCallback(ReadyBtnOnClick);
        }
    }

    private void GrayBtnOnClick()
    {
        if (UELeagueActivityMan.HasAuthority())
        {
            ChooseTarget();  
        }
        else
        {
            ShowNotify();
        }
    }
    protected abstract void ChooseTarget(); // 选择目标，公会弓弩手活动没有选择目标这个动作，只有宣告
    protected abstract void ShowNotify(); // 当玩家是一个没有活动宣告权利的会员时点击灰色按钮执行的操作

    protected virtual void ReadyBtnOnClick()
    {
        if (UELeagueActivityMan.HasAuthority())
        {
            ChooseTarget();
        }
        else
        {
            StartNavgate();
        }
    }

	public virtual void Init(bool isReady, int line, int mapID, Vector3 pos)
	{
		mIsReady = isReady;
		mLine = line;
		mMapID = mapID;
		mPos = pos;
		if (GrayBtn != null)
		{
			GrayBtn.Show(!mIsReady);
		}
		if (GoldBtn != null)
		{
			GoldBtn.Show(mIsReady);
		}
	}
	
    // 方法又为Public方便在非静态宣告的活动下外部脚本触发寻路
    public void StartNavgate()
    {
        UEHostInstr instr = null;
        if (UEGlobal.GetHostPlayer() != null)
        {
            // A positive line makes navigation carry a change-line instruction for that line; zero
            // or less navigates without switching lines.
            if(mLine > 0)
            {
                instr = new UEHostInstr(UEHostInstr.INSTR_TYPE.INSTR_CHANGE_LINE, UEHostInstr.WAIT_TYPE.WAIT_TIME, 0); // 第一个参数是换线指令类型，第二个为是否需要等到服务器返回结果才执行寻路的，第三个参数为换线前寻路携带的换线指令的数据（这里是线路id）
                instr.lineID = mLine;
            }
            // Navigation runs only when a host player exists; otherwise the call does nothing.
            UEGlobal.GetHostPlayer().NavToPos(mPos, mMapID, instr, true, true, false);
        }

    }
}
