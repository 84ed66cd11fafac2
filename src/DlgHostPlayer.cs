/*
 * Drives the host player's portrait on the HUD. Tick polls the global host player every frame for
 * level, HP, PVP mode, profession icon, low-HP warning, fatigue level and VIP sprite visibility.
 * Level, HP and mode text are written only when their values change. Tapping the portrait opens
 * DlgHostMain, and the VIP button opens the charge dialog on its VIP tab unless IsServerCentral
 * blocks it.
 */
using System;
using UnityEngine;

public class DlgHostPlayer : DlgChild  
{
    public UILabel _lv;
    public UILabel _hp;
    public UILabel _pvpModel;
    public DlgHPProgress _hpBar;
    public GameObject _warning;
    /// <summary>
    /// The low-HP warning shows while _hpBar.GetValue() is below this threshold, 0.2 by default.
    /// </summary>
    public float _warningHp = 0.2f;

    public DlgButton _prof;
    public UISprite _profSp;
   
    /// <summary>
    /// Both caches start at -1, so the first Tick always writes the level and HP labels.
    /// </summary>
    private int mLevel = -1;
    private int mHp = -1;

    private System.Text.StringBuilder builder = new System.Text.StringBuilder();
    public GameObject[] FatigueLevel = null;
    public UISprite VipSprite;
    public GameObject ElementPowerObj;
    public DlgButton VipBtn;

    /// <summary>
    /// _prof is used without a null check, so it must be assigned; UpdateVip runs only here, not on
    /// every tick.
    /// </summary>
    public override void OnInit()
    {
        base.OnInit();

        _prof.SetOnClickCallback(OnClickHandler);
        UpdateVip();

        if(VipBtn != null)
        {
            VipBtn.SetOnClickCallback(OnVipBtnClick);
        }
    }  
    
    /// <summary>
    /// Hides the sprite first and returns if the VIP config or host VIP info is missing. Otherwise
    /// VipLevel is used directly as the index into level_conf. Whether the sprite ends up visible
    /// is decided later by Tick.
    /// </summary>
    public void UpdateVip()
    {
        if (VipSprite != null)
        {

            VipSprite.gameObject.SetActive(false);
            VIP_CONFIG vipConfig = UEDataUtil.GetVipConfig();
            if (vipConfig == null)
            {
                return;
            }

            UEHostVip hostVip = UEGlobal.GetVipInfo();
            if (hostVip == null)
            {
                return;
            }

            VipSprite.spriteName = UIUtility.GetIconName((uint)vipConfig.level_conf[hostVip.VipLevel].portrait_path);
        }
    }

    private void OnClickHandler()
    {
        UEGlobal.GetUIMan().OpenDialog<DlgHostMain>(false);
    }

    /// <summary>
    /// Follows the same rule as DlgHostInfo.ShowFatigueInfo: only indicator 0, 1 or 2 matching the
    /// level is active, and any other level hides all three.
    /// </summary>
    public void UpdateFatigueLevel(int level)
    {
        if (FatigueLevel == null)
        {
            return;
        }
        for (int i = 0; i <= 2; i++)
        {
            GameObject levelObj = i < FatigueLevel.Length ? FatigueLevel[i] : null;
            if (levelObj != null)
            {
                levelObj.SetActive(i == level);
            }
        }
    }
    protected override void Tick()
    {
        base.Tick();
        UEHostPlayer host = UEGlobal.GetHostPlayer();
        if (host == null)
            return;

        string tmp = string.Empty;
        if (mLevel == -1 || mLevel != host.Level)
        {
            mLevel = host.Level;
            _lv.text = mLevel.ToString();
        }
        if (mHp == -1 || mHp != host.CurHP)
        {
            mHp = host.CurHP;
            _hp.text = mHp.ToString();
        }

        // League-war text takes precedence over the PK mask; a mask other than JUSTICE or
        // CONSORTIA leaves the previous text in place.
        if (host.IsInLeagueWarState())
        {
            tmp = UEGlobal.GetString("PVPMODEL_LEAGUE_WAR");
            if (!_pvpModel.text.Equals(tmp))
                _pvpModel.text = tmp;
        }
        else
        {
            sbyte pkMask = host.GetCurPKMask();
            if (pkMask == UENetDef.PVP_ATTACK_MODEL.PVPMODEL_JUSTICE)
            {
                tmp = UEGlobal.GetString("PVPMODEL_PEACE");
                if (!_pvpModel.text.Equals(tmp))
                    _pvpModel.text = tmp;
            }
            else if (pkMask == UENetDef.PVP_ATTACK_MODEL.PVPMODEL_CONSORTIA)
            {
                tmp = UEGlobal.GetString("PVPMODEL_KILL");
                if (!_pvpModel.text.Equals(tmp))
                    _pvpModel.text = tmp;
            }
        }

        // SetValue is skipped when MaxHP is 0, so the bar keeps its last value.
        if (host.MaxHP != 0)
        {
            _hpBar.SetValue(host.CurHP, host.MaxHP, 1);
        }        

        _profSp.spriteName = UEPlayerUtil.GetProfIcon(host.Profession);

        if (_hpBar.GetValue() < _warningHp)
        {
            _warning.SetActive(true);
        }
        else
        {
            _warning.SetActive(false);
        }

        UpdateFatigueLevel(UEPlayerUtil.GetFatigueLevel(host.Fatigue));
        // Every frame the VIP sprite is shown exactly when ElementPowerObj is inactive, which
        // overrides the hidden state UpdateVip set.
        if (!ElementPowerObj.activeSelf)
        {
            VipSprite.gameObject.SetActive(true);
        }
        else
        {
            VipSprite.gameObject.SetActive(false);
        }
    }

    public void OnVipBtnClick()
    {
        if (UEGlobal.IsServerCentral())
        {
            UEGlobal.ShowNotify(UEGlobal.GetString("ARENA_FORBID"), DlgTipMan.MessageType.ERROR);
            return;
        }

        DlgChargeMain newdlg = UEGlobal.GetUIMan().OpenDialog<DlgChargeMain>(false);
        if (newdlg != null)
            newdlg.ClickTab(DlgChargeMain.ChargeTab.VIP);
    }
}
