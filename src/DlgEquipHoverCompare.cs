/*
 * Builds a hover panel that compares a hovered equipment item with the item already worn in the
 * same slot. Init stores both items and writes the fight-power difference to its own label. It
 * then rebuilds mCompProps from the union of both items' property dictionaries and sizes the
 * scroll view to that list, and each cell reads its text back from the list by index. Every line
 * comes from GetCompareString, which colours the difference green when the hovered item is higher
 * and red when it is lower. Properties with equal values are left out of the list, but the
 * fight-power line keeps a zero difference.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Text;

public class DlgEquipHoverCompare : DlgChild
{
    /// <summary>
    /// 战斗力
    /// </summary>
    public UILabel _fightPoint;

    public DlgScrollView _scrollView;

    /// <summary>
    /// 推荐战斗力
    /// </summary>
    public GameObject _recommend;

    /// <summary>
    /// 当前鼠标悬浮的道具
    /// </summary>
    public UEIvtrEquip CurItem;

    /// <summary>
    /// CurItem所占的部位下，已经装备的道具
    /// </summary>
    public UEIvtrEquip DestItem;

    /// <summary>
    /// Formatted comparison lines for the scroll view, one per differing property. Each Init
    /// rebuilds the list, and OnCreateCellCallback reads it by index.
    /// </summary>
    private List<string> mCompProps = new List<string>();

    public DlgEquipHoverCompare()
    { }

    /// <summary>
    /// destItem may be null, and then it counts as zero everywhere, so every property of the
    /// hovered item shows as a gain. When curItem is null, the method stores the fields and returns
    /// without touching any label or the list.
    /// </summary>
    public void Init(UEIvtrEquip curItem, UEIvtrEquip destItem)
    {
        CurItem = curItem;
        DestItem = destItem;
        if (CurItem == null)
        {
            return;
        }

        // showNoDiff is true here, so equal fight powers still give a line ending in "+0" instead
        // of null.
        if (_fightPoint != null)
            _fightPoint.text = GetCompareString(UEGlobal.GetString("FIGHT_POWER"), curItem.GetFinalFightPower(true),
                                                destItem == null ? 0 : destItem.GetFinalFightPower(), true, true);

        // Clearing first keeps lines from a previously hovered item out of the new list. The
        // scroll view is sized from the count only after the list has been rebuilt.
        mCompProps.Clear();
        AddAllCompareDesc();

        //ScrollView
        if (_scrollView != null)
        {
            _scrollView.Init(mCompProps.Count, OnCreateCellCallback);
            _scrollView.UpdateView();
        }
    }

    /// <summary>
    /// index is a row in mCompProps, so it must stay below the count passed to _scrollView.Init.
    /// </summary>
    private void OnCreateCellCallback(DlgGridCell cell, int index)
    {
        UILabel label = cell.GetCellComponent<UILabel>(0);
        if (label != null)
        {
            label.text = mCompProps[index];
        }
    }

    /// <summary>
    /// Passes showNoDiff as false, so GetCompareString returns null for equal values and that
    /// property gets no row.
    /// </summary>
    private void AddCompareString(string desc, float cur, float dest, bool isInt)
    {
        string diff = GetCompareString(desc, cur, dest, isInt, false);

        if (!string.IsNullOrEmpty(diff))
        {
            mCompProps.Add(diff);
        }
    }
    /// <summary>
    /// Returns an NGUI colour tag, then the description, then the signed difference cur - dest with
    /// at most two decimals. For example, cur 120, dest 100 and isInt true give "[00ff00]" + desc +
    /// "+20". Cur 5, dest 8 and isInt false give "[ff0000]" + desc + "-3%". Non-integer values get
    /// a percent sign, so callers must pass percentages that are already scaled.
    /// </summary>
    private string GetCompareString(string desc, float cur, float dest, bool isInt, bool showNoDiff)
    {
        string color;
        string value;

        float diff = cur - dest;

        if (!showNoDiff && diff == 0.0f)
        {
            return null;
        }

        string diffString = null;
        if (!isInt)
        {
            diffString = diff.ToString("0.##");
        }
        else
        {
            diffString = diff.ToString("0.##");
        }

        // Negative numbers already carry their minus sign from ToString, so only gains and zero
        // need a '+' added. Zero gets no colour tag.
        if (diff > 0)
        {
            color = "[00ff00]";
            value = "+" + diffString;
        }
        else if (diff < 0)
        {
            color = "[ff0000]";
            value = "" + diffString;
        }
        else // == 0
        {
            color = "";
            value = "+" + diffString;
        }

        if (!isInt)
        {
            value += "%";
        }
       
        return color + desc + value;
    }

    /// <summary>
    /// One property key flattened into pairs of values, holding both the int and the float reading
    /// from each item. The side that lacks the key holds zeros.
    /// </summary>
    private class PropCompareStruct
    {
        public string desc;
        public bool isInt;
        public uint type;
        public int curIntValue;
        public int destIntValue;
        public float curFloatValue;
        public float destFloatValue;
    }
    /// <summary>
    /// Two passes build the union of keys. The first pass covers every key of the equipped item: it
    /// takes the description, type and isInt from the equipped property, and uses the hovered value
    /// or zero. The second pass adds each key that only the hovered item has, with the equipped
    /// value set to zero. A key present on both sides is therefore added once.
    /// </summary>
    private void AddAllCompareDesc()
    {
        List<PropCompareStruct> arrayDesc = new List<PropCompareStruct>();

        Dictionary<uint, UEIvtrEquip.AddonProp> dicCur = CurItem.GetAllPropDic(true);
        Dictionary<uint, UEIvtrEquip.AddonProp> dicDest;
        if (DestItem != null)
        {
            dicDest = DestItem.GetAllPropDic(false);
        }
        else
        {
            dicDest = new Dictionary<uint, UEIvtrEquip.AddonProp>();
        }
       
        Dictionary<uint, UEIvtrEquip.AddonProp>.Enumerator iter = dicDest.GetEnumerator();
        while (iter.MoveNext())
        {
            PropCompareStruct propCmp = new PropCompareStruct();
          
            UEIvtrEquip.AddonProp destProp = iter.Current.Value;
            UEIvtrEquip.AddonProp curProp;
            if (dicCur.TryGetValue(iter.Current.Key, out curProp))
            {
                propCmp.desc = destProp.GetPropTypeDesc();
                //描述类型转化
                propCmp.isInt = destProp.isInt;
                propCmp.type = destProp.type;
               
                propCmp.curIntValue = curProp.intValue;
                propCmp.curFloatValue = curProp.floatValue;

                propCmp.destIntValue = destProp.intValue;
                propCmp.destFloatValue = destProp.floatValue;
            }
            else
            {
                propCmp.desc = destProp.GetPropTypeDesc();
                //描述类型转化
                propCmp.isInt = destProp.isInt;
                propCmp.type = destProp.type;

                propCmp.curIntValue = 0;
                propCmp.curFloatValue = 0;

                propCmp.destIntValue = destProp.intValue;
                propCmp.destFloatValue = destProp.floatValue;

            }
            arrayDesc.Add(propCmp);
        }

        iter = dicCur.GetEnumerator();
        while (iter.MoveNext())
        {
            UEIvtrEquip.AddonProp destProp;
            if (!dicDest.TryGetValue(iter.Current.Key, out destProp))
            {
                PropCompareStruct propCmp = new PropCompareStruct();
                UEIvtrEquip.AddonProp curProp = iter.Current.Value;

                propCmp.desc = curProp.GetPropTypeDesc();
                //描述类型转化
                propCmp.isInt = curProp.isInt;
                propCmp.type = curProp.type;

                propCmp.curIntValue = curProp.intValue;
                propCmp.curFloatValue = curProp.floatValue;

                propCmp.destIntValue = 0;
                propCmp.destFloatValue = 0;

                arrayDesc.Add(propCmp);                
            }
        }

        // Turns each entry into a line. Entries of type 57 are skipped. Master or resist types
        // convert their int values with UEGlobal.GetMasterOrResistFloat and display as
        // percentages. Other int properties are compared directly. Float properties are multiplied
        // by 100, so 0.05 against 0.08 prints as -3% in red.
        for (int i = 0; i < arrayDesc.Count; ++i)
        {
            if (arrayDesc[i].type == 57)
            {
                continue;   //过滤属性点
            }
            else if (UEGlobal.IsMasterOrResist((int)arrayDesc[i].type))
            {
                AddCompareString(arrayDesc[i].desc, 
                    UEGlobal.GetMasterOrResistFloat(arrayDesc[i].curIntValue),
                    UEGlobal.GetMasterOrResistFloat(arrayDesc[i].destIntValue),
                    false);
            }
            else
            {
                if (arrayDesc[i].isInt)
                {
                    AddCompareString(arrayDesc[i].desc, arrayDesc[i].curIntValue, arrayDesc[i].destIntValue, true);
                }
                else
                {
                    AddCompareString(arrayDesc[i].desc, arrayDesc[i].curFloatValue * 100, arrayDesc[i].destFloatValue * 100, false);
                }
            }
        }


    }

    public override void OnHide()
    {
        base.OnHide();
    }
    public override void OnShow()
    {
        base.OnShow();
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();
        // The list is dropped on destroy, so Init and the cell callback must not run after this
        // point.
        mCompProps = null;
    }
}
