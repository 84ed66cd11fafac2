/*
 * Builds the boss list by pairing config arr_league_boss entries with UI misc LstLeagueBossConf
 * entries by index; bosses beyond the shorter list are skipped. Server boss info is later applied
 * by the same index, and bosses are looked up by boss id.
 */
using LANRAREL;
using LANRAREL.Common;
using System;
using System.Collections.Generic;

public class UELeagueBossMan
{
	private List<UELeagueBoss> mLstBoss;

	/// <summary>
	/// Returns false and leaves the list null when no activity config is loaded.
	/// </summary>
	public bool Init()
	{
		LEAGUE_ACTIVITY_CONFIG leagueActivityConfig = UEDataUtil.GetLeagueActivityConfig();
		if (leagueActivityConfig != null)
		{
			mLstBoss = new List<UELeagueBoss>();
			for (int i = 0; i < leagueActivityConfig.arr_league_boss.Length; i++)
			{
				if (UEGlobal.GetUIMiscConf() != null && UEGlobal.GetUIMiscConf().LstLeagueBossConf != null && i >= 0 && i < UEGlobal.GetUIMiscConf().LstLeagueBossConf.Count)
				{
					UELeagueBoss item = new UELeagueBoss(leagueActivityConfig.arr_league_boss[i], UEGlobal.GetUIMiscConf().LstLeagueBossConf[i]);
					mLstBoss.Add(item);
				}
			}
			return true;
		}
		return false;
	}

	public void Tick(uint deltime)
	{
	}

	public List<UELeagueBoss> GetBossLst()
	{
		return mLstBoss;
	}

	/// <summary>
	/// Infos are matched to bosses by position. Extra infos are ignored, and bosses without an info
	/// keep their previous data.
	/// </summary>
	public void SetLeagueBossInfo(RpcDataVector<LANRAREL.Rpcdata.LeagueBossInfo> boss_infos)
	{
		if (mLstBoss != null)
		{
			for (int i = 0; i < mLstBoss.Count; i++)
			{
				if (mLstBoss[i] != null && i >= 0 && i < boss_infos.Count)
				{
					mLstBoss[i].SetBossInfo((LANRAREL.Rpcdata.LeagueBossInfo)boss_infos[i]);
				}
			}
		}
	}

	/// <summary>
	/// Returns the first boss whose id matches, or null.
	/// </summary>
	public UELeagueBoss GetBoss(uint bossID)
	{
		if (mLstBoss != null)
		{
			for (int i = 0; i < mLstBoss.Count; i++)
			{
				if (mLstBoss[i] != null && mLstBoss[i].GetBossD() == bossID)
				{
					return mLstBoss[i];
				}
			}
		}
		return null;
	}
}
