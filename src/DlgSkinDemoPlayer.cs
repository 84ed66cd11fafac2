/*
 * Skin preview model panel. Init stores the skin id. ChangeGender hides both preview models,
 * clears the effect root, then finds or creates the model for the chosen gender wearing that skin.
 * A model that already exists and is fully loaded only has its skin swapped when it differs.
 * Otherwise a new one is built from the host's profession, first equipped item and effect level,
 * and the effect is added again.
 */
using UnityEngine;

public class DlgSkinDemoPlayer : DlgDemoPlayer
{
    public GameObject EffectRoot;
    public string EFFECT_PATH = "Effect&UI&Prefabs&UI_RenWuJiaoXiao";

    uint mSkinId = 0;

    /// <summary>
    /// Only stores the id; nothing on screen changes until ChangeGender runs.
    /// </summary>
    public void Init(uint skinId)
    {
        mSkinId = skinId;
    }

    public void ChangeGender(int gender)
    {
        UEHostPlayer host = UEGlobal.GetHostPlayer();

        // Both gender preview models are hidden and passed to SetChild before the chosen one is
        // set up.
        UEDemoPlayer dp = UEGlobal.GetDemoPlayerMan() != null ? UEGlobal.GetDemoPlayerMan().GetDemoPlayer(DemoPlayerID.SKIN_PREVIEW_MALE) : null;
        if (dp != null && dp.PlayerEntity != null)
        {
            dp.PlayerEntity.Visible = false;
            if (UEGlobal.GetDemoPlayerMan() != null)
            {
                UEGlobal.GetDemoPlayerMan().SetChild(dp);
            }
        }

        dp = UEGlobal.GetDemoPlayerMan() != null ? UEGlobal.GetDemoPlayerMan().GetDemoPlayer(DemoPlayerID.SKIN_PREVIEW_FEMALE) : null;
        if (dp != null && dp.PlayerEntity != null)
        {
            dp.PlayerEntity.Visible = false;
            if (UEGlobal.GetDemoPlayerMan() != null)
            {
                UEGlobal.GetDemoPlayerMan().SetChild(dp);
            }
        }

        long pid = 0;
        // gender 0 picks id 23; any other value picks 24.
        if (gender == 0)
        {
            pid = 23L;
        }
        else
        {
            pid = 24L;
        }

        UEMonoTools.DestroyAllChildren(EffectRoot);

        if (host != null && UEGlobal.GetDemoPlayerMan() != null)
        {
            mDemoPlayer = UEGlobal.GetDemoPlayerMan().GetDemoPlayer(pid);
            // A missing or incompletely loaded model is rebuilt only when the PLAYER_SKIN UI model
            // may load. Otherwise mDemoPlayer keeps whatever GetDemoPlayer returned, possibly
            // null.
            if (mDemoPlayer == null || !mDemoPlayer.IsResComplete())
            {
                DemoPlayerInfo info = new DemoPlayerInfo();
                info.pid = pid;
                info.gender = gender;
                info.profession = host.Profession;
                info.skinId = mSkinId;
                info.weaponId = host.Equips[0];
                info.effectLvl = host.ServerEffectLvl;

                if (UEGlobal.CanLoadUIModel(UEConfig.UIModelID.PLAYER_SKIN))
                {
                    mDemoPlayer = UEGlobal.GetDemoPlayerMan().CreateDemoPlayer(info);

                    if (EffectRoot != null)
                    {
                        UEGlobal.AddUIEffect(EFFECT_PATH, EffectRoot.transform);
                    }
                }
            }
            else if (mDemoPlayer.SkinID != mSkinId)
            {
                mDemoPlayer.SetNewSkin(mSkinId);
            }

            if (mDemoPlayer != null && mDemoPlayer.PlayerEntity != null)
            {
                // The model is bound to this panel through the base Init and then hidden.
                Init(mDemoPlayer.PlayerEntity, false);
                mDemoPlayer.PlayerEntity.Visible = false;
            }
        }
    }
}
