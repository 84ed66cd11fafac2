/*
 * Extends the servant cell for the collection list. Besides the base content, it shows a stat or
 * stone-progress text chosen by the host's current sort type, a star progress bar, upgrade and
 * max-star markers, and an activate button that sends an upgrade command. SetItemContent decides
 * visibility in layers: later blocks override earlier ones, ending with the activate button hiding
 * the text and the bar. ShowActive and ShowCanSummon set the summon marker and the gray state for
 * the list's two display modes.
 */
using UnityEngine;

public class DlgServantCollectionCell : DlgServantCell
{
    public GameObject CanSummonObj;
    public UILabel KeyValue;
    public DlgButton ActiveBtn;
    public GameObject CanUpgradeObj;
    public UISlider StarProgressBar;
    public Transform EffectNode;
    public GameObject CanNotStarUpGrade;

    public string EffectPath = "Effect&UI&Prefabs&UI_DianJin_Jin_BaoGuang";

    public override void OnInit()
    {
        base.OnInit();

        if(ActiveBtn != null)
        {
            ActiveBtn.SetOnClickCallback(ActiveBtnOnClick);
        }
    }

    public void ShowCanSummon(bool isShow)
    {
        if(CanSummonObj != null)
        {
            bool isCanSummon = isShow && CanSummon();
            CanSummonObj.SetActive(isCanSummon);
            // Grays every cell that cannot be summoned right now, including when isShow is false.
            SetGray(!(isCanSummon));
        }
    }

    public void ShowActive()
    {
        // Like ShowCanSummon, this acts only when CanSummonObj exists. Item must be set by then.
        if(CanSummonObj != null)
        {
            CanSummonObj.SetActive(false);
            SetGray(!Item.Actived);
        }
    }

    public bool CanSummon()
    {
        if(Item == null)
        {
            return false;
        }
        // Summonable means activated and not yet placed: GetSummonSlot() is negative.
        return Item.Actived && Item.GetSummonSlot() < 0;
    }

    public override void SetItemContent()
    {
        base.SetItemContent();

        if (Item == null)
        {
            return;
        }

        UEHostServant servantMan = UEGlobal.GetHostServant();
        if (servantMan == null)
        {
            return;
        }

        bool canActiveOrUpgrade = Item.CanActive() || Item.CanUpgrade();
        if (KeyValue != null)
        {
            KeyValue.text = GetKeyValue(servantMan.CurSortType);
            // First pass: the text is hidden when the servant can be activated or upgraded. The
            // sort-type blocks below can override this.
            KeyValue.gameObject.SetActive(!canActiveOrUpgrade);
        }

        if(StarProgressBar != null)
        {
            StarProgressBar.value = (float)(Item.GetCurStoneCount()) / Item.GetUpgradeCostStoneCount();
            // The star bar shows stones owned over stones needed for the next upgrade, so 3 of 10
            // gives 0.3. It is visible only for the default and star sorts.
            StarProgressBar.gameObject.SetActive(!canActiveOrUpgrade && (servantMan.CurSortType == UEServantDef.SORT_TYPE.SORT_BY_DEFAULT 
                || servantMan.CurSortType == UEServantDef.SORT_TYPE.SORT_BY_STAR));
        }

        if (CanUpgradeObj != null)
        {
            ShowRedPoint(Item.CanUpgrade(), DlgButton.RedPointType.Red);
            CanUpgradeObj.SetActive(Item.CanUpgrade());
        }

        if (CanNotStarUpGrade != null)
        {
            CanNotStarUpGrade.SetActive(Item.IsUpgradeStarToMax());
        }

        // For the default and star sorts, the text and the bar are hidden once an upgrade is
        // possible or the stars are maxed. This replaces the first pass, which also considered
        // CanActive.
        if (servantMan.CurSortType == UEServantDef.SORT_TYPE.SORT_BY_DEFAULT ||
            servantMan.CurSortType == UEServantDef.SORT_TYPE.SORT_BY_STAR)
        {
            if(KeyValue != null)
            {
                KeyValue.gameObject.SetActive(!Item.CanUpgrade() && !Item.IsUpgradeStarToMax());
            }
            
            if (StarProgressBar != null)
            {
                StarProgressBar.gameObject.SetActive(!Item.CanUpgrade() && !Item.IsUpgradeStarToMax());
            }
        }
        else
        {
            if(StarProgressBar != null)
            {
                StarProgressBar.gameObject.SetActive(false);
            }
            if (KeyValue != null && CanUpgradeObj != null && CanNotStarUpGrade != null)
            {
                // For the stat sorts, the text is shown only when neither the upgrade marker nor
                // the max-star marker is active. This is skipped unless all three objects exist.
                KeyValue.gameObject.SetActive(!CanUpgradeObj.activeSelf && !CanNotStarUpGrade.activeSelf);
            }                                              
        }

        if (ActiveBtn != null)
        {
            ActiveBtn.Show(Item.CanActive());
            // Final pass: an activatable servant shows only its button, so the text and the bar
            // are hidden whatever the earlier blocks chose.
            if(StarProgressBar != null && KeyValue != null && Item.CanActive())
            {
                StarProgressBar.gameObject.SetActive(false);
                KeyValue.gameObject.SetActive(false);
            }
        }

    }

    /// <summary>
    /// Stat sorts format the matching shown stat. The default and star sorts show stone progress
    /// with the activate template for inactive servants and the upgrade template otherwise. Any
    /// other sort type returns null.
    /// </summary>
    private string GetKeyValue(UEServantDef.SORT_TYPE CurSortType)
    {
        if(CurSortType == UEServantDef.SORT_TYPE.SORT_BY_ATTACK)
        {
            return string.Format(UEGlobal.GetString("SERVANT_ATTACK"), Item.GetShowAttack());

        }

        else if(CurSortType == UEServantDef.SORT_TYPE.SORT_BY_DEFENCE)
        {
            return string.Format(UEGlobal.GetString("SERVANT_DEFENCE"), Item.GetShowDefence());
        }

        else if(CurSortType == UEServantDef.SORT_TYPE.SORT_BY_HP)
        {
            return string.Format(UEGlobal.GetString("SERVANT_HP"), Item.GetShowHP());
        }

        else if (CurSortType == UEServantDef.SORT_TYPE.SORT_BY_FIGHTPOWER)
        {
            return string.Format(UEGlobal.GetString("SERVANT_FIGHTPOWER"), Item.GetShowFightPower());
        }

        else if(CurSortType == UEServantDef.SORT_TYPE.SORT_BY_DEFAULT 
            || CurSortType == UEServantDef.SORT_TYPE.SORT_BY_STAR)
        {
            if(!Item.Actived)
            {
                return string.Format(UEGlobal.GetString("SERVANT_ACTIVE_PROGRESS"), UIUtility.GetProgressText(Item.GetCurStoneCount(), Item.GetUpgradeCostStoneCount()));
            }

            return string.Format(UEGlobal.GetString("SERVANT_UPGRADE_PROGRESS"), UIUtility.GetProgressText(Item.GetCurStoneCount(), Item.GetUpgradeCostStoneCount()));
        }

        return null;
    }

    void ActiveBtnOnClick()
    {
        if(Item != null && Item.BaseConf != null)
        {
            UEC2SCmd.CmdServantUpgrade(Item.BaseConf.id);
        }
        // The effect is added even when no command was sent because Item or its config is missing.
        UEGlobal.AddUIEffect(EffectPath, EffectNode);
    }
}
