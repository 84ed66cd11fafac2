/*
 * Shows incoming chat messages one at a time in a single label, like a ticker. ShowMsg is the
 * static entry point: it opens the panel and queues the message only when CanShowChatTip allows,
 * and otherwise hides the panel. Tick drains the queue, formats each message with its channel
 * colour and sender, and uses one millisecond counter both to hold each message for a minimum time
 * and to hide the panel after a maximum time with nothing new. OnHide empties the queue and the
 * label.
 */
using UnityEngine;
using System.Collections.Generic;
using BelraVex;

/// <summary>
/// 聊天跑马氮的
/// </summary>
public class DlgChatTip : DlgPanel
{
    public UILabel MsgLabel;
    /// <summary>
    /// 正在显示的消息
    /// </summary>
    private ChatMsg mCurMsg;
    /// <summary>
    /// Counts milliseconds since the last message was shown; its period is set from ShowTimeMax in
    /// OnInit.
    /// </summary>
    private UECounter mCounter;
    /// <summary>
    /// 每条最少显示时间，单位：秒
    /// </summary>
    public int ShowTimeMin = 2;
    /// <summary>
    /// 每条最长显示时间，单位：秒
    /// </summary>
    public int ShowTimeMax = 10;
    /// <summary>
    /// 共有的显示内容
    /// </summary>
    private Queue<ChatMsg> mMsg = new Queue<ChatMsg>();

    /// <summary>
    /// 显示聊天消息
    /// </summary>
    public static void ShowMsg(ChatMsg msg)
    {
        if (CanShowChatTip())
        {
            DlgChatTip chatTip = UEGlobal.GetUIMan().OpenDialog<DlgChatTip>();
            if (chatTip != null)
            {
                chatTip.AddMsg(msg);
            }
        }
        else
        {
            // When the tip may not show, the incoming message is dropped and any visible tip is
            // hidden.
            UEGlobal.GetUIMan().HideDialog<DlgChatTip>();
        }
    }

    /// <summary>
    /// 显示聊天跑马氮的要满足一下条件：
    /// 1. 主界面没有显示
    /// 2. 聊天主界面没有显示
    /// 3. 非新手阶段
    /// </summary>
    private static bool CanShowChatTip()
    {
        DlgMain main = UEGlobal.GetUIMan().GetDialog<DlgMain>();
        if (main != null && main.IsShow())
        {
            return false;
        }
        DlgChatMain chat = UEGlobal.GetUIMan().GetDialog<DlgChatMain>();
        if (chat != null && chat.IsShow())
        {
            return false;
        }
        if (UEPlayerUtil.IsHostInNewbieInstance())
        {
            return false;
        }
        return true;
    }

    /// <summary>
    /// 隐藏聊天tip
    /// </summary>
    public static void HideTip()
    {
        UEGlobal.GetUIMan().HideDialog<DlgChatTip>();
    }

    public override void OnInit()
    {
        base.OnInit();
        mCounter = new UECounter();
        // Converts seconds to milliseconds, so the default 10 gives a period of 10000; the period
        // is fixed here, so changing ShowTimeMax later has no effect on it.
        mCounter.period = (uint)ShowTimeMax*1000;
    }

    private void AddMsg(ChatMsg msg)
    {
        // mMsg becomes null only in OnDestroy, which is why every use of it checks for null.
        if (mMsg != null)
        {
            mMsg.Enqueue(msg);
        }
    }

    private void SetChatMsg(string msg)
    {
        if (MsgLabel != null)
        {
            MsgLabel.text = msg;
        }
    }

    protected override void Tick()
    {
        base.Tick();
        if (mCounter != null)
        {
            // Frame time is added in whole milliseconds with the fraction cut off; a 16.7 ms frame
            // adds 16.
            mCounter.IncCounter((uint)(Time.deltaTime * 1000f));
            // With no new message resetting the counter, reaching the period (10 s after the last
            // message by default) hides the panel.
            if (mCounter.IsFull())
            {
                mCounter.Reset();
                Hide();
            }
            else
            {
                if (mMsg != null && mMsg.Count > 0)
                {
                    // A queued message replaces the current one only after the current one has
                    // been shown more than ShowTimeMin seconds; with the default 2, a message
                    // waiting behind another is taken once the counter passes 2000.
                    if (mCurMsg == null || mCounter.counter > ShowTimeMin * 1000)
                    {
                        mCurMsg = mMsg.Dequeue();
                        if (mCurMsg != null)
                        {
                            // Joins the channel name, an optional "sender:" part and the converted
                            // message text, with the name and text coloured by channel; an empty
                            // player name drops the sender part.
                            string newSendMsg = UEChatMan.GetChannelMsgWithColor(mCurMsg.channel,
                                UEChatMan.GetChannelName(mCurMsg.channel)) +
                                (string.IsNullOrEmpty(mCurMsg.playerName) ? string.Empty : mCurMsg.playerName + ":") +
                                UEChatMan.GetChannelMsgWithColor(mCurMsg.channel, UEChatMan.ChangeMsgToText(mCurMsg.msg));
                            SetChatMsg(newSendMsg);
                            // Restarting the counter gives the new message its own minimum and
                            // maximum time.
                            mCounter.Reset();
                        }
                    }
                }
            }
        }
    }

    public override void OnHide()
    {
        base.OnHide();
        // Queued messages are discarded on hide and are not carried over to the next show.
        Clear();
    }

    private void Clear()
    {
        if (mMsg != null)
        {
            mMsg.Clear();
        }
        mCurMsg = null;
        SetChatMsg(string.Empty);
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();
        mMsg = null;
    }
}
