/*
 * Prepares the 3D figure for the equipment show panel by reusing the manager's cached
 * equipment-show demo player. When that player is missing or its resources are incomplete, a new
 * one is built, dressed from the host player's gender, profession, skin, weapon and effect level.
 * The new figure and the UI effect under EffectRoot are created only when CanLoadUIModel allows
 * the equipment demo model. Any resulting entity is passed to Init and then hidden.
 */
using UnityEngine;

/// <summary>
/// 装备演示层界面
/// </summary>
public class DlgEquipDemoPlayer : DlgDemoPlayer
{
    public GameObject EffectRoot;
    public string EFFECT_PATH = "Effect&UI&Prefabs&UI_RenWuJiaoXiao";

    public override void OnInit()
    {
        base.OnInit();
        UEHostPlayer loginPlayer = UEGlobal.GetHostPlayer();
        if (loginPlayer != null && UEGlobal.GetDemoPlayerMan() != null)
        {
            mDemoPlayer = UEGlobal.GetDemoPlayerMan().GetDemoPlayer(DemoPlayerID.EQUIP_SHOW_DEMO);
            if (mDemoPlayer == null || !mDemoPlayer.IsResComplete())
            {
                DemoPlayerInfo npcInfo = new DemoPlayerInfo();
                npcInfo.pid = 22L;
                npcInfo.gender = loginPlayer.Gender;
                npcInfo.profession = loginPlayer.Profession;
                npcInfo.skinId = loginPlayer.SkinID;
                npcInfo.weaponId = loginPlayer.Equips[(int)EQUIPMENT_SLOT.WEAPON];
                npcInfo.effectLvl = loginPlayer.ServerEffectLvl;

                if (UEGlobal.CanLoadUIModel(UEConfig.UIModelID.PLAYER_EQUIP_DEMO))
                {
                    mDemoPlayer = UEGlobal.GetDemoPlayerMan().CreateDemoPlayer(npcInfo);

                    if (EffectRoot != null)
                    {
                        UEGlobal.AddUIEffect(EFFECT_PATH, EffectRoot.transform);
                    }
                }
            }

            if (mDemoPlayer != null && mDemoPlayer.PlayerEntity != null)
            {
                Init(mDemoPlayer.PlayerEntity, false);
                mDemoPlayer.PlayerEntity.Visible = false;
            }
        }
    }
}
