/*
 * Builds a player model for previews and demos. Init copies the identity, skin, weapon and effect
 * level from a DemoPlayerInfo, then either loads the model or reports completion at once through
 * the stored callback. Once the model loads, the entity is renamed and plays a create-show or
 * stand action, and the callback gets the load parameter. Later, UpdateEquipment records which
 * equipment slots differ from the current ones.
 */
using System;
using UnityEngine;

public class UEDemoPlayer : UEPlayer
{
	protected bool mIsCreateDemo = false;
	protected Action<BelraVex.UEEntityMessageParam> loadedCallBack = null;
	
	public UEDemoPlayer(UEPlayerMan manager) : base(manager)
	{

	}
	
	public void Init(DemoPlayerInfo info, bool isLoadModel = true)
	{
		CID = info.pid;
		Profession = info.profession;
		Gender = info.gender;
		SetNewSkin(info.skinId);

		mIsCreateDemo = info.createrole;
		loadedCallBack = info.loadedCallBack;
		
		// A mask of 1 flags only bit 0 as a pending change, next to the weapon id written below.
		mNewEquipMask = 0x0001;
		mNewEquips[(int)HumanEquipId.HEI_WEAPON] = info.weaponId;
		SetServerEffectLv(info.effectLvl);
		if (ObjTransform != null)
		{
			ObjTransform.gameObject.name = "DemoPlayer_" + Profession + "_" + Gender + "_" + CID;
		}
		if (isLoadModel)
		{
			LoadPlayerModel();
		}
		else
		{
			if (loadedCallBack != null)
			{
				// With no model to load, the callback still runs, with a default parameter.
				loadedCallBack(default(BelraVex.UEEntityMessageParam));
			}
		}
	}

	protected override void OnPlayerModelLoaded(BelraVex.UEEntityMessageParam param)
	{
		base.OnPlayerModelLoaded(param);
		if (param.LoadType == BelraVex.UEMODEL_TYPE.ENTITY
			&& PlayerEntity != null && PlayerEntity.GameObject != null)
		{
			ObjTransform.gameObject.name = "DemoPlayer_" + Profession + "_" + Gender + "_" + CID;
			if (mIsCreateDemo)
			{
				PlayAction(UEPlayerDef.PLAYER_ACTION.ACT_CREATE_SHOW, false);
			}
			else
			{
				PlayStandAction(true, false);
			}
		}
	    // This runs for every load type, not only ENTITY, and whether or not the entity exists.
	    if (loadedCallBack != null)
	    {
            loadedCallBack(param);
	    }
	}

    public bool IsResComplete()
    {
        if (PlayerEntity == null || PlayerEntity.GameObject == null)
        {
            return false;
        }
        return true;
    }

	public void UpdateEquipment(uint[] equips, int effectLvl)
	{
		SetServerEffectLv(effectLvl);

		if (equips == null)
		{
			return;
		}
		mNewEquipMask = 0;
		mNewEquips = new uint[equips.Length];
		for (int key = 0; key < equips.Length; key++)
		{
			if (Equips[key] != equips[key])
			{
				// The bit index wraps at 32, so slot 33 sets bit 1, the same bit as slot 1.
				mNewEquipMask |= (1U << (key & 31));
			}
			mNewEquips[key] = equips[key];
		}
	}

	public override void Release()
	{
		base.Release();
		// Clearing the callback stops any load that finishes after release from calling it.
		loadedCallBack = null;
	}
}
