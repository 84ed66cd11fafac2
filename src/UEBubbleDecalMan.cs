/*
 * A lazily created singleton that owns six bubble pools of 10 decals each and routes every
 * BubbleArg to exactly one of them. Routing tests the type flags in a fixed order, and the first
 * match wins. Release clears every pool and resets the singleton, so the next GetInstance builds
 * fresh pools.
 */
using UnityEngine;

public class UEBubbleDecalMan
{
    public UEBubbleDecalList NumDecalList;
    public UEBubbleDecalList SelfNumDecalList;
    public UEBubbleDecalList CritDecalList;
    public UEBubbleDecalList OtherDecalList;
    public UEBubbleDecalList MoneyDecalList;
    public UEBubbleDecalList BuffDecalList;
    private static UEBubbleDecalMan instance = null;
    public static UEBubbleDecalMan GetInstance()
    {
        if (instance == null)
            instance = new UEBubbleDecalMan();

        return instance;
    }
    private UEBubbleDecalMan()
    {
        NumDecalList = new UEBubbleDecalList(10, UEBubbleDecal.DecalType.num);
        SelfNumDecalList = new UEBubbleDecalList(10, UEBubbleDecal.DecalType.num);
        CritDecalList = new UEBubbleDecalList(10, UEBubbleDecal.DecalType.Crit);
        OtherDecalList = new UEBubbleDecalList(10, UEBubbleDecal.DecalType.other);
        MoneyDecalList = new UEBubbleDecalList(10, UEBubbleDecal.DecalType.money);
        BuffDecalList = new UEBubbleDecalList(10, UEBubbleDecal.DecalType.buff);
    }
    public void ShowBubbleDecal(UEBubbleDecalList.BubbleArg arg)
    {
        // Damage and miss are checked first, so a SKILL_DAMAGE|CRITICAL_STRIKE arg goes to a num
        // list, not CritDecalList. The num list is chosen by whether the source id equals the host
        // player id.
        if ((arg._type & UEBubbleDecalList.BUBBLE_TYPE.BUBBLE_SKILL_DAMAGE) != 0 ||
            (arg._type & UEBubbleDecalList.BUBBLE_TYPE.BUBBLE_HITMISSED) != 0)
        {
            if (arg._idFrom == UEGlobal.GetHostPlayerID())
            {
                NumDecalList.BubbleText(arg);
            }
            else 
            {
                SelfNumDecalList.BubbleText(arg);
            }
        }
        else if ((arg._type & UEBubbleDecalList.BUBBLE_TYPE.BUBBLE_CRITICAL_STRIKE) != 0 ||
            (arg._type & UEBubbleDecalList.BUBBLE_TYPE.BUBBLE_PIERCE) != 0)
        {
            CritDecalList.BubbleText(arg);
        }
        else if ((arg._type & UEBubbleDecalList.BUBBLE_TYPE.BUBBLE_GAIN_MONEY) != 0)
        {
            MoneyDecalList.BubbleText(arg);
        }
        else if ((arg._type & UEBubbleDecalList.BUBBLE_TYPE.BUBBLE_BUFF) != 0 ||
            (arg._type & UEBubbleDecalList.BUBBLE_TYPE.BUBBLE_HEAL) != 0)
        {
            BuffDecalList.BubbleText(arg);
        }
        else
        {
            // Anything that matches none of the flags above, such as exp or warnings, goes to
            // OtherDecalList.
            OtherDecalList.BubbleText(arg);
        }
    }

    public void Release()
    {
        NumDecalList.Clear();
        NumDecalList = null;
        SelfNumDecalList.Clear();
        SelfNumDecalList = null;
        CritDecalList.Clear();
        CritDecalList = null;
        OtherDecalList.Clear();
        OtherDecalList = null;
        MoneyDecalList.Clear();
        MoneyDecalList = null;
        BuffDecalList.Clear();
        BuffDecalList = null;

        // Only the pools are cleared here; the static UEBubbleDecal.DecalRoot is not destroyed.
        instance = null;
    }
}
