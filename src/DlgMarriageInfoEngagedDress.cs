/*
 * Dress step of the engagement flow: at init it loads the configured wedding dress into the skin
 * preview dialogs and sets the preview gender to the host's. RefreshSync reloads the fashion
 * dialog with the same dress. The next button moves to the invitation tab only when the couple has
 * a non-negative wedding index and the dress skin is unlocked; the previous button returns to the
 * wedding type tab. Both steps go through DlgMarriageInfoEngagedMain.TabSelect, which closes the
 * other stored tab panels.
 */
using System.Text;
using UnityEngine;

public class DlgMarriageInfoEngagedDress : DlgPanel
{
    #region Ui
    public DlgButton NextBtn;       // 下一步
    public DlgButton PreBtn;        // 上一步

    #endregion

    public override void OnInit()
    {
        base.OnInit ();
        if (NextBtn != null)
        {
            NextBtn.SetOnClickCallback(OnNextClick);
        }

        if (PreBtn != null)
        {
            PreBtn.SetOnClickCallback(OnPreClick);
        }

        UEHostPlayer host = UEGlobal.GetHostPlayer();

        MARRIED_CONFIG marryConfig = UEDataUtil.GetMarryConfig();

        if (marryConfig != null)
        {
            // Each preview is only set up when GetDialog returns it; either can be missing
            // independently.
            DlgSkinDemoPlayer playerSkin = UEGlobal.GetUIMan().GetDialog<DlgSkinDemoPlayer>();
            if (playerSkin != null)
            {
                playerSkin.Init((uint)(marryConfig.marry_dressId));
                playerSkin.ChangeGender(host.Gender);
            }

            DlgSkinFashion fashionSkin = UEGlobal.GetUIMan().GetDialog<DlgSkinFashion>();
            if (fashionSkin != null)
            {
                fashionSkin.Init((uint)(marryConfig.marry_dressId));
            }
        }
    }

    /// <summary>
    /// 刷新同步数据
    /// </summary>
    public void RefreshSync()
    {
        DlgSkinFashion fashionSkin = UEGlobal.GetUIMan().GetDialog<DlgSkinFashion>();
        if (fashionSkin != null)
        {
            MARRIED_CONFIG marryConfig = UEDataUtil.GetMarryConfig();

            if (marryConfig != null)
            {
                fashionSkin.Init((uint)(marryConfig.marry_dressId));
            }
        }
    }

    //　下一步
    private void OnNextClick()
    {
        MARRIED_CONFIG marryConfig = UEDataUtil.GetMarryConfig();
        UEHostUserSkin userSkin = UEGlobal.GetUserSkin();

        if (marryConfig == null || userSkin == null)
        {
            return;
        }

        UEHostMarry hostMarry = UEGlobal.GetHostMerry();

        // No couple info or a negative wedding index blocks the step with the same notice as a
        // locked dress.
        if (hostMarry == null || hostMarry.CoupleInfo == null || hostMarry.CoupleInfo.wedding_index < 0)
        {
            // 确认是否解锁
            UEGlobal.ShowNotify(UEGlobal.GetString("MARRY_UNLOCK_DRESS"),  DlgTipMan.MessageType.ERROR);
            return;
        }

        // The dress must be unlocked in the user's skins before the flow can continue.
        if (!userSkin.IsSkinUnlock((uint)(marryConfig.marry_dressId)))
        {
            UEGlobal.ShowNotify(UEGlobal.GetString("MARRY_UNLOCK_DRESS"),  DlgTipMan.MessageType.ERROR);
            return;
        }

        DlgMarriageInfoEngagedMain mianNew = UEGlobal.GetUIMan().GetDialog<DlgMarriageInfoEngagedMain>();
        if (mianNew != null)
        {
            // Switching tabs through the main dialog closes this panel if the main dialog holds it
            // as a child.
            mianNew.TabSelect(DlgMarriageInfoEngagedMain.ENGAGED_MAIN_CHILD.EngagedSendInvite);
        }
        
    }

    // 上一步
    private void OnPreClick()
    {
        DlgMarriageInfoEngagedMain mianNew = UEGlobal.GetUIMan().GetDialog<DlgMarriageInfoEngagedMain>();
        if (mianNew != null)
        {
            mianNew.TabSelect(DlgMarriageInfoEngagedMain.ENGAGED_MAIN_CHILD.EngagedWeddingType);
        }
    }
}
