/*
 * Fills the detailed hover card for one equipment item: name, icons, fight power, profession and
 * level requirement, base properties, reinforce level with a row of ten stars, extra description,
 * addons and inlaid gems. Init writes the static parts and then calls UpdateDynData for addons and
 * gems. When the item reports NeedDetail, Tick polls until DetailDataReady turns true and then
 * runs UpdateDynData once more, guarded by mUpdatedData. This replaces the placeholder addon text
 * with the real list. OnInit must run before Init, because it fills the sprite names that the star
 * row uses.
 */
using UnityEngine;
using BelraVex;
using System.Text;
using System.Collections.Generic;

public class DlgEquipHoverMsg : DlgChild
{
    public DlgInventoryItem _inventoryItem;
    public UILabel _name;
    public UISprite _lockIcon;
    public UILabel _fightValue;
    public UILabel _prof;
    public UILabel _lv;

    public UILabel[] _baseProps;
    public UILabel _reinforceLv;
    public UILabel[] _addons;

    public GameObject _noAddonMark;

    public UILabel _diamond;

    public DlgGridView _starView;

    public DlgInventoryItem _item;

    public UILabel Desc;

    public DlgGemSlotGroups SlotGroups;
    public DlgInventoryItem[] GemItems;

    /// <summary>
    /// Item shown by the last Init. UpdateDynData and Tick both read it, so Init must run before
    /// either of them.
    /// </summary>
    private UEIvtrEquip mCurEquip;
    /// <summary>
    /// Set once the delayed detail refresh has run. Each Init resets it so that a new item gets its
    /// own refresh.
    /// </summary>
    private bool mUpdatedData = false;
    /// <summary>
    /// One sprite per star cell, stored by CreateStar at the cell's index. It is sized to the ten
    /// cells the star grid is given.
    /// </summary>
    private UISprite[] mStarArray = new UISprite[10];
    /// <summary>
    /// Star sprite names indexed by colour step. UpDateStar clamps larger indexes to the last
    /// entry.
    /// </summary>
    private string[] mStarSp = new string[8];



    public DlgEquipHoverMsg()
    { }
    public override void OnInit()
    {
        base.OnInit();
        // 五色星
        mStarSp[0] = "Common_Star_Green";
        mStarSp[1] = "Common_Star_Blue";
        mStarSp[2] = "Common_Star_Purple";
        mStarSp[3] = "Common_Star_Gold";
        mStarSp[4] = "Common_Star_Green1";
        mStarSp[5] = "Common_Star_Blue1";
        mStarSp[6] = "Common_Star_Purple1";
        mStarSp[7] = "Common_Star_Gold1";
    }
    public void Init(UEIvtrEquip curEquip, UIDataIvtrItem itemData)
    {
        mCurEquip = curEquip;
        mUpdatedData = false;

        if (_name != null)
        {
            _name.text = curEquip.Name;
            UIUtility.AppendDebugID(_name, curEquip.Tid);

        }

        if (_item != null)
        {
            _item.SetItem(curEquip);
        }
        if (_inventoryItem != null)
        {
            _inventoryItem.SetItem(curEquip);
        }
        if (_fightValue != null)
        {
            _fightValue.text = string.Format(UEGlobal.GetString("EQUIP_PROP_FIGHT_POWER"), curEquip.GetFinalFightPower());
        }
        if (_prof != null)
        {
            _prof.text = curEquip.GetProfReqDesc();
        }
        if (_lv != null)
        {
            _lv.text = curEquip.LevelReq.ToString();
            // Red marks a level requirement above the host player's current level.
            _lv.color = (UEGlobal.GetHostPlayer().Level >= curEquip.LevelReq ? Color.white : Color.red);
        }

        if (_baseProps != null)
        {
            List<string> baseProps = curEquip.GetBasePropDesc();
            // Labels past the number of base property strings are cleared, and so are all labels
            // when the list is null or empty. This stops text from a previously shown item from
            // remaining.
            for (int i = 0; i < _baseProps.Length; ++i)
            {
                if (baseProps != null && baseProps.Count > 0 && i < baseProps.Count)
                {
                    _baseProps[i].text = baseProps[i];
                }
                else
                {
                    _baseProps[i].text = string.Empty;
                }
            }
        }
        if (_reinforceLv != null)
        {
            _reinforceLv.text = string.Format(UEGlobal.GetString("EQUIP_PROP_REINFORCE_LV"), curEquip.EquipProp.level);
        }

        // The grid's cell callback stores each star sprite in mStarArray, and UpDateStar then
        // recolours those sprites for the reinforce level.
        _starView.Init(10, CreateStar);
        _starView.UpdateView();

        UpDateStar(curEquip.EquipProp.level);

        // 物品描述
        if (Desc != null)
        {
            // With no item data, the description label is hidden rather than left showing old
            // text.
            if (itemData != null)
            {
                Desc.gameObject.SetActive(true);
                Desc.text = itemData.extraDesc;
            }
            else
            {
                Desc.gameObject.SetActive(false);
            }
        }

        UpdateDynData();
    }

    /// <summary>
    /// Redraws the parts that depend on detail data. When detail is ready, every non-null addon
    /// label is shown and filled with its addon string or emptied, and the no-addon mark is hidden.
    /// Otherwise the mark is shown, only the first GetAddonPropsNum() labels stay visible, and each
    /// of them shows the EQUIP_ADDON_EMPTY text.
    /// </summary>
    private void UpdateDynData()
    {
        // Equipment Addons
        if (_addons != null)
        {
            if (mCurEquip.DetailDataReady)
            {
                List<string> addons = mCurEquip.GetAddonDesc();
                for (int i = 0; i < _addons.Length; ++i)
                {
                    if (_addons[i] != null)
                    {
                        _addons[i].gameObject.SetActive(true);
                        if (addons != null && addons.Count > 0 && i < addons.Count)
                        {
                            _addons[i].text = addons[i];
                        }
                        else
                        {
                            _addons[i].text = string.Empty;
                        }
                    }
                }
                if (_noAddonMark != null)
                {
                    _noAddonMark.SetActive(false);
                }
            }
            else
            {
                if (_noAddonMark != null)
                {
                    _noAddonMark.SetActive(true);
                }

                for (int i = 0; i < _addons.Length; ++i)
                {
                    if (_addons[i] != null)
                    {
                        _addons[i].gameObject.SetActive((i < mCurEquip.GetAddonPropsNum()));
                        _addons[i].text = UEGlobal.GetString("EQUIP_ADDON_EMPTY");
                    }
                }
            }
        }

        // 宝石镶嵌
        int numSlots = mCurEquip.GetSlotNum();
        // With no open slots, the slot group shows nothing. Otherwise it shows MaxGemSlotNum
        // slots, of which numSlots are open; for example, 2 open out of 4 shown.
        int numMaxSlots = numSlots == 0 ? 0 : (int)mCurEquip.MaxGemSlotNum;

        if (SlotGroups != null)
        {
            SlotGroups.SetShowNum(numMaxSlots);
            SlotGroups.SetSlotNum(numSlots, false);
        }

        uint[] gemGuids = mCurEquip.GetInlayGem();
        if (GemItems != null)
        {
            for (int i = 0; i < GemItems.Length; i++)
            {
                if (GemItems[i] == null) continue;
                // A zero guid, or an index past the end of the inlay array, clears that gem icon.
                if (i < gemGuids.Length && gemGuids[i] != 0)
                {
                    GemItems[i].SetItem(gemGuids[i]);
                }
                else
                {
                    GemItems[i].SetItem(null);
                }
            }
        }
    }

    protected override void Tick()
    {
        base.Tick();

        // Only items that need detail data wait here. Once DetailDataReady is true, the dynamic
        // part is redrawn a single time.
        if (!mUpdatedData && mCurEquip != null && mCurEquip.NeedDetail)
        {
            if (!mCurEquip.DetailDataReady)
            {
                return;
            }

            UpdateDynData();

            mUpdatedData = true;
        }
    }

    /// <summary>
    /// index selects the slot in mStarArray, so it must stay below the array's length of ten.
    /// </summary>
    private void CreateStar(DlgGridCell cell, int index)
    {
        mStarArray[index] = cell.GetComponent<UISprite>();
    }

    /// <summary>
    /// 星星的显示
    /// 返回星星总数(0-9)
    /// </summary>
    /// <param name="level"></param>
    /// <returns></returns>
    private int UpDateStar(int level)
    {
        if (mStarArray == null)
        {
            return -1;
        }

        // Each group of ten levels is one colour step. level / 10 picks the colour, the first
        // level % 10 stars use that colour's sprite, and the remaining stars use the previous
        // step's sprite or are hidden at step zero. At level 23, stars 0-2 use mStarSp[2] and
        // stars 3-9 use mStarSp[1]. At level 7, stars 0-6 use mStarSp[0] and stars 7-9 are hidden.
        // At level 10, all ten use mStarSp[0]. The returned count is 9 when level % 10 is 0,
        // otherwise one less than level % 10.
        int starsNum = 0;           // 星星数量
        int starColor = level / 10; // 星星的颜色（白绿蓝紫橙）
        int showWhiteNum = level % 10; // 显示灰色星星的数量

        //显示星星的总数量
        starsNum = showWhiteNum == 0 ? 9 : showWhiteNum - 1;

        for (int i = 0; i < 10; i++)
        {
            if (i < mStarArray.Length && i >= 0)
            {
                if (mStarArray[i] == null) continue;
                int spIndex = 0;
                // Stars at or past the level % 10 count show the previous colour step, or are
                // hidden at step zero.
                if (i >= showWhiteNum)
                {
                    if (starColor == 0)   // 隐藏
                    {
                        mStarArray[i].gameObject.SetActive(false);
                    }
                    else
                    {
                        mStarArray[i].gameObject.SetActive(true);
                        spIndex = starColor - 1;
                        if (spIndex >= mStarSp.Length)
                            spIndex = mStarSp.Length - 1;
                        mStarArray[i].spriteName = mStarSp[spIndex];
                    }
                }
                else
                {
                    mStarArray[i].gameObject.SetActive(true);
                    spIndex = starColor;
                    if (spIndex >= mStarSp.Length)
                        spIndex = mStarSp.Length - 1;
                    mStarArray[i].spriteName = mStarSp[spIndex];
                }
            }
        }

        return starsNum;
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();
        // Both arrays are dropped on destroy. After that, UpDateStar returns -1 because mStarArray
        // is null.
        mStarArray = null;
        mStarSp = null;
    }
}
