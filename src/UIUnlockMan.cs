/*
 * Keeps one lazily created instance that groups unlock records by dialog name and, whenever a
 * panel is shown, locks or unlocks the buttons those records name. InitData must run before any
 * lookup: until then CheckLock returns without touching buttons, and GetUnLockInfo needs the
 * dictionary that InitData builds. GetInstance hooks StaticUnlock into DlgChild.CallOnShow, so
 * each shown panel passes through CheckLock, and clicking a locked button shows its record's
 * errorTip.
 */
using UnityEngine;
using System.Collections.Generic;

public class UIUnlockMan{
    private static UIUnlockMan mInstance;
    
    private Dictionary<string, List<UIDataUnLock>> mDataDic;

    private UIUnlockMan() { }

    public static UIUnlockMan GetInstance()
    {
        if (mInstance == null)
        {
            mInstance = new UIUnlockMan();
            // Removing before adding keeps StaticUnlock subscribed only once on CallOnShow.
            DlgChild.CallOnShow -= StaticUnlock;
            DlgChild.CallOnShow += StaticUnlock;
        }

        return mInstance;
    }

    private static void StaticUnlock(DlgChild child)
    {
        if (child != null && child.IsPanel())
        {
            // StaticUnlock reads mInstance, which GetInstance assigns before subscribing. If the
            // cast yields null, CheckLock returns at once.
            mInstance.CheckLock(child as DlgPanel);
        }
    }

    public void InitData()
    {
        mDataDic = new Dictionary<string, List<UIDataUnLock>>();
        List<UIDataUnLock> lstData = UIDataUtil.GetLstUnLock();
        List<UIDataUnLock> lstValues;

        // Records are appended in list order, so a dialog named by three records gets one list of
        // three in their original order.
        for (int i = 0; i < lstData.Count; i++)
        {
            if (mDataDic.ContainsKey(lstData[i].dlgName))
            {
                mDataDic.TryGetValue(lstData[i].dlgName, out lstValues);
                lstValues.Add(lstData[i]);
            }
            else
            {
                lstValues = new List<UIDataUnLock>();
                lstValues.Add(lstData[i]);
                mDataDic.Add(lstData[i].dlgName, lstValues);
            }
        }
    }

    public List<UIDataUnLock> GetUnLockInfo( string dlgName )
    {
        List<UIDataUnLock> lstData = null;

        mDataDic.TryGetValue(dlgName, out lstData);

        return lstData;
    }

    public void CheckLock() 
    {
        // Reapplies the lock state to every panel that GetAllShownPanels returns, not just a newly
        // shown one.
        List<DlgPanel> lstData = UEGlobal.GetUIMan().GetAllShownPanels();

        for (int i = 0; i < lstData.Count; i++)
        {
            CheckLock(lstData[i]);
        }
    }

    public void CheckLock( DlgPanel dlgPanel )
    {
        if (dlgPanel == null)
        {
            return;
        }

        List<UIDataUnLock> lstData = GetUnlockData(dlgPanel);
        if (lstData != null)
        {
            UIDataUnLock data = null;

            for (int i = 0; i < lstData.Count; i++)
            {
                data = lstData[i];

                if( data == null)
                {
                    BelraVex.UELogMan.LogError("UnLock.xml Error, eachData == null", BelraVex.LoggerFile.LF_DEFAULT);
                    continue;
                }

                if(string.IsNullOrEmpty(data.btnPath))
                {
                    BelraVex.UELogMan.LogWarning("UnLock.xml Error, eachData.btnPath == null", BelraVex.LoggerFile.LF_DEFAULT);
                    continue;
                }

                Transform btnTr = dlgPanel.transform.Find(data.btnPath);
                if (btnTr == null)
                {
                    BelraVex.UELogMan.LogError("UnLock.xml Error, cannot find path : " + data.GetFullName(), BelraVex.LoggerFile.LF_DEFAULT);
                    continue;
                }

                DlgButton btn = btnTr.GetComponent<DlgButton>();
                if (btn == null)
                {
                    BelraVex.UELogMan.LogError("UnLock.xml Error,the object is not a button, path : " + data.GetFullName(), BelraVex.LoggerFile.LF_DEFAULT);
                    continue;
                }

                // Each record decides its lock state from its own limitId. If two records point at
                // the same button, the later one in the list sets its final state.
                bool isLock = UEGlobal.IsLimited(data.limitId);
                if ( isLock )
                {
                    btn.LockClick(true, (DlgButton.LockType)data.lockType);
                    // The record itself is passed as the callback data, and OnClickLockHandler
                    // casts it back to read errorTip.
                    btn.SetOnClickLockCallback(OnClickLockHandler, data);
                }
                else
                {
					btn.UnlockClick( false );
                }
            }
        }
    }

    private List<UIDataUnLock> GetUnlockData( DlgChild child )
    {
        if (mDataDic == null)
        {
            return null;
        }

        if ( child == null || child.ObjName == null)
        {
            return null;
        }

        List<UIDataUnLock> lstData;
        // Panels are matched by ObjName against the dlgName keys built in InitData. A panel with
        // no records yields null, and CheckLock skips it.
        mDataDic.TryGetValue(child.ObjName, out lstData);
        if (lstData == null)
        {
            return null; 
        }

        return lstData;
    }

    private static void OnClickLockHandler( object data )
    {
        UIDataUnLock uiData = data as UIDataUnLock;
        if( uiData != null )
        {
            UEGlobal.ShowNotify(uiData.errorTip, DlgTipMan.MessageType.ERROR, false);
        }
    }
}
