/*
 * Shows a grid of emotion sprites named in emotionNames and adds the chosen one to the chat input
 * through the chat manager. Selecting closes the panel when CloseOnSelect is set. Otherwise it
 * closes only when the add fails or the message length reaches MAX_MSG_LEN.
 */
using UnityEngine;

public class DlgChatEmotion : DlgPanel
{
    /// <summary>
    /// Frame interval passed to each cell's animated sprite.
    /// </summary>
    public const float SPRITE_ANIM_DELTA_TIME = 0.2f;

    public bool CloseOnSelect;
    public string[] emotionNames;

    public DlgGridView EmotionView;

    public override void OnInit()
    {
        base.OnInit();
        // With no names configured, the grid is left uninitialised.
        if (emotionNames != null)
        {
            EmotionView.Init(emotionNames.Length,
                                    new DlgGridViewBase.DelegateCellEvent(OnCreateCell),
                                     new DlgGridViewBase.DelegateCellEvent(OnSelectCell));
            EmotionView.UpdateView();
        }
    }

    void OnCreateCell(DlgGridCell cell, int index)
    {
        var chatCell = cell as DlgChatEmotionCell;
        if (chatCell != null)
        {
            chatCell.Init(emotionNames[index]);
        }
    }

    void OnSelectCell(DlgGridCell cell, int index)
    {
        var chatCell = cell as DlgChatEmotionCell;
        if (chatCell != null && UEGlobal.GetChatMan() != null)
        {
            int length = 0;
            bool success = UEGlobal.GetChatMan().AddEmotionInfo(chatCell.EmotionName, out length);

            if (CloseOnSelect)
                Close();
            else
            {
                //超过最大长度
                if (length == (int)ChatMan.CHAT_LEN_INFO.MAX_MSG_LEN || !success)
                    Close();
            }
        }
    }

}
