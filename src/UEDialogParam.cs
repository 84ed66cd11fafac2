/*
 * Holds one dialog step's state: table id, talk template, camera animation, show state and
 * counter, and GetMsg picks the text it shows.
 */
using UnityEngine;

public class UEDialogParam
{
    public enum DialogShowState
    {
        NOT_SHOW,
        SHOW,
        FINISHED
    };

    public uint             dialogTID;
    public TALK_PROC        dialogTem;

    public uint             cameraAni;

    public DialogShowState  dialogState;

    public UECounter        cnt = new UECounter();
    
    // 填充式（非直接取表中的文字信息）
    public string           dialogMsg;

    /// <summary>
    /// A filled-in dialogMsg wins; only when it is null or empty is the text looked up by the
    /// template's text id.
    /// </summary>
    public string GetMsg ()
    {
        if (string.IsNullOrEmpty(dialogMsg))
        {
            return UEGlobal.GetDataMan().GetTalkTextByID(dialogTem.text);
        }
        else
        {
            return dialogMsg;
        }
    }
};
