/*
 * Drives the condition-search panel of the auction dialog: three cascading category pickers fed
 * from the auction config, plus level and quality range sliders. OnInit loads the config, wires
 * all callbacks and seeds every control from the auction manager's current limit condition and
 * cached category ids. The main, sub and leaf lists are rebuilt in that order, because each
 * level's list is chosen by the id picked one level up. A single popup list serves all three
 * pickers, and mCurSelectType records which level it is showing. The Ok handler writes the chosen
 * ids and ranges back to the manager, starts a search and closes the search dialog.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 检索面板逻辑
/// </summary>
public class DlgAuctionInquiry : DlgChild
{
#region 控件，与prefab紧耦合，禁止修改名称
    public DlgButton CancelBtn;
    public DlgButton OkBtn;
    public DlgButton MainTypeBtn;
    public DlgButton SubTypeBtn;
    public DlgButton LeafTypeBtn;
    public UILabel MainTypeLabel;
    public UILabel SubTypeLabel;
    public UILabel LeafTypeLabel;
    public UILabel MinLevelLabel;
    public UILabel MaxLevelLabel;
    public UILabel MinQualityLabel;
    public UILabel MaxQualityLabel;
    public UISlider MinLevelSlider;
    public UISlider MaxLevelSlider;
    public UISlider MinQualitySlider;
    public UISlider MaxQualitySlider;
    public GameObject CateGoryRoot;
    public DlgScrollView CategoryView;
    public DlgButton CateGoryBtn;
#endregion

    /// <summary>
    /// Category tree from the XML config manager: top-level entries are main categories, each
    /// holding sub categories in subList, each of which holds its leaves in its own subList.
    /// </summary>
    private UEAuctionConf mConfig;
    /// <summary>
    /// Id of the chosen entry per level; set to 0 when that level's list is empty.
    /// </summary>
    private int mCurMainType;
    private int mCurSubType;
    private int mCurLeafType;
    /// <summary>
    /// The slider handlers keep levels in 1-100 and qualities in 1-5.
    /// </summary>
    private int mCurMinLevel;
    private int mCurMaxLevel;
    private int mCurMinQuality;
    private int mCurMaxQuality;
    /// <summary>
    /// Which level the shared category popup is listing; CategoryCreate and CategorySelect both
    /// branch on it to pick their list.
    /// </summary>
    private AUCTION_LAYER mCurSelectType;
    /// <summary>
    /// Entries offered at each level; the sub and leaf lists are rebuilt whenever a higher level's
    /// choice changes.
    /// </summary>
    private List<UEAuctionConf.AuctionConfType> mCurMainConf = new List<UEAuctionConf.AuctionConfType>();
    private List<UEAuctionConf.AuctionConfType> mCurSubConf = new List<UEAuctionConf.AuctionConfType>();
    private List<UEAuctionConf.AuctionConfType> mCurLeafConf = new List<UEAuctionConf.AuctionConfType>();

    private enum AUCTION_LAYER
    {
        MAIN,
        SUB,
        LEAF,
    }

    public override void OnInit()
    {
        base.OnInit();

        mConfig = UEGlobal.GetXmlConfigMan().GetConfig<UEAuctionConf>(UEXmlConfigMan.ConfigType.Auction);
        if (MainTypeBtn != null)
        {
            MainTypeBtn.SetOnClickCallback(MainTypeClickHandler);
        }
        if (SubTypeBtn != null)
        {
            SubTypeBtn.SetOnClickCallback(SubTypeClickHandler);
        }
        if (LeafTypeBtn != null)
        {
            LeafTypeBtn.SetOnClickCallback(LeafTypeClickHandler);
        }

        if (CateGoryRoot != null)
        {
            CateGoryRoot.SetActive(false);
        }


        if (MinLevelSlider != null)
        {
            MinLevelSlider.onChange.Add(new EventDelegate(MinLevelSliderChange));
        }
        if (MaxLevelSlider != null)
        {
            MaxLevelSlider.onChange.Add(new EventDelegate(MaxLevelSliderChange));
        }

        if (MinQualitySlider != null)
        {
            // Five steps give slider values 0, 0.25, 0.5, 0.75 and 1, which GetQualityByPercent
            // maps exactly to qualities 1 to 5.
            MinQualitySlider.numberOfSteps = 5;
            MinQualitySlider.onChange.Add(new EventDelegate(MinQualitySliderChange));
        }
        if (MaxQualitySlider != null)
        {
            MaxQualitySlider.numberOfSteps = 5;
            MaxQualitySlider.onChange.Add(new EventDelegate(MaxQualitySliderChange));
        }        

        if (CancelBtn != null)
        {
            CancelBtn.SetOnClickCallback(CancelClickHandler);
        }
        if (OkBtn != null)
        {
            OkBtn.SetOnClickCallback(OkClickHander);
        }

        if (CateGoryBtn != null)
        {
            CateGoryBtn.SetOnClickCallback(HideCateGoryView);
        }

        //init shared
        if (UEGlobal.GetAuctionMan() != null)
        {
            // Seeding from the manager's current limits means the panel reopens showing the last
            // applied filter.
            UEAuctionMan.LimitCondition condition = UEGlobal.GetAuctionMan().CurLimitConditon;

            mCurMinLevel = condition.Item_level_l;
            if (MinLevelSlider != null)
            {
                // A level slider holds level / 100, e.g. level 45 gives 0.45; MinLevelSliderChange
                // and MaxLevelSliderChange reverse this.
                MinLevelSlider.value = condition.Item_level_l / 100.0f;
            }
            if (MinLevelLabel != null)
            {
                MinLevelLabel.text = UEGlobal.GetString("LEVEL") + mCurMinLevel.ToString();
            }

            mCurMaxLevel = condition.Item_level_u;
            if (MaxLevelSlider != null)
            {
                MaxLevelSlider.value = condition.Item_level_u / 100.0f;
            }
            if (MaxLevelLabel != null)
            {
                MaxLevelLabel.text = UEGlobal.GetString("LEVEL") + mCurMaxLevel.ToString();
            }

            mCurMinQuality = condition.Item_quality_l;
            if (MinQualitySlider != null)
            {
                MinQualitySlider.value = GetPercentByQuality(condition.Item_quality_l);
            }
            if (MinQualityLabel != null)
            {
                MinQualityLabel.text = UEUtility.GetQualityName(mCurMinQuality);
            }

            mCurMaxQuality = condition.Item_quality_u;            
            if (MaxQualitySlider != null)
            {
                MaxQualitySlider.value = GetPercentByQuality(condition.Item_quality_u);
            }
            if (MaxQualityLabel != null)
            {
                MaxQualityLabel.text = UEUtility.GetQualityName(mCurMaxQuality);
            }

            //decide to select main type
            ReSetMainConf();
            // Each ReSet call defaults its level to the first entry, and SelectAuctionType then
            // switches to the cached id if that id is in the list. The order matters: ReSetSubConf
            // looks up mCurMainType, and ReSetLeafConf reads mCurSubConf and mCurSubType.
            SelectAuctionType(AUCTION_LAYER.MAIN, UEGlobal.GetAuctionMan().CacheMainType);
            ReSetSubConf();
            SelectAuctionType(AUCTION_LAYER.SUB, UEGlobal.GetAuctionMan().CacheSubType);
            ReSetLeafConf();
            SelectAuctionType(AUCTION_LAYER.LEAF, UEGlobal.GetAuctionMan().CacheLeafType);
        }
    }

    //0 - 1.0
    private float GetPercentByQuality(byte quality)
    {
        // Maps quality 1-5 to a slider fraction as (q - 1) / 4, e.g. 3 gives 0.5; a quality of 0
        // gives -0.25, which the clamp raises to 0.
        float percent = (quality - 1) / 4.0f;
        percent = Mathf.Clamp01(percent);
        return percent;
    }

    //1 - 5
    private int GetQualityByPercent(float percent)
    {
        // Inverse of GetPercentByQuality: 4p + 1 rounded, e.g. 0.75 gives 4. Math.Round sends
        // halves to the even neighbour, so 0.625 (3.5) gives 4 and 0.375 (2.5) gives 2; on the
        // five-step slider no halves arise.
        float quality = 4.0f * percent + 1;
        int ret = (int)System.Math.Round(quality);
        return ret;
    }

    //layer 1 click type handler
    private void MainTypeClickHandler()
    {
        // There is nothing to pick from an empty list; ReSetMainConf also hides this button in
        // that case.
        if (mCurMainConf.Count == 0)
        {
            return;
        }

        // Must be set before CategoryView.Init, because the create and select callbacks passed to
        // it read this field to choose their list.
        mCurSelectType = AUCTION_LAYER.MAIN;

        if (CateGoryRoot != null)
        {
            CateGoryRoot.SetActive(true);
        }
        if (CategoryView != null)
        {
            CategoryView.Init(mCurMainConf.Count, CategoryCreate, CategorySelect);
            CategoryView.UpdateView(-1);
        }
    }

    //layer 2 click type handler
    private void SubTypeClickHandler()
    {
        if (mCurSubConf.Count == 0)
        {
            return;
        }
        mCurSelectType = AUCTION_LAYER.SUB;
        if (CateGoryRoot != null)
        {
            CateGoryRoot.SetActive(true);
        }
        if (CategoryView != null)
        {
            CategoryView.Init(mCurSubConf.Count, CategoryCreate, CategorySelect);
            CategoryView.UpdateView(-1);
        }
    }

    //layer 3 click type handler
    private void LeafTypeClickHandler()
    {
        if (mCurLeafConf.Count == 0)
        {
            return;
        }
        mCurSelectType = AUCTION_LAYER.LEAF;
        if (CateGoryRoot != null)
        {
            CateGoryRoot.SetActive(true);
        }
        if (CategoryView != null)
        {
            CategoryView.Init(mCurLeafConf.Count, CategoryCreate, CategorySelect);
            CategoryView.UpdateView(-1);
        }
    }

    //category data create
    private void CategoryCreate(DlgGridCell cell, int index)
    {
        // Fills one popup row with the name of the entry at index in the current level's list; an
        // out-of-range index leaves the cell unchanged.
        List<UEAuctionConf.AuctionConfType> list = null; ;
        switch (mCurSelectType)
        {
            case AUCTION_LAYER.MAIN:
                {
                    list = mCurMainConf;
                }break;
            case AUCTION_LAYER.SUB:
                {
                    list = mCurSubConf;
                }break;
            case AUCTION_LAYER.LEAF :
                {
                    list = mCurLeafConf;
                }break;
        }

        if (list != null && index < list.Count)
        {
            UILabel label = cell.GetCellComponent<UILabel>(0);
            if (label != null)
            {
                label.text = list[index].name;
            }
        }
    }

    //category select handler
    private void CategorySelect(DlgGridCell cell, int index)
    {
        // Applies a popup choice: stores the id and shows the name, then rebuilds the lower
        // levels, which fall back to their first entries. The popup is hidden afterwards even if
        // the index was out of range.
        List<UEAuctionConf.AuctionConfType> list = null; ;
        switch (mCurSelectType)
        {
            case AUCTION_LAYER.MAIN:
                {
                    list = mCurMainConf;
                } break;
            case AUCTION_LAYER.SUB:
                {
                    list = mCurSubConf;
                } break;
            case AUCTION_LAYER.LEAF:
                {
                    list = mCurLeafConf;
                } break;
        }


        if (list != null && index < list.Count)
        {
            switch(mCurSelectType)
            {
                case AUCTION_LAYER.MAIN:
                {
                    mCurMainType = list[index].id;
                    MainTypeLabel.text = list[index].name;

                    //reselect sub and leaf type
                    ReSetSubConf();
                    ReSetLeafConf();

                } break;
                case AUCTION_LAYER.SUB :
                {
                    mCurSubType = list[index].id;
                    SubTypeLabel.text = list[index].name;
                    
                    //reselect leaf type
                    ReSetLeafConf();

                } break;
                case AUCTION_LAYER.LEAF:
                {
                    mCurLeafType = list[index].id;
                    LeafTypeLabel.text = list[index].name;

                } break;
            }
            
        }

        if (CateGoryRoot != null)
        {
            CateGoryRoot.SetActive(false);
        }
    }

    /// <summary>
    /// 刷新主分类配表
    /// </summary>
    private void ReSetMainConf()
    {
        // Copies every top-level config entry and picks the first as the default; with no config
        // or no entries the id becomes 0 and the button is hidden.
        mCurMainConf.Clear();
        if (mConfig != null)
        {
            for (int i = 0; i < mConfig.DataList.Count; ++i )
            {
                mCurMainConf.Add(mConfig.DataList[i]);
            }
        }

        if (mCurMainConf.Count > 0)
        {
            mCurMainType = mCurMainConf[0].id;
            if (MainTypeLabel != null)
            {
                MainTypeLabel.text = mCurMainConf[0].name;
            }
            if (MainTypeBtn != null)
            {
                MainTypeBtn.Show(true);
            }
        }
        else
        {
            mCurMainType = 0;
            if (MainTypeLabel != null)
            {
                MainTypeLabel.text = string.Empty;
            }
            if (MainTypeBtn != null)
            {
                MainTypeBtn.Show(false);
            }
        }
    }

    /// <summary>
    /// 刷新子分类配表
    /// </summary>
    private void ReSetSubConf()
    {
        mCurSubConf.Clear();
        // Copies the subList of the first top-level entry whose id equals mCurMainType; with no
        // match the list stays empty, the id becomes 0 and the button is hidden.
        for (int i = 0; i < mConfig.DataList.Count; ++i)
        {
            //find main type id
            if (mConfig.DataList[i].id == mCurMainType)
            {
                mCurSubConf.AddRange(mConfig.DataList[i].subList);
                break;
            }
        }

        if (mCurSubConf.Count > 0)
        {
            mCurSubType = mCurSubConf[0].id;
            if (SubTypeLabel != null)
            {
                SubTypeLabel.text = mCurSubConf[0].name;
            }
            if (SubTypeBtn != null)
            {
                SubTypeBtn.Show(true);
            }
        }
        else
        {
            mCurSubType = 0;
            if (SubTypeLabel != null)
            {
                SubTypeLabel.text = string.Empty;
            }
            if (SubTypeBtn != null)
            {
                SubTypeBtn.Show(false);
            }
        }
    }

    /// <summary>
    /// 刷新叶分类配表
    /// </summary>
    private void ReSetLeafConf()
    {
        mCurLeafConf.Clear();
        // Unlike ReSetSubConf this loop does not stop at the first match, so if several sub
        // entries share the current id, all their leaf lists are appended.
        for (int i = 0; i < mCurSubConf.Count; ++i)
        {
            //find sub type id
            if (mCurSubConf[i].id == mCurSubType)
            {
                mCurLeafConf.AddRange(mCurSubConf[i].subList);
            }
        }

        if (mCurLeafConf.Count > 0)
        {
            mCurLeafType = mCurLeafConf[0].id;
            if (LeafTypeLabel != null)
            {
                LeafTypeLabel.text = mCurLeafConf[0].name;
            }
            if (LeafTypeBtn != null)
            {
                LeafTypeBtn.Show(true);
            }
        }
        else
        {
            mCurLeafType = 0;
            if (LeafTypeLabel != null)
            {
                LeafTypeLabel.text = string.Empty;
            }
            if (LeafTypeBtn != null)
            {
                LeafTypeBtn.Show(false);
            }
        }
    }

    //set select type title
    private void SelectAuctionType(AUCTION_LAYER layer, int type)
    {        
        // Searches the layer's list for type and, on a match, shows that entry's name. If several
        // entries share the id, the last one wins; without a match, the label and field keep the
        // first-entry defaults set by the matching ReSet call.
        List<UEAuctionConf.AuctionConfType> list = null;
        UILabel label = null;
        int tempType = -1;
        switch (layer)
        {
            case AUCTION_LAYER.MAIN :
                {
                    list = mCurMainConf;
                    label = MainTypeLabel;
                }break;
            case AUCTION_LAYER.SUB:
                {
                    list = mCurSubConf;
                    label = SubTypeLabel;
                }break;
            case AUCTION_LAYER.LEAF:
                {
                    list = mCurLeafConf;
                    label = LeafTypeLabel;
                }break;
        }

        for (int i = 0; i < list.Count; ++i )
        {
            if (list[i].id == type)
            {
                tempType = list[i].id;
                if (label != null)
                {
                    label.text = list[i].name;                
                }
            }
        }

        // Only positive ids are stored, so a matching id of 0 or below changes the label but not
        // the field.
        if (tempType > 0 && layer == AUCTION_LAYER.MAIN)
        {
            mCurMainType = tempType;
        }
        if (tempType > 0 && layer == AUCTION_LAYER.SUB)
        {
            mCurSubType = tempType;
        }
        if (tempType > 0 && layer == AUCTION_LAYER.LEAF)
        {
            mCurLeafType = tempType;
        }
    }

    //min level change
    private void MinLevelSliderChange()
    {
        // Converts the slider to a level, e.g. 0.456 gives 45.6, which rounds to 46; 0 would give
        // level 0, so it is raised to 1.
        float percent = 100.0f * MinLevelSlider.value;
        int value = (int)System.Math.Round(percent);
        if (value == 0)
        {
            value = 1;
        }

        // This early return skips moves that stay within the same level, and it also ends the
        // exchange with MaxLevelSliderChange below.
        if (value ==  mCurMinLevel)
        {
            return;
        }

        mCurMinLevel = value;
        // Keeps min <= max by moving the max slider to the same position and running its handler,
        // which then finds equal levels and does not call back.
        if (mCurMinLevel > mCurMaxLevel && MaxLevelSlider != null)
        {
            MaxLevelSlider.value = MinLevelSlider.value;
            MaxLevelSliderChange();
        }
        if (MinLevelLabel != null)
        {
            MinLevelLabel.text = UEGlobal.GetString("LEVEL") + mCurMinLevel.ToString();
        }
    }

    //max level change
    private void MaxLevelSliderChange()
    {
        float percent = 100.0f * MaxLevelSlider.value;
        int value = (int)System.Math.Round(percent);
        if (value == 0)
        {
            value = 1;
        }

        if (value == mCurMaxLevel)
        {
            return;
        }

        mCurMaxLevel = value;
        // Mirror of the min handler: when max drops below min, the min slider is pulled down to
        // the same position.
        if (mCurMinLevel > mCurMaxLevel && MaxLevelSlider != null)
        {
            MinLevelSlider.value = MaxLevelSlider.value;
            MinLevelSliderChange();
        }
        if (MaxLevelLabel != null)
        {
            MaxLevelLabel.text = UEGlobal.GetString("LEVEL") + mCurMaxLevel.ToString();
        }
    }

    //min quality change
    private void MinQualitySliderChange()
    {
        // Quality 1-5 from the slider position; see GetQualityByPercent.
        int value = GetQualityByPercent(MinQualitySlider.value);

        if (value == mCurMinQuality)
        {
            return;
        }

        mCurMinQuality = value;
        // Same min <= max rule as for levels, applied to quality.
        if (mCurMinQuality > mCurMaxQuality && MaxQualitySlider != null)
        {
            MaxQualitySlider.value = MinQualitySlider.value;
            MaxQualitySliderChange();
        }
        if (MinQualityLabel != null)
        {
            MinQualityLabel.text = UEUtility.GetQualityName(mCurMinQuality);
        }
    }

    //max quality change
    private void MaxQualitySliderChange()
    {
        // Unlike the min handler, this has no equal-value check, so it recomputes and relabels on
        // every call.
        int value = GetQualityByPercent(MaxQualitySlider.value);

        mCurMaxQuality = value;
        if (mCurMinQuality > mCurMaxQuality && MinQualitySlider != null)
        {
            MinQualitySlider.value = MaxQualitySlider.value;
            MinQualitySliderChange();
        }
        if (MaxQualityLabel != null)
        {
            MaxQualityLabel.text = UEUtility.GetQualityName(mCurMaxQuality);
        }
    }
    
    //btn events
    private void CancelClickHandler()
    {
        // Closes the whole search dialog; nothing is written to the auction manager.
        UEGlobal.GetUIMan().CloseDialog<DlgAuctionSearch>();
    }
    private void OkClickHander()
    {
        // The Cache* fields are what OnInit reads next time, while the Cur* fields and limit
        // condition drive this search, which restarts at page 0.
        UEAuctionMan man = UEGlobal.GetAuctionMan();
        if (man != null)
        {
            man.CacheMainType = mCurMainType;
            man.CacheSubType = mCurSubType;
            man.CacheLeafType = mCurLeafType;

            man.CurMainType = mCurMainType;
            man.CurSubType = mCurSubType;
            man.CurLeafType = mCurLeafType;

            // The casts keep the values, since levels stay within 1-100 and qualities within 1-5.
            man.CurLimitConditon.Item_level_l = (byte)mCurMinLevel;
            man.CurLimitConditon.Item_level_u = (byte)mCurMaxLevel;
            man.CurLimitConditon.Item_quality_l = (byte)mCurMinQuality;
            man.CurLimitConditon.Item_quality_u = (byte)mCurMaxQuality;

            man.CurPage = 0;
            man.CurSearchType = UEAuctionMan.SearchType.Condition;
            man.AuctionSearch();
        }
        UEGlobal.GetUIMan().CloseDialog<DlgAuctionSearch>();
    }
    /// <summary>
    /// Bound to CateGoryBtn: closes the popup without changing any selection.
    /// </summary>
    private void HideCateGoryView()
    {
        if (CateGoryRoot != null)
        {
            CateGoryRoot.SetActive(false);
        }
    }

    protected override void OnDestroy()
    {
        // The lists are dropped after the base teardown.
        base.OnDestroy();

        mCurMainConf = null;
        mCurSubConf = null;
        mCurLeafConf = null;
    }
}
