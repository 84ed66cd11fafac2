/*
 * Shows the observed player's 3D model. UpdateShow creates a demo player from UEObserveMan's info
 * when the UI model may load, adds a UI effect under EffectRoot, then hands the entity to the base
 * Init and hides it. showSkin looks up a demo player by a fixed id and applies the observed skin.
 */
using UnityEngine;

public class DlgObserveDemoPlayer : DlgDemoPlayer {
	public GameObject EffectRoot;
	public string EFFECT_PATH = "Effect&UI&Prefabs&UI_RenWuJiaoXiao";

	public override void OnInit()
	{
		base.OnInit();
		UpdateShow();
	}

	public void UpdateShow()
	{
		if (UEGlobal.CanLoadUIModel(UEConfig.UIModelID.PLAYER_OBSERVE))
		{
			mDemoPlayer = UEGlobal.GetDemoPlayerMan().CreateDemoPlayer(UEObserveMan.Get().Demoinfo);
			if (EffectRoot != null)
			{
				UEGlobal.AddUIEffect(EFFECT_PATH, EffectRoot.transform, null, null);
			}
		}

		if (mDemoPlayer != null && mDemoPlayer.PlayerEntity != null)
		{
			Init(mDemoPlayer.PlayerEntity, false);
			mDemoPlayer.PlayerEntity.Visible = false;
		}
	}

	public override void Close()
	{
		base.Close();
	}

	public void showSkin()
	{
		mDemoPlayer = null;
		if (UEGlobal.GetDemoPlayerMan() != null)
		{
			mDemoPlayer = UEGlobal.GetDemoPlayerMan().GetDemoPlayer(29L);
		}

		if (mDemoPlayer != null && UEObserveMan.Get().Demoinfo != null)
		{
			mDemoPlayer.SetNewSkin(UEObserveMan.Get().Demoinfo.skinId);
		}
	}
}
