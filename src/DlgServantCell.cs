/*
 * Drives one servant slot in a grid: Init takes a servant item (or null for an empty slot) plus a
 * locked flag and shows the lock, unlock level, red point and "add" marker. SetItemContent then
 * fills icon, name, level, stars, gray state, battle marker and experience bar from the item.
 * SetLevel, SetStarNum and SetShowGray store overrides that later SetItemContent calls keep using.
 * OnInit must run before Tick, because it creates the slow counter that makes Tick rebuild the
 * content about every two seconds. Tick also refreshes the upgrade red point on every frame.
 */
using UnityEngine;
using System;

public class DlgServantCell : DlgGridCell
{
    [System.Serializable]
    public class CellStateSetting
    {
        public UIWidget[] widgets;
        public Color SlotLocked;
        public Color SlotUnlocked;
        public Color ServantInactive;
        public Color ServantActive;
        public Color ServantSummon;
        /// <summary>
        /// When true, widgets that already report IsGray keep their color, so a grayed cell is not
        /// re-tinted.
        /// </summary>
        public bool IgnoreColorIfGray = true;

        public void SetSlotLocked(bool isLocked)
        {
            SetColor(isLocked ? SlotLocked : SlotUnlocked);
        }

        public void SetServantAactive(bool active)
        {
            SetColor(active ? ServantActive : ServantInactive);
        }

        /// <summary>
        /// Passing false restores ServantActive rather than ServantInactive. SetItemContent only
        /// calls this after the servant is known to be activated.
        /// </summary>
        public void SetServantSummon(bool summon)
        {
            if (summon)
            {
                SetColor(ServantSummon);
            }

            else
            {
                SetColor(ServantActive);
            }
        }

        void SetColor(Color color)
        {
            if (widgets != null && widgets.Length > 0)
            {
                for (int i = 0; i < widgets.Length; i++)
                {
                    if (widgets[i] != null)
                    {
                        if (widgets[i].IsGray() && IgnoreColorIfGray)
                        {
                            continue;
                        }
                        widgets[i].color = color;
                    }
                }
            }
        }
    }

    [System.Serializable]
    public class StarSetting
    {
        [System.Serializable]
        public class Star
        {
            public GameObject[] activeObjs;
        }

        public GameObject[] allObjs;
        public Star[] stars;

        /// <summary>
        /// starNum is 1-based: 3 selects stars[2]. Any object in allObjs that is not in that
        /// entry's activeObjs is deactivated. A count of 0, a negative count or a count past the
        /// array turns every object off. A valid index whose entry or activeObjs is null leaves
        /// every object unchanged.
        /// </summary>
        public void SetStatNum(int starNum)
        {
            int index = starNum - 1;
            if (stars != null && index >= 0 && index < stars.Length)
            {
                if (stars[index] != null && stars[index].activeObjs != null)
                {
                    GameObject[] activeObjs = stars[index].activeObjs;
                    if (allObjs != null)
                    {
                        for (int i = 0; i < allObjs.Length; i++)
                        {
                            bool isActive = false;
                            for (int j = 0; j < activeObjs.Length; j++)
                            {
                                if (activeObjs[j] == allObjs[i])
                                {
                                    isActive = true;
                                    break;
                                }
                            }

                            if (allObjs[i] != null)
                            {
                                if (isActive)
                                {
                                    allObjs[i].SetActive(true);
                                }

                                else
                                {
                                    allObjs[i].SetActive(false);
                                }
                            }
                        }
                    }
                }
            }
            else
            {
                if (allObjs != null)
                {
                    for (int i = 0; i < allObjs.Length; i++)
                    {
                        if (allObjs[i] != null)
                        {
                            allObjs[i].SetActive(false);
                        }
                    }
                }
            }
        }
    }

    public UISprite Icon;
    public UILabel Name;
    public UILabel LvLabel;
    public GameObject Lock;
    public UILabel UnlockLv;
    public GameObject Unfight;
    public StarSetting Stars;
    public GameObject InBattleObj;
    public GameObject InactivedObj;
    public DlgContainer ItemRoot;
    public GameObject AddObj;
    public UISlider ExpProgress;
    public UILabel ExpProgressLabel;
    public UISprite StarLevelBg;

    public UEHostServant.ServantItem Item;
    public bool IsLocked = false;
    public CellStateSetting ColorSetting;

    /// <summary>
    /// Period for the slow refresh counter. Tick feeds the counter milliseconds, so this value is
    /// about two seconds.
    /// </summary>
    const int SLOW_TICK_FRAME_INTERNAL = 2000;

    UECounter mSlowTickCounter;
    /// <summary>
    /// An override level; values of 0 or less mean "use Item.Level".
    /// </summary>
    int mShowLevel = -1;
    /// <summary>
    /// An override star count; values of 0 or less mean "use Item.GetShowStarNum()".
    /// </summary>
    int mShowStar = -1;
    /// <summary>
    /// mIsSetGray tells SetItemContent to use mIsShowGray instead of deriving gray from
    /// Item.Actived.
    /// </summary>
    bool mIsShowGray = false;
    bool mIsSetGray = false;

    /// <summary>
    /// Index, from the grid cell, selects which summon location's unlock level to show. For an
    /// empty slot, the stars are cleared and Unfight is shown only if the slot is unlocked.
    /// </summary>
    public virtual void Init(UEHostServant.ServantItem item, bool isLocked = false)
    {
        this.Item = item;
        IsLocked = isLocked;

        if (Unfight != null)
        {
            Unfight.SetActive(false);
        }

        if (UnlockLv != null && UEGlobal.GetHostServant() != null)
        {
            UnlockLv.gameObject.SetActive(isLocked);
            UnlockLv.text = UIUtility.GetLevelText(UEGlobal.GetHostServant().GetUnlockSummonLocationRequireLevel(Index));
            UnlockLv.color = UIUtility.GetLevelTextColor(UEGlobal.GetHostServant().GetUnlockSummonLocationRequireLevel(Index));

            // Only the locked cell whose Index equals the host's SummonLocationNum can show the
            // slot red point. Every other cell clears it.
            if (isLocked && Index == UEGlobal.GetHostServant().SummonLocationNum)
            {
                ShowRedPoint(UEGlobal.GetHostServant().CanShowSlotRedPoint(), DlgButton.RedPointType.Red);
            }

            else
            {
                ShowRedPoint(false, DlgButton.RedPointType.Red);
            }
        }

        if (Lock != null)
        {
            Lock.SetActive(isLocked);
            ColorSetting.SetSlotLocked(isLocked);
        }

        if (item == null)
        {
            if (ItemRoot != null)
            {
                ItemRoot.Hide();
            }

            // Index -1 in SetStatNum, so every star object is switched off.
            ShowStarNum(0);
            
            if (!isLocked)
            {
                if (Unfight != null)
                {
                    Unfight.SetActive(true);
                }
            }
        }

        else
        {
            if (ItemRoot != null)
            {
                ItemRoot.Show();
            }
            SetItemContent();
        }
        if (AddObj != null)
        {
            // Shown only for an unlocked slot with no servant.
            AddObj.gameObject.SetActive(IsEmptySlot());
        }
    }

    public override void OnInit()
    {
        base.OnInit();
        // The counter exists only after OnInit, and Tick skips the slow refresh while it is null.
        mSlowTickCounter = new UECounter();
        mSlowTickCounter.period = SLOW_TICK_FRAME_INTERNAL;
    }

    public bool IsEmptySlot()
    {
        return !IsLocked && Item == null;
    }

    /// <summary>
    /// Overrides win over item values: after SetLevel(5), every later refresh keeps showing level 5
    /// whatever Item.Level becomes. The experience bar and label are updated only for activated
    /// servants.
    /// </summary>
    public virtual void SetItemContent()
    {
        if (Item == null)
        {
            return;
        }

        // SetShowGray only stores its flag, so the gray override takes effect here on the next
        // refresh.
        if (mIsSetGray)
        {
            SetGray(mIsShowGray);
        }
        else
        {
            SetGray(!Item.Actived);
        }

        ShowLevel(mShowLevel > 0 ? mShowLevel: Item.Level);

        if (Icon != null)
        {
            string iconName = Item.GetIcon();
            if (!string.IsNullOrEmpty(iconName))
            {
                Icon.gameObject.SetActive(true);
                Icon.spriteName = iconName;
            }

            else
            {
                Icon.gameObject.SetActive(false);
            }
            // Runs even when the icon was hidden for an empty icon name.
            UEUITools.SnapSprite(Icon);
        }

        if (Name != null)
        {
            Name.text = Item.GetName();
            UIUtility.AppendDebugID(Name, Item.BaseConf.id);
        }
        
        ShowStarNum(mShowStar > 0 ? mShowStar : Item.GetShowStarNum());

        if (InactivedObj != null)
        {
            InactivedObj.SetActive(!Item.Actived);
        }

        if (InBattleObj != null)
        {
            InBattleObj.SetActive(Item.IsSummoned());
        }
        // The active tint is applied first. For activated servants it is then replaced by the
        // summon or active tint, which is why SetServantSummon(false) falls back to ServantActive.
        ColorSetting.SetServantAactive(Item.Actived);
        if (Item.Actived)
        {
            ColorSetting.SetServantSummon(Item.IsSummoned());
            if (ExpProgress != null)
            {
                ExpProgress.value = (float)Item.Exp / Item.GetMaxLevelExp();      
            }

            if (ExpProgressLabel != null)
            {
                ExpProgressLabel.text = UIUtility.GetProgressText(Item.Exp, Item.GetMaxLevelExp());
            }
        }
    }

    /// <summary>
    /// The upgrade red point appears only when the cell sits in a DlgServantMain panel and the
    /// servant is activated. With no item, the red point is left as it was.
    /// </summary>
    void CheckUpgradeRedPoint()
    {
        if (Item != null)
        {
            if (Item.Actived && ParentPanel is DlgServantMain)
            {
                ShowRedPoint(Item.CanShowUpgradeRedPoint(), DlgButton.RedPointType.Red);
            }

            else
            {
                ShowRedPoint(false, DlgButton.RedPointType.Red);
            }
        }
    }

    /// <summary>
    /// Counts 0 to 2 share the first background, and 3, 4 and 5 each get their own. Negative counts
    /// and counts above 5 return an empty sprite name.
    /// </summary>
    public string GetStarLevelBgName(int starNum)
    {
        if(starNum >= 0 && starNum <= 2)
        {
            return "servant_headiIco_bg_1";
        }

        else if(starNum == 3)
        {
            return "servant_headiIco_bg_2";
        }

        else if (starNum == 4)
        {
            return "servant_headiIco_bg_3";
        }

        else if (starNum == 5)
        {
            return "servant_headiIco_bg_4";
        }

        return string.Empty;

    }

    public bool IsSummoned()
    {
        if (Item != null)
        {
            return Item.IsSummoned();
        }
        return false;
    }

    public void SetLevel(int Lv)
    {
        // Clamps to at least 1, so the override always stays active in SetItemContent.
        mShowLevel = Lv > 0 ? Lv : 1;
        ShowLevel(mShowLevel);
    }

    void ShowLevel(int Lv)
    {
        if (LvLabel != null)
        {
            LvLabel.text = UIUtility.GetLevelText(Lv);
        }
    }

    public void SetShowGray(bool isGray)
    {
        mIsSetGray = true;
        mIsShowGray = isGray;
    }

    /// <summary>
    /// The star objects follow starNum, but the background sprite always uses the item's own star
    /// count, so a SetStarNum override does not change the background.
    /// </summary>
    void ShowStarNum(int starNum)
    {
        if(Stars != null)
        {
            Stars.SetStatNum(starNum);
        }

        // Looked up lazily by the child name "BgLight" and cached. If no such child exists, the
        // search repeats on every call.
        if (StarLevelBg == null)
        {
            StarLevelBg = UEMonoTools.GetComponentInChildrenByName<UISprite>(this.gameObject, "BgLight");
        }

        if (StarLevelBg != null && Item != null)
        {
            StarLevelBg.spriteName = GetStarLevelBgName(Item.GetShowStarNum());
        }
    }

    public void SetStarNum(int starNum)
    {
        // Not clamped: a value of 0 or less hides the stars now, and the next SetItemContent falls
        // back to the item's star count.
        mShowStar = starNum;
        ShowStarNum(mShowStar);
    }

    public Vector3 GetCenterPos()
    {
        if(Icon != null)
        {
            return Icon.transform.position;
        }
        return Vector3.zero;
    }

    protected override void Tick()
    {
        base.Tick();
        if (mSlowTickCounter != null)
        {
            // Time.deltaTime is in seconds, so a 0.016 s frame adds 16. Once the count reaches the
            // 2000 period, it resets and the content is rebuilt.
            mSlowTickCounter.IncCounter((uint)(Time.deltaTime * 1000));
            if (mSlowTickCounter.IsFull())
            {
                mSlowTickCounter.Reset(false);
                SetItemContent();
            }
        }

        CheckUpgradeRedPoint();
    }
}
