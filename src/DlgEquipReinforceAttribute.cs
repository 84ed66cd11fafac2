/*
 * Shows one equipment reinforce attribute in three labels (the base value, the current bonus and
 * the next-level bonus) and animates the current bonus counting toward a new value after a
 * reinforce. SetInfo must run first. It picks the bonus format string and the attribute type that
 * AddReinforceNum, SetNextAttribute and Tick reuse, and it records the starting bonus.
 * AddReinforceNum then turns that bonus into the start value, computes the new target and a step
 * size, and restarts the delay. Tick, called repeatedly by its owner, waits half a second and then
 * walks the start values toward the target, writing each step to the label.
 */
using UnityEngine;

public class DlgEquipReinforceAttribute
{
    public GameObject _attributeCon;
    public UILabel _attriBaseLabel;
    public UILabel _attriAddCurrLabel;
    public UILabel _attriNextLabel;

    /// <summary>
    /// Position that ResetAttriNextLabel puts the next-level label back to.
    /// </summary>
    public Vector3 nextLabelPos = new Vector3();

    /// <summary>
    /// COUNT matches no case in the switches, so until SetInfo sets a real type, AddReinforceNum
    /// leaves the targets as they are and SetNextAttribute writes nothing for a non-zero ratio.
    /// </summary>
    public DlgEquipReinforce.REINFORCE_TYPE _reinforceType = DlgEquipReinforce.REINFORCE_TYPE.COUNT;

    /// <summary>
    /// Tick clears this once the animated values reach their targets; nothing in this class sets it
    /// to true.
    /// </summary>
    public bool _needTick = false;
    /// <summary>
    /// Seconds that Tick waits after each AddReinforceNum before taking the first step.
    /// </summary>
    private float tickDelay = 0.5f;
    private string addStr = string.Empty;            // 加成（写成变量，可以方便控制“我的装备加成”和“身上的装备加成”）
    #region data
    /// <summary>
    /// Amount added to the start values on each Tick step; AddReinforceNum recomputes it and never
    /// leaves it at zero.
    /// </summary>
    public int _tickLength = 0;
    private float currentDelay;
    private int oldAttriNum1;                         // 强化前的属性数值
    private int oldAttriNum2;                         // 强化前的属性数值
    private int currenAttritNum1;                     // 强化后的属性加成数值
    private int currenAttritNum2;                     // 强化后的属性加成数值
    #endregion
    /// <summary>
    /// Fills all three labels from the base property scaled by ratio (current) and nextRatio
    /// (next), and stores the current bonus as the baseline for the next count-up. DMAGE uses two
    /// numbers, damageMin and damageMax. With SelIndex 0 the base label shows both and the ADD1
    /// format is used; otherwise the base label shows damageMin only. Only the DMAGE case writes
    /// currenAttritNum2.
    /// </summary>
    public void SetInfo(UEIvtrEquip.ENHANCE_PROPERTY equipProp, DlgEquipReinforce.REINFORCE_TYPE type, float ratio, float nextRatio,int  SelIndex)
    {
        _attributeCon.SetActive(true);
        _reinforceType = type;

        if (type == DlgEquipReinforce.REINFORCE_TYPE.DMAGE && SelIndex == 0)
        {
            addStr = UEGlobal.GetString("EQUIP_REINFORCE_ADD1");
        }
        else
        {
            addStr = UEGlobal.GetString("EQUIP_REINFORCE_ADD");
        }
       switch (type)
        {
            
            case DlgEquipReinforce.REINFORCE_TYPE.DEFENCE:
                _attriBaseLabel.text = string.Format(UEGlobal.GetString("EQUIP_REINFORCE_DEFINE"), equipProp.defence);
                _attriAddCurrLabel.text = string.Format(addStr, BelraVex.UEMathUtil.Ceil(equipProp.defence * ratio));
                _attriNextLabel.text = string.Format(addStr, BelraVex.UEMathUtil.Ceil(equipProp.defence * nextRatio));
                currenAttritNum1 = BelraVex.UEMathUtil.Ceil(equipProp.defence * ratio);
                break;
            case DlgEquipReinforce.REINFORCE_TYPE.HP:
                _attriBaseLabel.text = string.Format(UEGlobal.GetString("EQUIP_REINFORCE_HP"), equipProp.hpAdded);
                _attriAddCurrLabel.text = string.Format(addStr, BelraVex.UEMathUtil.Ceil(equipProp.hpAdded * ratio));
                _attriNextLabel.text = string.Format(addStr, BelraVex.UEMathUtil.Ceil(equipProp.hpAdded * nextRatio));
                currenAttritNum1 = BelraVex.UEMathUtil.Ceil(equipProp.hpAdded * ratio);
                break;
            case DlgEquipReinforce.REINFORCE_TYPE.HIT:
                _attriBaseLabel.text = string.Format(UEGlobal.GetString("EQUIP_REINFORCE_HIT"), equipProp.hit);
                _attriAddCurrLabel.text = string.Format(addStr, BelraVex.UEMathUtil.Ceil(equipProp.hit * ratio));
                _attriNextLabel.text = string.Format(addStr, BelraVex.UEMathUtil.Ceil(equipProp.hit * nextRatio));
                currenAttritNum1 = BelraVex.UEMathUtil.Ceil(equipProp.hit * ratio);
                break;
            case DlgEquipReinforce.REINFORCE_TYPE.DODGE:
                _attriBaseLabel.text = string.Format(UEGlobal.GetString("EQUIP_REINFORCE_DODGE"), equipProp.dodge);
                _attriAddCurrLabel.text = string.Format(addStr, BelraVex.UEMathUtil.Ceil(equipProp.dodge * ratio));
                _attriNextLabel.text = string.Format(addStr, BelraVex.UEMathUtil.Ceil(equipProp.dodge * nextRatio));
                currenAttritNum1 = BelraVex.UEMathUtil.Ceil(equipProp.dodge * ratio);
                break;
            case DlgEquipReinforce.REINFORCE_TYPE.DMAGE:
                if (SelIndex == 0)
                {
                    _attriBaseLabel.text = string.Format(UEGlobal.GetString("EQUIP_REINFORCE_ATTACK"), equipProp.damageMin, equipProp.damageMax);
                }
                else
                {
                    _attriBaseLabel.text = string.Format(UEGlobal.GetString("EQUIP_REINFORCE_ATTACK1"), equipProp.damageMin);
                }
                _attriAddCurrLabel.text = string.Format(addStr, BelraVex.UEMathUtil.Ceil(equipProp.damageMin * ratio), BelraVex.UEMathUtil.Ceil(equipProp.damageMax * ratio));
                _attriNextLabel.text = string.Format(addStr, BelraVex.UEMathUtil.Ceil(equipProp.damageMin * nextRatio), BelraVex.UEMathUtil.Ceil(equipProp.damageMax * nextRatio));
                currenAttritNum1 = BelraVex.UEMathUtil.Ceil(equipProp.damageMin * ratio);
                currenAttritNum2 = BelraVex.UEMathUtil.Ceil(equipProp.damageMax * ratio);
                break;         
        }

        // A zero next ratio replaces the next label written in the switch with placeholders, two
        // for DMAGE because its format takes two arguments.
        if (nextRatio == 0)
        {
            if (type == DlgEquipReinforce.REINFORCE_TYPE.DMAGE)
            {
                _attriNextLabel.text = string.Format(addStr,"--","--");
            }
            else
            {
                _attriNextLabel.text = string.Format(addStr,"--");
            }
        }
    }
    /// <summary>
    /// Starts the count-up: the bonus stored last becomes the start and the bonus at the new ratio
    /// becomes the target. The step is a twentieth of the single-value or damageMin gap, using
    /// integer division. For example, 100 to 150 gives 50 / 20 = 2, so 25 steps. A gap under 20
    /// gives 0, which is raised to 1. A falling bonus gives a step of 1 or less, and Tick then
    /// jumps straight to the target on its first step.
    /// </summary>
    public void AddReinforceNum(UEIvtrEquip.ENHANCE_PROPERTY equipProp, float ratio)
    {
        oldAttriNum1 = currenAttritNum1;
        oldAttriNum2 = currenAttritNum2;

        switch (_reinforceType)
        {
            case DlgEquipReinforce.REINFORCE_TYPE.DEFENCE:                
                currenAttritNum1 = BelraVex.UEMathUtil.Ceil(equipProp.defence * ratio);
                break;
            case DlgEquipReinforce.REINFORCE_TYPE.HP:               
                currenAttritNum1 = BelraVex.UEMathUtil.Ceil(equipProp.hpAdded * ratio);
                break;
            case DlgEquipReinforce.REINFORCE_TYPE.HIT:                
                currenAttritNum1 = BelraVex.UEMathUtil.Ceil(equipProp.hit * ratio);
                break;
            case DlgEquipReinforce.REINFORCE_TYPE.DODGE:               
                currenAttritNum1 = BelraVex.UEMathUtil.Ceil(equipProp.dodge * ratio);
                break;
            case DlgEquipReinforce.REINFORCE_TYPE.DMAGE:               
                currenAttritNum1 = BelraVex.UEMathUtil.Ceil(equipProp.damageMin * ratio);
                currenAttritNum2 = BelraVex.UEMathUtil.Ceil(equipProp.damageMax * ratio);
                break;               
        }

        // damageMax also moves by this step, even though only the damageMin gap sets it.
        _tickLength = (currenAttritNum1 - oldAttriNum1) / 20;
        if (_tickLength == 0)
        {
            _tickLength = 1;
        }

        // Resetting to zero makes Tick wait the full tickDelay again before the first step.
        currentDelay = 0;
    }

    /// <summary>
    /// Rewrites only the next-level label, for the type stored by SetInfo and in its format; a zero
    /// ratio shows placeholders and returns early.
    /// </summary>
    public void SetNextAttribute(UEIvtrEquip.ENHANCE_PROPERTY equipProp, float nextRatio)
    {
        if(nextRatio==0)
        {
            if(_reinforceType==DlgEquipReinforce.REINFORCE_TYPE.DMAGE)
            {
                _attriNextLabel.text = string.Format(addStr, "--", "--");
            }
            else
            {
                _attriNextLabel.text = string.Format(addStr, "--");
            }
            return;
        }

        switch (_reinforceType)
        {
            case DlgEquipReinforce.REINFORCE_TYPE.DEFENCE:
                _attriNextLabel.text = string.Format(addStr, BelraVex.UEMathUtil.Ceil(equipProp.defence * nextRatio));
                break;
            case DlgEquipReinforce.REINFORCE_TYPE.HP:
                _attriNextLabel.text = string.Format(addStr, BelraVex.UEMathUtil.Ceil(equipProp.hpAdded * nextRatio));
                break;
            case DlgEquipReinforce.REINFORCE_TYPE.HIT:
                _attriNextLabel.text = string.Format(addStr, BelraVex.UEMathUtil.Ceil(equipProp.hit * nextRatio));
                break;
            case DlgEquipReinforce.REINFORCE_TYPE.DODGE:
                _attriNextLabel.text = string.Format(addStr, BelraVex.UEMathUtil.Ceil(equipProp.dodge * nextRatio));
                break;
            case DlgEquipReinforce.REINFORCE_TYPE.DMAGE:
                _attriNextLabel.text = string.Format(addStr, BelraVex.UEMathUtil.Ceil(equipProp.damageMin * nextRatio), BelraVex.UEMathUtil.Ceil(equipProp.damageMax * nextRatio));
                break;          
        }
    }
    /// <summary>
    /// Each call first adds frame time until currentDelay reaches tickDelay; after that, every call
    /// is one step. Once the values equal their targets it clears _needTick and changes nothing
    /// more.
    /// </summary>
    public void Tick()
    {
        if (currentDelay < tickDelay)
        {
            currentDelay += Time.deltaTime;
            return;
        }
        if(_reinforceType == DlgEquipReinforce.REINFORCE_TYPE.DMAGE)
        {
           // Both values must match to finish; one that arrives early stays clamped while the
           // other keeps stepping.
           if(oldAttriNum1==currenAttritNum1 && oldAttriNum2==currenAttritNum2)
            {
                _needTick = false;
                return;
            }
            if(oldAttriNum1<currenAttritNum1)
            {
                oldAttriNum1 += _tickLength;
            }
            if(oldAttriNum2 < currenAttritNum2)
            {
                oldAttriNum2 += _tickLength;
            }
            // Clamping after the step stops overshoot: 148 plus a step of 5 would give 153, past a
            // target of 150, so 150 is shown.
            if (oldAttriNum1 > currenAttritNum1)
            {
                oldAttriNum1 =currenAttritNum1 ;
            }
            if (oldAttriNum2 > currenAttritNum2)
            {
                oldAttriNum2 = currenAttritNum2;
            }
            _attriAddCurrLabel.text = string.Format(addStr, oldAttriNum1, oldAttriNum2);
        }
        else
        {
            if (oldAttriNum1 == currenAttritNum1)
            {
                _needTick = false;
                return;
            }
            if (oldAttriNum1 < currenAttritNum1)
            {
                oldAttriNum1+= _tickLength;
            }
            if (oldAttriNum1 > currenAttritNum1)
            {
                oldAttriNum1 = currenAttritNum1;
            }
            _attriAddCurrLabel.text = string.Format(addStr, oldAttriNum1);
        }
    }

    /// <summary>
    /// Puts the next-level label back at nextLabelPos with full opacity, undoing any move or fade
    /// applied to it elsewhere.
    /// </summary>
    public void ResetAttriNextLabel()
    {
        _attriNextLabel.transform.localPosition = nextLabelPos;
        _attriNextLabel.alpha = 1;
    }
}
