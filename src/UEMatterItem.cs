/*
 * Dropped items whose model and effects are chosen from item tid and quality. InitDataConfig picks
 * the drop model and four quality-indexed effect paths, and OnMatterModelLoaded attaches the born
 * and show effects once the model is ready.
 */
using BelraVex;
public class UEMatterItem : UEMatter
{
    public UEMatterItem(UEMatterMan man)
        : base(man)
    {

    }

	/// <summary>
	/// Fails when the data manager or special-ID config is missing. Paths are filled only when no
	/// model path was set. Quality is clamped to 0..5 before indexing the four arrays, so 7 becomes
	/// 5 and -1 becomes 0, and each array needs at least six entries.
	/// </summary>
	public override bool InitDataConfig(uint tid, long mid)
	{
        if (!base.InitDataConfig(tid, mid))
        {
            return false;
        }
        DataMan tDataMan = UEGlobal.GetDataMan();
        SPECIAL_ID_CONFIG scfg = UEDataUtil.GetSpecialIDConfig();
        if (tDataMan == null || scfg == null)
        {
            return false;
        }
        if (string.IsNullOrEmpty(mMatterModelPath))
        {
            mMatterModelPath = UEDataUtil.GetDropModel(tid);

            int quality = UEDataUtil.GetItemQuality(tid);
            UEMathUtil.Clamp(ref quality, 0, 5);
            mBornEffectPath = tDataMan.GetPathByID(scfg.quality_matter_born_effect[quality]);
            mShowEffectPath = tDataMan.GetPathByID(scfg.quality_matter_show_effect[quality]);
            mPickFlyEffectPath = tDataMan.GetPathByID(scfg.quality_pick_fly_effect[quality]);
            PickHitEffectPath = tDataMan.GetPathByID(scfg.quality_pick_hit_effect[quality]);
        }
        return true;
	}

    /// <summary>
    /// The load checks are repeated because the base handler returns without reporting whether it
    /// ran. Empty effect paths are skipped.
    /// </summary>
    protected override void OnMatterModelLoaded(BelraVex.UEEntityMessageParam param)
    {
        base.OnMatterModelLoaded(param);
        if (!param.IsAllLoaded)
        {
            return;
        }
        if (mMatterEntity == null)
        {
            return;
        }

        if (!string.IsNullOrEmpty(mBornEffectPath))
        {
            BelraVex.EffectParam tParam = new BelraVex.EffectParam();
            tParam.Name = mBornEffectPath;
            tParam.CanRelease = true;
            tParam.StayType = ASSET_STAY_TYPE.SCENE_LIEF;
            UEGlobal.AddEntityEffect(mMatterEntity, tParam);
        }
        if (!string.IsNullOrEmpty(mShowEffectPath))
        {
            BelraVex.EffectParam tParam = new BelraVex.EffectParam();
            tParam.Name = mShowEffectPath;
            tParam.CanRelease = true;
            tParam.StayType = ASSET_STAY_TYPE.SCENE_LIEF;
            UEGlobal.AddEntityEffect(mMatterEntity, tParam);
        }
    }
}
