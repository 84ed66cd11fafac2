/*
 * Drives the updater screen from snapshots of update progress. The caller fills an InfoParam and
 * passes it to SetInfoParam. That call toggles the Connecting, Updating and InitTween containers
 * by session and updates progress and version labels. It also shows or hides the embedded message
 * box, reports each breakpoint key once to the SDK and sets a free text label. Two flags keep
 * one-shot actions from repeating across Login snapshots: the logo fade and UEMainFrame.StartInit
 * each happen once per OnCreate. Message and breakpoint fields are cleared on the InfoParam once
 * consumed, so reusing the same object does not repeat them.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

namespace Update
{
    public class DlgUpdate : DlgPanel
    {
        public DlgContainer Connecting;
        public UILabel LabelCenterNotice;
        public UILabel LabelBottomNotice;
        public UILabel LabelLocalVersion;
        public UILabel LabelServerVersion;
        public DlgContainer Updating;
        public UILabel LabelProgress;
        public UISlider SliderProgress;
        public TweenAlpha LogoAlpha;
        public DlgButton ButtonStart;
        public DlgContainer InitTween;
        public DlgUpdateMsgBox MessageBox;
        public UILabel ShowText;
        public UILabel ButtonNO;
        public UILabel ButtonYes;
        public UILabel ButtonOK;
        public UILabel ButtonCancel;
        public UILabel ButtonOKCenter;

        public float MinChangeTime = 3.0f;
        public float MinUpdateChangeTime = 5.0f;

        /// <summary>
        /// Binary unit sizes. The comparisons against them are strict, so exactly 1048576 bytes
        /// formats as "1024.0KB".
        /// </summary>
        public const float MEGABYTE = 1048576.0f;
        public const float KILOBYTE = 1024.0f;

        protected TweenAlpha mStartAlpha;

        private bool mBeginInit = false;
        private bool mBeginLogoAlpha = false;

        /// <summary>
        /// Breakpoint keys already reported, with their data; OnClose clears it, so a reopened
        /// panel reports keys again.
        /// </summary>
        private Dictionary<string, string> mSendDic = new Dictionary<string, string>();

        /// <summary>
        /// Mutable snapshot passed in by the update logic; SetMessageInfo and SetBreakDataInfo
        /// write back into it.
        /// </summary>
        public class InfoParam
        {
            public UpdateSession Session = UpdateSession.None;
            public string CenterNotice = string.Empty;
            public string BottomNotice = string.Empty;
            public int LocalVersion = 0;
            public int ServerVersion = 0;
            public int LocalSepVersion = 0;
            public int ServerSepVersion = 0;
            public int CurrentSize = 0;
            public int TotalSize = 0;
            public bool ShowMessage = false;
            public DlgUpdateMsgBox.MB_STYLE MStyle;
            public DlgUpdateMsgBox.DelegateMsgBox Delegate;
            public string MessageTitle = string.Empty;
            public string MessageTest = string.Empty;
            public object Info1;
            public int ExpressionType = 0;
            public UPDATE_MESSAGE_TYPE MessageType = UPDATE_MESSAGE_TYPE.UPDATE_NONE;
            public string BreakPointKey = string.Empty;
            public string BreakPointData = string.Empty;
            public string ShowText = string.Empty;
            public string ButtonNO;
            public string ButtonYes;
            public string ButtonOK;
            public string ButtonCancel;
            public string ButtonOKCenter;
        }

        public DlgUpdate()
        {
        }

        public override void OnCreate()
        {
            // Resetting both flags lets the logo fade and StartInit fire again after the panel is
            // recreated.
            mBeginInit = false;
            mBeginLogoAlpha = false;
            if (null != SliderProgress)
            {
                SliderProgress.value = 0f;
            }
            if (Updating != null)
            {
                // Looked up by the child name "IcoLogo" under Updating, replacing any value
                // assigned in the inspector whenever Updating is set.
                LogoAlpha = UEMonoTools.GetComponentInChildrenByName<TweenAlpha>(Updating.gameObject, "IcoLogo", false, false);
            }
        }

        /// <summary>
        /// Examples: 1536 bytes is over 1024, so 1536/1024 gives "1.5KB"; 500 bytes gives "500B";
        /// 2097152 bytes gives "2.0MB".
        /// </summary>
        public static string GetSizeString(int numbytes)
        {
            float fbytes = numbytes;
            if (fbytes > MEGABYTE)
            {
                fbytes /= MEGABYTE;
                return fbytes.ToString("f1") + "MB";
            }
            else if (fbytes > KILOBYTE)
            {
                fbytes /= KILOBYTE;
                return fbytes.ToString("f1") + "KB";
            }
            else
            {
                return fbytes.ToString() + "B";
            }
        }


        private string GetSpeedString(int numbytes)
        {
            float fbytes = numbytes;
            if (fbytes > MEGABYTE)
            {
                fbytes /= MEGABYTE;
                return fbytes.ToString("f2") + "MB/s";
            }
            else if (fbytes > KILOBYTE)
            {
                fbytes /= KILOBYTE;
                return fbytes.ToString() + "KB/s";
            }
            else
            {
                return fbytes.ToString() + "B/s";
            }
        }

        public override void OnClose()
        {
            base.OnClose();

            //清空数据
            mSendDic.Clear();
        }

        /// <summary>
        /// Applies the session layout first, then the message box, the breakpoint and the free
        /// text; a null info is ignored.
        /// </summary>
        public void SetInfoParam(InfoParam info)
        {
            if (info == null)
            {
                return;
            }
            SetSessionInfo(info);
            SetMessageInfo(info);
            SetBreakDataInfo(info);
            SetShowText(info);
        }

        private  void SetSessionInfo(InfoParam info)
        {
            // None is the connecting phase: version labels are hidden and the center notice is
            // shown.
            if(info.Session == UpdateSession.None)
            {
                Connecting.Show();
                Updating.Hide();
                InitTween.Hide();
                //显示数据
                if (null != LabelLocalVersion)
                {
                    LabelLocalVersion.gameObject.SetActive(false);
                }
                if (null != LabelServerVersion)
                {
                    LabelServerVersion.gameObject.SetActive(false);
                }
                SetCenterNotice(true, info);
            }
            else if (info.Session == UpdateSession.Updating)
            {
                Connecting.Hide();
                Updating.Show();
                InitTween.Hide();
                //显示数据
                if (null != LabelLocalVersion)
                {
                    LabelLocalVersion.gameObject.SetActive(true);
                }
                if (null != LabelServerVersion)
                {
                    LabelServerVersion.gameObject.SetActive(true);
                }
                SetCenterNotice(false, info);
                SetUpdatingInfo(info);
            }
            else if (info.Session == UpdateSession.Login)
            {
                // The logo fade is enabled only on the first Login snapshot; later Login snapshots
                // do not touch it.
                if (!mBeginLogoAlpha)
                {
                    mBeginLogoAlpha = true;
                    if (LogoAlpha != null)
                    {
                        LogoAlpha.enabled = true;
                    }
                }

                Connecting.Hide();
                Updating.Show();
                InitTween.Show();
                //显示数据
                if (null != LabelLocalVersion)
                {
                    LabelLocalVersion.gameObject.SetActive(false);
                }
                if (null != LabelServerVersion)
                {
                    LabelServerVersion.gameObject.SetActive(false);
                }
                // SetUpdatingInfo turns the version labels back on when the versions are positive,
                // overriding the hide just above.
                SetUpdatingInfo(info);
                SetCenterNotice(true, info);

                // Guarded so StartInit runs once per panel lifetime however many Login snapshots
                // arrive; OnStartButtonClick calls it without this guard.
                if(!mBeginInit)
                {
                    mBeginInit = true;
                    UEMainFrame.Get().StartInit();
                }
            }
            else
            {
                // Any other session shows Updating without refreshing progress and hides the
                // center notice, keeping its text.
                Connecting.Hide();
                Updating.Show();
                InitTween.Hide();
                SetCenterNotice(false, null);
            }
        }

        private void SetConnectingInfo(InfoParam info)
        {
            if (null != LabelCenterNotice)
            {
                LabelCenterNotice.text = info.CenterNotice;
            }
        }

        private void SetUpdatingInfo(InfoParam info)
        {
            // A zero total leaves the text empty and fills the slider. For example, 512000 of
            // 2097152 bytes gives "500.0KB / 2.0MB" and a slider value of about 0.244.
            if (null != LabelProgress)
            {
                LabelProgress.text = info.TotalSize == 0 ? string.Empty : (GetSizeString(info.CurrentSize) + " / " + GetSizeString(info.TotalSize));
            }
            if (null != SliderProgress)
            {
                SliderProgress.value = info.TotalSize == 0 ? 1f : (float)info.CurrentSize / info.TotalSize;
            }
            if (null != LabelBottomNotice)
            {
                LabelBottomNotice.text = info.BottomNotice;
            }
            if (null != LabelLocalVersion)
            {
                LabelLocalVersion.gameObject.SetActive(info.LocalVersion > 0);
                // Version text is "sep.version"; for example, LocalSepVersion 1 and LocalVersion
                // 23 give "1.23", inserted into the LOCAL_VERSION format.
                LabelLocalVersion.text = string.Format(UEUpdate.Get().GetText("LOCAL_VERSION"), info.LocalSepVersion + "." + info.LocalVersion);
            }
            if (null != LabelServerVersion)
            {
                LabelServerVersion.gameObject.SetActive(info.ServerVersion > 0);
                LabelServerVersion.text = string.Format(UEUpdate.Get().GetText("SERVER_VERSION"), info.ServerSepVersion + "." + info.ServerVersion);
            }
        }

        private void SetCenterNotice(bool show, InfoParam info)
        {
            if (null != LabelCenterNotice)
            {
                // A null info keeps the previous text and changes only the visibility.
                if (info != null)
                {
                    LabelCenterNotice.text = info.CenterNotice;
                }            
                LabelCenterNotice.gameObject.SetActive(show);
            }
        }

        private void SetContainerVisible(DlgContainer con, bool bshow)
        {
            if (null == con)
            {
                return;
            }
            if (bshow)
            {
                con.Show();
            }
            else
            {
                con.Hide();
            }
        }

        private void SetMessageInfo(InfoParam info)
        {
            if (null == MessageBox)
            {
                return;
            }
            // UPDATE_NONE means there is no pending message change, so the box keeps its current
            // state.
            if(info.MessageType == UPDATE_MESSAGE_TYPE.UPDATE_NONE)
            {
                return;
            }

            if (info.ShowMessage)
            {
                ShowMessageBox(info);
            }
            else
            {
                MessageBox.Hide();
            }
            // Marks the message consumed, so a later call with the same InfoParam does not show or
            // hide the box again.
            info.MessageType = UPDATE_MESSAGE_TYPE.UPDATE_NONE;
        }

        private void ShowMessageBox(InfoParam info)
        {
            // Captions are written to the labels before Init; Init itself only chooses which
            // buttons are visible.
            if (null != ButtonNO)
            {
                ButtonNO.text = info.ButtonNO;
            }
            if (null != ButtonYes)
            {
                ButtonYes.text = info.ButtonYes;
            }
            if (null != ButtonOK)
            {
                ButtonOK.text = info.ButtonOK;
            }
            if (null != ButtonCancel)
            {
                ButtonCancel.text = info.ButtonCancel;
            }
            if (null != ButtonOKCenter)
            {
                ButtonOKCenter.text = info.ButtonOKCenter;
            }
            // btnPosChange is passed as false, so this panel never swaps button positions. Info1
            // arrives as the box's info1, which it also reads as an emotion sprite list.
            MessageBox.Init(info.MessageTitle, info.MessageTest, info.MStyle, false, info.Delegate, info.Info1);
            MessageBox.Show();
        }

        private void SetBreakDataInfo(InfoParam info)
        {
            if(string.IsNullOrEmpty(info.BreakPointKey))
            {
                return;
            }

            //判断是否已经发送过
            if(mSendDic.ContainsKey(info.BreakPointKey))
            {
                return;
            }

            mSendDic.Add(info.BreakPointKey, info.BreakPointData);
            SDKMan.GetInstance().DataBreakPoint(info.BreakPointKey, info.BreakPointData);
            info.BreakPointKey = string.Empty;
            info.BreakPointData = string.Empty;       
        }

        private void SetShowText(InfoParam info)
        {
            if(null == ShowText)
            {
                return;
            }

            // Assigned unconditionally, so an empty ShowText in the snapshot clears the label.
            ShowText.text = info.ShowText;
        }

        public void OnStartButtonClick()
    	{
            UEMainFrame.Get().StartInit();
    	}

        private bool IsWIFI()
        {
            if (Application.internetReachability == NetworkReachability.ReachableViaLocalAreaNetwork)// 是wifi
            {
                return true;
            }
            return false;
        }
    }
}
