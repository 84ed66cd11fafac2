/*
 * One profession entry in the role-creation grid. SetProf stores the profession and gender, then
 * refreshes the name sprites, the profession name and the head icon.
 */
using UnityEngine;

public class DlgCreateRoleCell : DlgGridCell
{
    public UILabel _roleName;
    public UISprite _icon;
    public UISprite _nameUp;
    public UISprite _nameDown;
    public UILabel _profName;

    public int Prof
    {
        get;
        private set;
    }

    public int Gender
    {
        get;
        private set;
    }

    public void SetProf(int prof, int gender)
    {
        Prof = prof;
        Gender = gender;
        // A negative gender means no gender is open; profession 4 then defaults to 1 and every
        // other profession to 0, so an icon can still be looked up.
        if (gender < 0) {
            Gender = prof == 4 ? 1 : 0;
        }
        if (_nameUp != null)
        {
            _nameUp.spriteName = GetProfNameSprite();

        }
        if (_nameDown != null)
        {
            _nameDown.spriteName = GetProfNameSprite(false);
        }

        if (_profName != null)
        {
            _profName.text = UEPlayerUtil.GetProfessionName(Prof);
        }

        _icon.spriteName = UEPlayerUtil.GetHeadIcon(Prof, Gender);
    }

    /// <summary>
    /// Professions 1 to 5 each map to an up and down sprite pair; any other value returns an empty
    /// name.
    /// </summary>
    public string GetProfNameSprite(bool isUp = true)
    {
        switch (Prof)
        {
            case 1:
                return isUp ? "create_ZS_btn_up" : "create_ZS_btn_down";
            case 2:
                return isUp ? "create_SM_btn_up" : "create_SM_btn_down";
            case 3:
                return isUp ? "create_FS_btn_up" : "create_FS_btn_down";
            case 4:
                return isUp ? "create_WN_btn_up" : "create_WN_btn_down";
            case 5:
                return isUp ? "create_YX_btn_up" : "create_YX_btn_down";
            default:
                return string.Empty;
        }
    }

    /// <summary>
    /// Looks the icon up in the login role config and returns empty if the config, or the entry for
    /// this profession and gender, is missing. SetProf uses UEPlayerUtil.GetHeadIcon instead of
    /// this method.
    /// </summary>
    public string GetHeadIcon()
    {
        UELoginRoleConf roleConf = UEXmlConfigMan.GetInstance().GetConfig<UELoginRoleConf>(UEXmlConfigMan.ConfigType.LoginRole);
        if (roleConf != null)
        {
            UELoginRoleConf.CreateRoleInfo info = roleConf.GetCreateRoleInfo(Prof, Gender);
            if (info != null)
            {
                return info.icon;
            }
        }
        return string.Empty;
    }
}
