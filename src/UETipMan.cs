/*
 * Singleton that shows short notifications, either at once (the default) or through a queue
 * drained one per Tick call. SPECIAL messages go to DlgCommonSuccess, and ERROR or SUCCES messages
 * go to DlgTipMan.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class UETipMan
{
    #region Static
    /// <summary>
    /// Created on first access to Instance; the private constructor prevents other instances.
    /// </summary>
    static UETipMan msInstance;
    public static UETipMan Instance
    {
        get
        {
            if (msInstance == null)
            {
                msInstance = new UETipMan();
            }
            return msInstance;
        }
    }
    #endregion

    Queue<UETipParam> mParams;

    public class UETipParam
    {
        public DlgTipMan.MessageType type;
        public string msg;
    }

    private UETipMan()
    {
        mParams = new Queue<UETipParam>();
    }

    /// <summary>
    /// Unlike the message-box manager, requests are shown immediately unless showImmediately is
    /// false, which queues them for Tick. The type defaults to ERROR.
    /// </summary>
    public void ShowNotify(string msg, DlgTipMan.MessageType type = DlgTipMan.MessageType.ERROR, bool showImmediately = true)
    {
        UETipParam temParam = new UETipParam();
        temParam.type = type;
        temParam.msg = msg;
        if (showImmediately)
        {
            ShowDlgTip(temParam);
            return;
        }

        if (mParams != null)
        {
            mParams.Enqueue(temParam);
        }
    }

    public void Tick(float deltime)
    {
        // At most one queued tip is shown per call, whatever the elapsed time.
        if (mParams != null && mParams.Count > 0)
        {
            ShowDlgTip(mParams.Dequeue());
        }
    }

    private void ShowDlgTip(UETipParam param)
    {
        if (param != null)
        {
            if (param.type == DlgTipMan.MessageType.SPECIAL)
            {
                DlgCommonSuccess successTip = UEGlobal.GetUIMan().OpenDialog<DlgCommonSuccess>(false);
                if (successTip != null)
                {
                    successTip.ShowMessage(param.msg);
                }
            }
            else
            {
                DlgTipMan dlg = UEGlobal.GetUIMan().OpenDialog<DlgTipMan>(false);
                if (dlg != null)
                {
                    // Types other than ERROR and SUCCES still open DlgTipMan but show no message.
                    switch (param.type)
                    {
                        case DlgTipMan.MessageType.ERROR:
                            dlg.ShowErrorTip(param.msg);
                            break;
                        case DlgTipMan.MessageType.SUCCES:
                            dlg.ShowSuccessTip(param.msg);
                            break;
                        default:
                            break;
                    }
                }
            }
        }
    }
}
