/*
 * Cell for one summon position that adds fight power, attack, defence and HP labels to the base
 * servant cell.
 */
using UnityEngine;

public class DlgServantPropertyCell : DlgServantCell
{
    public UILabel FightValue;      // 战斗力
    public UILabel Attack;          // 攻击值
    public UILabel Defence;         // 防御力
    public UILabel Hp;              // HP值

    public DlgServantPropertyCell()
    {
    }

    /// <summary>
    /// The base cell is drawn first; then the stat labels, including the inherited level label, are
    /// hidden for an empty slot.
    /// </summary>
    public override void Init(UEHostServant.ServantItem item, bool isLocked)
    {
        base.Init(item, isLocked);
       
        // Visibility depends only on whether there is an item, not on the locked flag.
        FightValue.gameObject.SetActive(item != null);
        Attack.gameObject.SetActive(item != null);
        Defence.gameObject.SetActive(item != null);
        Hp.gameObject.SetActive(item != null);
        LvLabel.gameObject.SetActive(item != null);

        // 一次性显示自身相关属性
        if (item != null)
        {
            FightValue.text = item.GetShowFightPower().ToString();
            Attack.text = item.GetShowAttack().ToString();
            Defence.text = item.GetShowDefence().ToString();
            Hp.text = item.GetShowHP().ToString();
        }
    }
}
