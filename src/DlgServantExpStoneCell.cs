/*
 * Wraps a DlgServantCell inside a scroll cell for the experience stone panel: Init hands the
 * servant to the inner cell, UpdateItemContent redraws it, and PlayEffect plays the add-experience
 * or level-up feedback at EffectNode.
 */
using UnityEngine;

public class DlgServantExpStoneCell : DlgScrollCell {
    public DlgServantCell ServantInfo;
    public Transform EffectNode;


    public UEHostServant.ServantItem Item;
   
    public string AddExpEffectPath = "Effect&UI&Prefabs&UI_DianJin_Lan_BaoGuang";
    public string LevelUpEffectPath = "Effect&UI&Prefabs&UI_DianJin_Jin_BaoGuang";

    public void Init(UEHostServant.ServantItem servantItem)
    {
        Item = servantItem;
        // A null item leaves the inner cell showing whatever it showed before.
        if (Item == null)
        {
            return;
        }

        if (ServantInfo != null)
        {
            // The parameterless Init runs first, then Init(Item) fills the cell as an unlocked
            // slot.
            ServantInfo.Init();
            ServantInfo.Init(Item);
        }
    }

    public void UpdateItemContent()
    {
        if(ServantInfo != null)
        {
            ServantInfo.SetItemContent();
        }
    }

    public void PlayEffect(bool isLevelUp)
    {
        // A level-up also posts a success notice. A plain experience gain plays only its own
        // effect.
        if (isLevelUp)
        {
            UEGlobal.ShowNotify(UEGlobal.GetString("SERVANT_UPGRADE_LEVEL"), DlgTipMan.MessageType.SUCCES);
            UEGlobal.AddUIEffect(LevelUpEffectPath, EffectNode);
        }

        else
        {
            UEGlobal.AddUIEffect(AddExpEffectPath, EffectNode);
        }
    }
}
