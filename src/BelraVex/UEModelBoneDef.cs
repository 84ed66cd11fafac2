/*
 * String constants for hanger names, bone and hang point names, name prefixes and animation
 * suffixes used by the model attach code, plus a table of display labels for the two hand hangers.
 */
using System.Collections.Generic;
using UnityEngine;

namespace BelraVex
{
	public class UEModelBoneDef
	{
		//引擎默认的挂载位置
		public const string LeftHandHanger		= "LeftHand";
		public const string RightHandHanger		= "RightHand";
		public const string RideHanger			= "Rider";		// 坐骑
		public const string StandHanger			= "Stander";
		public const string HugHanger			= "Hug";
		public const string WingHanger			= "Wing";
		public const string LookPoint			= "LOOK";

        /// <summary>
        /// Only the left and right hand hangers have labels, so a lookup of any other hanger name
        /// finds nothing.
        /// </summary>
        public static readonly Dictionary<string, string> AttachHangerDic = new Dictionary<string, string>()
        {
            {LeftHandHanger, "左手武器"},
            {RightHandHanger, "右手武器"},
        };

		public const string NAME				= "NAME";
		public const string CENTROID			= "Bip001";
		public const string HEAD				= "Bip001 Head";
		public const string FOOT				= "Bip001 Footsteps";

		/// <summary>
		/// The HH_ and CC_ prefixes mark parent-side and child-side hang points, as in
		/// HHRightHandWeapon and CCWeapon below.
		/// </summary>
		public const string PrefixHH			= "HH_";
		public const string PrefixCC			= "CC_";
		public const string PrefixBJ			= "BJ_";
        public const string RangeBJ = "RangeBJ";

		public const string HHLeftHandWeapon	= "HH_LeftHandWeapon";
		/// <summary>
		/// UEModelAttach.ResetFloatTrans uses this as the default float parent when FollowType is
		/// not FLOAT.
		/// </summary>
		public const string HHRightHandWeapon	= "HH_RightHandWeapon";
		public const string HHLeftBackWeapon	= "HH_LeftBack";
		public const string HHRightBackWeapon	= "HH_RightBack";
        public const string HHBackDunPai  = "HH_Back_DunPai";
        
        public const string HHHead = "HH_tou";
		public const string HHRide				= "HH_Ride";		// 坐骑
        public const string HHStand = "HH_Stand";
        public const string HHShenti = "HH_shenti";
        public const string HHBind = "HH_Bind";
        public const string HHFuKong = "HH_FuKong004";
		public const string CCWeapon			= "CC_Weapon";
        public const string CCBaseWeapon = "CC_Base";
        public const string CCEffectWeapon = "HH_Tip";
        
		/// <summary>
		/// Holds the same string as CCBaseWeapon, so comparisons by value treat the two constants
		/// alike.
		/// </summary>
		public const string CCWeaponBase		= "CC_Base";
		public const string CCDunPai			= "HH_Base_DunPai";
		public const string CCRide				= "CC_Ride";
		/// <summary>
		/// UEModelAttach.ChangeAttacherHangPoint compares the last parent hang point against this
		/// value before rebinding for SURROUND.
		/// </summary>
		public const string CCStand				= "CC_Stand";
        public const string CCBind = "CC_Bind";
        public const string CCSpine = "CC_Spine";

		public const string AnimJJExt			= "_JJ";
		public const string AnimFZExt			= "_FZ";
		public const string AnimSJQExt			= "_SJQ";
		public const string AnimSJExt			= "_SJ";
		public const string AnimGJExt			= "_GJ";
		public const string AnimTYExt			= "_TY";

        public const string HHBrideRide = "HH_BrideRide";
        public const string HHGroomRide = "HH_GroomRide";
	}
}
