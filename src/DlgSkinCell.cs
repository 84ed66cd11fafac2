/*
 * One entry in the skin list. Init looks up the skin's config, writes its name into every label
 * and shows one of three object sets: locked, unlocked, or in use by the host. CanUnlock drives
 * the red point. For equipment-unlocked skins it checks equipment ownership; otherwise it checks
 * item counts in the normal pack. DlgSkin and DlgSkinDetail read SkinUIData, BaseConf and IsUnlock
 * after Init.
 */
using UnityEngine;

public class DlgSkinCell : DlgScrollCell 
{
    public UILabel[] Names;

    /// <summary>
    /// Arrays come in pairs per state. SetState activates every entry of the first array and
    /// deactivates every entry of the second, skipping null arrays and entries.
    /// </summary>
    public GameObject[] LockedActiveObjs;
    public GameObject[] LockedInactiveObjs;

    public GameObject[] UnlockActiveObjs;
    public GameObject[] UnlockInactiveObjs;

    public GameObject[] UsingActiveObjs;
    public GameObject[] UsingInactiveObjs;


    [HideInInspector]
    public UIDataSkin SkinUIData;
    [HideInInspector]
    public bool IsUnlock;
    /// <summary>
    /// Set in Init along with IsUnlock. When true, CanUnlock returns false for item-unlocked skins.
    /// </summary>
    public bool IsUnlockfover;

    public SKIN_CONFIG BaseConf;

    public void Init(UIDataSkin data)
    {
        // On null data, or a missing config, Init returns early and leaves the cell's objects and
        // red point as they were.
        if (data == null || UEGlobal.GetUserSkin() == null)
        {
            return;
        }

        SkinUIData = data;
        BaseConf = UEGlobal.GetUserSkin().GetConfig(SkinUIData.tid);
        if (BaseConf == null)
        {
            return;
        }

        if (Names != null)
        {
            for (int i = 0; i < Names.Length; i++)
            {
                if (Names[i] != null)
                {
                    Names[i].text = BaseConf.name;
                }
            }
        }

        IsUnlock = UEGlobal.GetUserSkin().IsSkinUnlock((ushort)data.tid);
        IsUnlockfover = UEGlobal.GetUserSkin().IsSkinUnlockFover((ushort)data.tid);

        // In use means unlocked and its tid equals the host's SkinID.
        if (IsUnlock)
        {
            if (UEGlobal.GetHostPlayer() != null && data.tid == UEGlobal.GetHostPlayer().SkinID)
            {
                SetState(UsingActiveObjs, UsingInactiveObjs);
            }
            else
            {
                SetState(UnlockActiveObjs, UnlockInactiveObjs);
            }
        }
        else
        {
            SetState(LockedActiveObjs, LockedInactiveObjs);
        }

        // CanUnlock reads IsUnlock and IsUnlockfover, so they must be set before this line.
        ShowRedPoint(CanUnlock(), DlgButton.RedPointType.Yellow);
    }

    void SetState(GameObject[] activeObjs, GameObject[] inactiveObjs)
    {
        if (activeObjs != null)
        {
            for (int i = 0; i < activeObjs.Length; i++)
            {
                if (activeObjs[i] != null)
                {
                    activeObjs[i].SetActive(true);
                }
            }
        }

        if (inactiveObjs != null)
        {
            for (int i = 0; i < inactiveObjs.Length; i++)
            {
                if (inactiveObjs[i] != null)
                {
                    inactiveObjs[i].SetActive(false);
                }
            }
        }
    }

    /// <summary>
    /// Returns false until Init has set both the data and the config.
    /// </summary>
    public bool CanUnlock()
    {
        if(UEGlobal.GetUserSkin() == null || SkinUIData == null || BaseConf == null)
        {
            return false;
        }
        if (BaseConf.unlock_type == (uint)UEHostUserSkin.UNLOCK_TYPE.EQUIP_UNLOCK)
        {
            // True only while still locked and the host has all items for this skin.
            return !IsUnlock && UEGlobal.GetUserSkin().DoHaveAllItems(SkinUIData.tid, UEHostUserSkin.SKINTYPE.ALL);
        }
        else
        {
            if (IsUnlockfover)
            {
                return false;
            }
            UEInventory inv = UEGlobal.GetHostPack(IVTR_TYPE.IVTR_NORMAL_PACK);
            if (inv != null)
            {
                int haveCount = inv.GetItemTotalNum(BaseConf.unlock_item_id);
                // Tiers are checked from forever down to seven. A thirty or seven count of 0 skips
                // that tier. For example, with forever 10, thirty 5, seven 0 and 6 items in the
                // pack, the thirty tier returns true.
                if (haveCount >= BaseConf.unlock_item_num_forever)
                {
                    return true;
                }
                else if (haveCount >= BaseConf.unlock_item_num_thirty && BaseConf.unlock_item_num_thirty > 0)
                {
                    return true;
                }
                else if (haveCount >= BaseConf.unlock_item_num_seven && BaseConf.unlock_item_num_seven > 0)
                {
                    return true;
                }
            }

            return false;
        }
    }
}
