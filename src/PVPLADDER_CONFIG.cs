/*
 * Holds 30 ladder tiers, each with a rank_limit upper bound, daily awards, a rise rate and display
 * data, and answers two queries over them. GetCurIndex finds the tier covering a rank.
 * GetNewHighRankAward sums a payout for climbing across tiers. Both rely on rank_limit rising
 * entry by entry, with each tier covering the range from the previous rank_limit (exclusive) to
 * its own (inclusive), and the first tier starting above 0.
 */
using System.IO;

public class PVPLADDER_CONFIG : DATA_CONFIG
{
	public struct PVPLadderData
	{
		public int rank_limit;                                                //排名区间(取值为[当前条目排名,下一条目的排名)，最后一条目为玩家最低排名10000)
		public int daily_award_cash;                                          //每日领奖的游戏点
		public int daily_award_token;                                         //每日领奖的竞技币
		public float rise_award_cash_rate;                                    //升级所得奖励所占的百分比 (此项仅在rank==0才表示，在大于0，作其他用途)
		public int shadow_id;
      public int prof;                                                      //职业
      public int level;                                                     //等级
      public int fight_value;                                               //战斗力
      public int gender;                                                    //性别
	}

	public PVPLADDER_CONFIG.PVPLadderData[] dataArray = new PVPLADDER_CONFIG.PVPLadderData[30];

	public PVPLADDER_CONFIG()
	{
	}

	public override void load_data(BinaryReader br)
	{
		// Each entry is nine four-byte values, so the table takes 1080 bytes.
		for (int n = 0; n < this.dataArray.Length; ++n)
		{
			this.dataArray[n].rank_limit = br.ReadInt32();
			this.dataArray[n].daily_award_cash = br.ReadInt32();
			this.dataArray[n].daily_award_token = br.ReadInt32();
			this.dataArray[n].rise_award_cash_rate = br.ReadSingle();
			this.dataArray[n].shadow_id = br.ReadInt32();
         this.dataArray[n].prof = br.ReadInt32();
         this.dataArray[n].level = br.ReadInt32();
         this.dataArray[n].fight_value = br.ReadInt32();
         this.dataArray[n].gender = br.ReadInt32();
		}
	}

	/// <summary>
	/// Returns 0 unless newHighRank is smaller than highRank. It finds highRank's tier, then walks
	/// down to newHighRank's tier, adding rank distance times each tier's rise_award_cash_rate.
	/// Example with the first two limits 10 and 100, rates 2.0 and 0.5, and a climb from 50 to 5:
	/// (50-10-1)*0.5 = 19.5, plus (10-5+1)*2.0 = 12, gives 31.5, returned as 31.
	/// </summary>
	public int GetNewHighRankAward(int highRank, int newHighRank)
	{
		if (highRank <= newHighRank || this.dataArray == null)
		{
					return 0;
		}
		float gamePoint = 0.0f;
		int count = this.dataArray.Length;

		if (this.dataArray[count-1].rank_limit < newHighRank)
		{
					return 0;
		}

		for (int i = count-1; i >= 0; i--)
		{
					int min = i == 0 ? 0 : this.dataArray[i-1].rank_limit;
					int max = this.dataArray[i].rank_limit;

					// A highRank beyond the last limit matches at the last tier, which then counts
					// its full width.
					if ((highRank > min && highRank <= max) || highRank > this.dataArray[count-1].rank_limit)
					{
								for (int j = i; j >= 0; j--)
								{
											int curMin = j == 0 ? 0 : this.dataArray[j-1].rank_limit;
											int curMax = this.dataArray[j].rank_limit;
											if (newHighRank > curMin && newHighRank <= curMax)
										{
													if (highRank > curMin && highRank <= curMax)
													{
																float jifen =(highRank - newHighRank) * this.dataArray[j].rise_award_cash_rate;
																gamePoint = jifen > 0 ? (gamePoint+jifen) : gamePoint;
													}
													else
													{
																float jifen = (curMax - newHighRank + 1) * this.dataArray[j].rise_award_cash_rate;
																gamePoint = jifen > 0 ? (gamePoint+jifen) : gamePoint ;
													}
													break;
										}

											if (highRank > curMin && highRank <= curMax)
											{
														float jifen = (highRank - curMin - 1) * this.dataArray[j].rise_award_cash_rate;
														gamePoint = jifen > 0 ? (gamePoint+jifen) : gamePoint ;
											}	
											else 
											{
														float jifen = (curMax - curMin) * this.dataArray[j].rise_award_cash_rate;
														gamePoint = jifen > 0 ? (gamePoint+jifen) : gamePoint ;
											}
								}
								break;
					}
		}

		// Any positive award below one is raised to 1 before the cast truncates.
		if (gamePoint > 0 && gamePoint < 1.0f)
		{
			gamePoint = 1.0f;
		}
		
		return (int)gamePoint;
	}

	/*计算当前竞技排名*/
	public int GetCurIndex(int lv)
	{
		// Returns the first tier whose rank_limit is at least lv: limits 10 and 100 give 1 for 50
		// and 0 for 10. Returns -1 when lv is above every limit.
		for (int n = 0; n < this.dataArray.Length; ++n)
		{
			if (lv <= this.dataArray[n].rank_limit)
			{
				return n;
			}
		}
		return -1;
	}
}
