/*
 * Holds the host character's movement constants, its reputation slot indices and the HostProp stat
 * holder. MOVECMD_INTER_INIT and MOVECMD_INTER_MAX bound the interval between movement packets in
 * UEHostMove. HostProp groups the host's cached attack, defence, speed and regeneration values
 * behind a single initialised flag.
 */
using UnityEngine;

public class UEHostDef
{ 
    public const float MIN_MOVELEN = 0.5f;

    // 控制服务器同步见发包频率，以减少路径寻路时的堵包和数据量
    public const uint MOVECMD_INTER_INIT	= 100;
	public const uint MOVECMD_INTER_MAX		= 500;
    
    /// <summary>
    /// Values are explicit slot numbers rather than consecutive ones, so 59 has no entry here.
    /// </summary>
    public enum ReputationIndex
    {
        PLAYER_REPU_ENGAGED				= 57,	// 参战点，用于减免死亡经验惩罚和掉包率
        PLAYER_REPU_SPREAD				= 58,	// 参与度，任务、战斗参与增减
        PLAYER_REPU_CONTRIBUTION_TOTAL	= 60,	// 贡献度显示
        PLAYER_REPU_CONTRIBUTION		= 61,	// 贡献度
        PLAYER_REPU_ADVENTURE_LEVEL		= 62,	// 江湖历练

    }

	public class HostProp
	{
		//主角修改属性放到这里，以后不用每帧重读一遍道具
		public long exp;
		public int[] hpGen = new int[2];
		public int[] mpGen = new int[2];
		public int[] xpGen = new int[2];

		public int curXP;
		public int maxXP;
		public int luckHealRate;

		public int[] propDmg = new int[ 5 ];
		public int[] propDef = new int[ 5 ];
		public int[] master = new int[ 15 ]; // 55～69
		public int[] resist = new int[ 15 ]; // 100～114

		public float runSpeed;
		public float mountSpeed;
		public float flySpeed;
		public int attack;
		public int armor;
		public int dmgLow;
		public int dmgHigh;
		public int def;
		public int specDamage;
		public int specDefense;

		public float dmgRatio;
		public int critRate;
		public float critDmgRatio;
		public int impairCritRate; //极限一击几率
		public float impairCritDmgRatio; //极限一击暴击度
		public int luckDmgRate;
		public int directDmgRate;

		public int expAddon;
		public int healAddon;
		public int hitVal;

		public int extraDmg;
		public int extraDef;

		//会心效果
		public float dmpRate;
		public float critDmgRate;
		//抗会心效果
		public int deCritRate;
		public float deCritDmgRate;

		/// <summary>
		/// HostProp never sets this itself; it starts false and changes only through the IsInited
		/// setter.
		/// </summary>
		private bool mIsInited = false; //是否初始化

		public bool IsInited
		{
			get { return mIsInited; }
			set { mIsInited = value; }
		}

	}
}
