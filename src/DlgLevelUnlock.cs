/*
 * Shows what the host player's current level unlocks, what the next level will unlock, and the
 * stat gains per level. On each show, UpDataCon reads the class config for the player's profession
 * to format the hp, defence and max attack increments. It then finds the grade-up rows for the
 * current and the next level. Each row's six image and operation pairs become a short list,
 * keeping only pairs with an image name, and each list sizes and fills one grid. Clicking a
 * current-level cell runs that cell's linked operation; next-level cells are display only.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class DlgLevelUnlock : DlgPanel
{
    public DlgButton _mainCon;
    public DlgGridView _currentGridView;
    public DlgGridView _nextGridView;
    public UILabel _attributeLabel;

    private const int MAX_NUM = 6;
    /// <summary>
    /// One grid cell's data: the sprite name shown and the operation id run on click.
    /// </summary>
    struct operate_info
    {
        public string imgName;
        public int operateId;
    }

    List<operate_info> currentInfo;
    List<operate_info> nextInfo;

    public override void OnInit()
    {
        base.OnInit();
        _mainCon.SetOnClickCallback(OnClickClose);
    }

    void OnClickClose() { Close(); }

    public override void OnShow()
    {
        base.OnShow();
        UpDataCon();
    }

    void UpDataCon()
    {
        int profession = UEGlobal.GetHostPlayer().Profession;
        int selfLv = UEGlobal.GetHostPlayer().Level;

        CHARACTER_CLASS_CONFIG profconfig = UEDataUtil.GetCharacterClassConfig(profession);

        CHARACTER_CLASS_CONFIG.PROF_LVL_PROP currentProp = null;
        // Picks the entry just before the first one whose level_required is at least the player's
        // level. E.g. required levels 0, 10, 20 and level 15 stop at index 2 and take entry 1.
        // Index 0 is never tested, and a level above every entry leaves currentProp null.
        for (int i = 1; i < profconfig.lvl_prop_data.Length; i++)
        {
            if (selfLv <= profconfig.lvl_prop_data[i].level_required)
            {
                currentProp = profconfig.lvl_prop_data[i - 1];
                break;
            }
        }
        // Without a matching entry nothing on the panel is updated.
        if (currentProp == null)
        {
            return;
        }

        _attributeLabel.text = string.Format(UEGlobal.GetString("LEVEL_UP_ATTRIBUTE"), currentProp.lvlup_hp, currentProp.lvlup_defence, currentProp.lvlup_max_att);

        List<UIDataGradeUp> lst = UIDataUtil.GetLstGradeUp();
        UIDataGradeUp _lastInfo = null;
        UIDataGradeUp _nextInfo = null;

        for (int i = 0; i < lst.Count; i++)
        {
            if (lst[i].level == selfLv)
                _lastInfo = lst[i];
            if (lst[i].level == selfLv + 1)
                _nextInfo = lst[i];
        }
        // A default row stands in for a missing one so the adds below need no null checks.
        if (_lastInfo == null) _lastInfo = new UIDataGradeUp();
        if (_nextInfo == null) _nextInfo = new UIDataGradeUp();

        currentInfo = new List<operate_info>();
        nextInfo = new List<operate_info>();

        AddData(currentInfo, _lastInfo.imgName0, _lastInfo.operationID0);
        AddData(currentInfo, _lastInfo.imgName1, _lastInfo.operationID1);
        AddData(currentInfo, _lastInfo.imgName2, _lastInfo.operationID2);
        AddData(currentInfo, _lastInfo.imgName3, _lastInfo.operationID3);
        AddData(currentInfo, _lastInfo.imgName4, _lastInfo.operationID4);
        AddData(currentInfo, _lastInfo.imgName5, _lastInfo.operationID5);

        AddData(nextInfo, _nextInfo.imgName0, _nextInfo.operationID0);
        AddData(nextInfo, _nextInfo.imgName1, _nextInfo.operationID1);
        AddData(nextInfo, _nextInfo.imgName2, _nextInfo.operationID2);
        AddData(nextInfo, _nextInfo.imgName3, _nextInfo.operationID3);
        AddData(nextInfo, _nextInfo.imgName4, _nextInfo.operationID4);
        AddData(nextInfo, _nextInfo.imgName5, _nextInfo.operationID5);

        _currentGridView.Init(currentInfo.Count, CCreateBack, CSelectBack);
        _currentGridView.UpdateView();

        _nextGridView.Init(nextInfo.Count, NCreateBack);
        _nextGridView.UpdateView();
    }

    void AddData(List<operate_info> list, string img, int operateId)
    {
        // Null or empty image names are skipped, so list and grid indices only count filled slots.
        if (img != string.Empty && img != null)
        {
            operate_info info = new operate_info();
            info.imgName = img;
            info.operateId = operateId;
            list.Add(info);
        }

    }


    #region
    void CCreateBack(DlgGridCell cell, int index)
    {
        UISprite sprite = cell.GetCellComponent<UISprite>(0);
        sprite.spriteName = currentInfo[index].imgName;
    }

    void CSelectBack(DlgGridCell cell, int index)
    {
        if (UEGlobal.GetLinkOperateMan() != null)
        {
            UEGlobal.GetLinkOperateMan().LinkOperate(currentInfo[index].operateId, string.Empty);
        }
    }

    void NCreateBack(DlgGridCell cell, int index)
    {
        UISprite sprite = cell.GetCellComponent<UISprite>(0);
        sprite.spriteName = nextInfo[index].imgName;
    }
    #endregion

    protected override void OnDestroy()
    {
        base.OnDestroy();
        currentInfo = null;
        nextInfo = null;
    }
}
