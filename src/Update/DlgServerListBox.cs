/*
 * Panel that relays an update-flow message: a hint is answered at once with OK, while other types
 * fill and show the message box. Each message is consumed so later calls do not repeat it.
 */
using UnityEngine;

namespace Update
{
    public class DlgServerListBox : DlgPanel
    {
        /// <summary>
        /// 1024 * 1024, paired with KILOBYTE for size conversions.
        /// </summary>
        public const float MEGABYTE = 1048576.0f;                                       //兆字节
        public const float KILOBYTE = 1024.0f;                                          //千字节

        public DlgUpdateMsgBox MessageBox;
        public DlgServerListBox() { }
        public void SetInfoParam(DlgUpdate.InfoParam info)
        {
            if (info == null)
                return;

            SetMessageInfo(info);
        }

        void SetContainerVisible(DlgContainer con, bool bshow)
        {
            if (null == con)
                return;

            if (bshow)
                con.Show();
            else
                con.Hide();
        }

        void SetMessageInfo(DlgUpdate.InfoParam info)
        {
            // A message type of UPDATE_NONE means nothing is pending.
            if (null == MessageBox || info.MessageType == UPDATE_MESSAGE_TYPE.UPDATE_NONE)
                return;

            if (info.ShowMessage)
            {
                ShowMessageBox(info);
            }
            else
            {
                MessageBox.Hide();
            }


            // Resetting the type marks the message handled, so passing the same info again shows
            // nothing.
            info.MessageType = UPDATE_MESSAGE_TYPE.UPDATE_NONE;
        }

        void ShowMessageBox(DlgUpdate.InfoParam info)
        {
            // Hints never open the box; the callback is invoked immediately as if OK were pressed.
            if (info.MessageType == UPDATE_MESSAGE_TYPE.UPDATE_HINT)
            {
                if (info.Delegate != null)
                    info.Delegate(DlgUpdateMsgBox.MB_BUTTON.OK);
            }
            else
            {
                MessageBox.Init(info.MessageTitle, info.MessageTest, info.MStyle, false, info.Delegate, info.Info1);
                MessageBox.Show();
            }
        }

        public void OnStartButtonClick()
        {

        }
    }
}
