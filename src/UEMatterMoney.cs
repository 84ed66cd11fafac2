/*
 * Dropped money, using the shared money model and pick effects from the special-ID config instead
 * of per-tid data. The load handler adds nothing to the base one.
 */
using BelraVex;

public class UEMatterMoney : UEMatter
{
    public UEMatterMoney(UEMatterMan man)
        : base(man)
    {
    }

	/// <summary>
	/// Paths are set only when none was preset and the config exists; otherwise InitModel's
	/// fallback model applies.
	/// </summary>
	public override bool InitDataConfig(uint tid, long mid)
	{
        if (!base.InitDataConfig(tid, mid))
        {
            return false;
        }
        if (string.IsNullOrEmpty(mMatterModelPath))
        {
            SPECIAL_ID_CONFIG scfg = UEDataUtil.GetSpecialIDConfig();
            if (scfg != null)
            {
                mMatterModelPath = UEGlobal.GetDataMan().GetPathByID(scfg.drop_money_model);
                mPickFlyEffectPath = UEGlobal.GetDataMan().GetPathByID(scfg.money_pick_fly_effect);
                PickHitEffectPath = UEGlobal.GetDataMan().GetPathByID(scfg.money_fly_reach_effect);
            }
        }
        return true;
	}

    protected override void OnMatterModelLoaded(BelraVex.UEEntityMessageParam param)
    {
        base.OnMatterModelLoaded(param);
    }
}
