/*
 * Hosts the forging panel, whose tab 0 opens the compose dialog and tab 1 the decompose dialog as
 * child dialogs. Switching tabs closes the other child and clears its reference, so at most one
 * child is held at a time; Hide and Close pass on to whichever children are set. ShowDecompose and
 * OperateCall switch tabs from outside, and ShowDecompose passes a chosen item to the decompose
 * child to be ticked.
 */
using UnityEngine;

/// <summary>
/// <para>类名 : DlgEquipForge</para>
/// <para>描述 : 铸造界面</para> 
/// </summary>
public class DlgEquipForge : DlgPanel
{
    public DlgSimpleTabView _tab;

    private DlgEquipCompose mComposeChild = null;
    private DlgEquipDecompose mDecomposeChild = null;

    public override void OnInit()
    {
        base.OnInit();

        _tab.Init(TabSelect);
        _tab.UpdateView(0);
    }

    public override bool Show()
    {
        return base.Show();
    }

    public override void Hide()
    {
        base.Hide();

        if (mComposeChild != null)
        {
            mComposeChild.Hide();
        }

        if (mDecomposeChild != null)
        {
            mDecomposeChild.Hide();
        }
    }

    public override void Close()
    {
        base.Close();

        if (mComposeChild != null)
        {
            mComposeChild.Close();
        }

        if (mDecomposeChild != null)
        { 
            mDecomposeChild.Close();            
        }            
    }
    
    void TabSelect(DlgGridCell cell, int index)
    {
        switch (index)
        {
            case 0:
                if (mDecomposeChild != null)
                {
                    mDecomposeChild.Close();
                    mDecomposeChild = null;
                }
                mComposeChild = UEGlobal.GetUIMan().OpenDialog<DlgEquipCompose>(false);
                break;
            case 1:
                if (mComposeChild != null)
                {
                    mComposeChild.Close();
                    mComposeChild = null;
                }
                mDecomposeChild = UEGlobal.GetUIMan().OpenDialog<DlgEquipDecompose>(false);
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// 显示装备合成
    /// </summary>
    public void ShowCompose()
    {
        _tab.UpdateView(0);
    }

    /// <summary>
    /// 显示装备分解
    /// </summary>
    /// <param name="selectEquip">传入该参数表示点选开启该界面时的装备</param>
    public void ShowDecompose(UEIvtrEquip selectEquip = null)
    {
        _tab.UpdateView(1);
        // The item is forwarded only if mDecomposeChild is set once the tab has switched;
        // otherwise the call just shows the tab.
        if (selectEquip != null && mDecomposeChild != null)
        {
            mDecomposeChild.SelectEquip(selectEquip);
        }
    }    

    //操作:显示tab
    public override void OperateCall(string str)
    {
        base.OperateCall(str);

        // The string must be numeric, since int.Parse throws otherwise; values other than 0 and 1
        // do nothing.
        int jumpType = int.Parse(str);
        switch (jumpType)
        {
            case 0:
                ShowCompose();
                break;
            case 1:
                ShowDecompose();
                break;
            default:
                break;
        }
    }

    //引导点击合成分解组件
    public DlgGridCell GetTabCell(int index)
    {
        if (_tab != null)
        {
            return _tab.GetCell(index);
        }

        return null;
    }
}
