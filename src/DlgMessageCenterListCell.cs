/*
 * Displays a single invite row and forwards the player's answer to it. InitInfo stores the
 * property, fills the profession icon, name, level and description from the InviteInfo payload,
 * and wires both buttons. Confirm and cancel both pass the stored property to ClickProperty, with
 * true or false respectively, and then refreshUI decides whether to rebuild the list dialog or
 * close it.
 */
using of = UnityEngine;
using System.Net.NetworkInformation;

public class DlgMessageCenterListCell : DlgChild 
{
    public UISprite ProfessionSp;
    public UILabel NameLabel;
    public UILabel LevelLabel;
    public UILabel DescLabel;
    public DlgButton ConfirmBtn;
    public DlgButton CancelBtn;

    /// <summary>
    /// Kept so the button handlers, which take no arguments, can report which invite was answered.
    /// </summary>
    private UEMessageCenterMan.UEMessageProperty mProperty;

    public void InitInfo(UEMessageCenterMan.UEMessageProperty property)
    {
        mProperty = property;
 
        // If obj is not an InviteInfo, the labels keep their previous text, but the buttons are
        // still wired.
        UEMessageCenterMan.InviteInfo info = property.obj as UEMessageCenterMan.InviteInfo;
        if (info != null)
        {
            if (ProfessionSp != null)
            {
                ProfessionSp.spriteName = UEPlayerUtil.GetProfIcon(info.Profession);
            }

            if (NameLabel != null)
            {
                NameLabel.text = info.Name;
            }

            if (LevelLabel != null)
            {
                // A level of 12 shows as "LV.12".
                LevelLabel.text = "LV." + info.Level.ToString();
            }

            if (DescLabel != null)
            {
                DescLabel.text = info.Desc;
            }
        }

        if (ConfirmBtn != null)
        {
            ConfirmBtn.SetOnClickCallback(ConfirmHandler);
        }

        if (CancelBtn != null)
        {
            CancelBtn.SetOnClickCallback(CancelHandler);
        }
    }

    private void ConfirmHandler()
    {
        UEMessageCenterMan messageCenter = UEGlobal.GetMessageCenter();
        if (messageCenter != null)
        {
            messageCenter.ClickProperty(mProperty, true);
        }
        refreshUI();
    }

    private void CancelHandler()
    {
        UEMessageCenterMan messageCenter = UEGlobal.GetMessageCenter();
        if (messageCenter != null)
        {
            messageCenter.ClickProperty(mProperty, false);
        }
        refreshUI();
    }

    private void refreshUI()
    {

        UEMessageCenterMan messageCenter = UEGlobal.GetMessageCenter();
        if (messageCenter == null)
        {
            return;
        }

        // With no invites left, a visible DlgMessageCenter is rebuilt, and it may close itself if
        // every entry is now null. This dialog then closes. Otherwise only the invite rows are
        // rebuilt.
        if (messageCenter.InvitePropertyList.Count == 0)
        {
            DlgMessageCenter messageDlg = UEGlobal.GetUIMan().GetDialog<DlgMessageCenter>();
            if (messageDlg != null && messageDlg.IsShow())
            {
                messageDlg.UpdataMessage();
            }
            UEGlobal.GetUIMan().CloseDialog<DlgMessageCenterList>();
        }
        else
        {
            DlgMessageCenterList dlg = UEGlobal.GetUIMan().GetDialog<DlgMessageCenterList>();
            if (dlg != null && dlg.IsShow())
            {
                dlg.UpdataInfo();
            }
        }
        
    }
}
