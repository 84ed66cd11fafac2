/*
 * Provides helpers for objects: playing or queuing an entity action, choosing a skill target
 * position, loading the enemy faction config, pushing buff shader flags onto loaded entities, and
 * reporting damage to the hit object and the fight chat channel. The comparer classes order object
 * arrays for display and selection. QuickSort always calls Prepare first, then either lets the
 * comparer bucket-sort the range itself when DoHaveSimpleSort is true, or runs a pivot quicksort
 * driven by Compare. The NPC and player comparers keep their buckets in static lists, so every
 * sort pass reuses and overwrites them.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using BelraVex;

public class UEObjectUtil
{
    /// <summary>
    /// Shared comparer instances for QuickSort; Prepare resets their per-pass data, so a pass on
    /// one comparer has to finish before the next one starts.
    /// </summary>
    static public NPCVisibleCompare npcVisibleComparer = new NPCVisibleCompare();
    static public PlayerVisibleCompare playerVisibleComparer = new PlayerVisibleCompare();
    static public ObjDistanceCompare objDistanceComparer = new ObjDistanceCompare();

    /// <summary>
    /// A null entity is ignored; queue chooses QueueAction over PlayAction.
    /// </summary>
    static public void EntityPlayQueueAction(UEActorEntity entity, UEActionParam param, bool queue = false)
    {
        if (entity == null) return;
        if (queue)
        {
            entity.QueueAction(param);
        }
        else
        {
            entity.PlayAction(param);
        }
    }

	/// <summary>
	/// 获取对象位置作为技能目标对象
	/// </summary>
    static public Vector3 GetObjPosAsSkillTarget(long idObj)
    {
        UEObject obj = UEGlobal.GetObject(idObj);
        if (obj == null) return UEGlobal.INVALID_POS;
        // The host player answers with GetPos and every other object with GetServerPos; an unknown
        // id gives INVALID_POS.
        return obj.IsHostPlayer() ? obj.GetPos() : obj.GetServerPos();
    }

    /// <summary>
    /// 获取敌对阵营的配置
    /// </summary> 
	static public ENEMY_FACTION_CONFIG GetEnemyFactionConfig()
    {
        // Returns null when the special-id config is missing or its enemy_faction_conf_id is 0.
        // Otherwise the record with that id is fetched from the data manager and cast, and the
        // data type it reports is discarded.
        SPECIAL_ID_CONFIG sic = UEDataUtil.GetSpecialIDConfig();
        if (sic != null)
        {
            if (sic.enemy_faction_conf_id != 0)
            {
                DATA_TYPE dataType = DATA_TYPE.DT_MAX;
                return (ENEMY_FACTION_CONFIG)(UEGlobal.GetDataMan().GetData(sic.enemy_faction_conf_id, ID_SPACE.ID_SPACE_CONFIG, out dataType));
            }
        }
        
        return null;
    }

    /// <summary>
    /// Folds the visual ids into six flags, then sets every flag on the targets, so an effect
    /// absent from the list is switched off rather than left as it was. Ids with no UEBuffVisual
    /// entry, and shader types without a case, add nothing.
    /// </summary>
    static public void SetMatEffect(List<Byte> buffVisuallst, UEObject obj)
    {
        if(obj == null )return;

        bool bTransparent	= false;
        bool bChill			= false;
        bool bShield		= false;
        bool bImmune	    = false;
        bool bReflectDamage = false;
        bool bblink			= false;

        for (int i = 0; i < buffVisuallst.Count; i++)
        {
            UEBuffVisual visual = UEBuffVisualConfig.GetBuffVisualById(buffVisuallst[i]);
            if (visual == null) continue;

            switch (visual.shaderType)
            {
                case BuffVisualShaderType.TRANSPARENT:
                    {
                        bTransparent	= true;
                    } 
                    break;
                case BuffVisualShaderType.CHILL:
                    {
                        bChill	= true;
                    }
                    break;
                case BuffVisualShaderType.SHIELD:
                    {
                        bShield	= true;
                    }
                    break;
                case BuffVisualShaderType.IMMUNE:
                    {
                        bImmune	= true;
                    }
                    break;
                case BuffVisualShaderType.REFLECT_DAMAGE:
                    {
                        bReflectDamage = true;
                    }
                    break;
                case BuffVisualShaderType.BLINK:
                    {
                        bblink	= true;
                    }
                    break;
            }
        }

        // A player may carry a main, mount, changed-form and path-move entity. Each one that
        // exists and is loaded gets the same flags; entities not yet loaded are skipped in this
        // call.
        if (obj is UEPlayer)
        {
            UEPlayer player = obj as UEPlayer;
            //主
            if (player.PlayerEntity != null && player.PlayerEntity.IsLoaded())
            {
                player.PlayerEntity.Transparent(bTransparent);
                player.PlayerEntity.Chill(bChill);
                player.PlayerEntity.Shield(bShield);
                player.PlayerEntity.Immune(bImmune);
                player.PlayerEntity.ReflectDamage(bReflectDamage);
                player.PlayerEntity.Blink(bblink);
            }

            //坐骑
            if (player.MountEntity != null && player.MountEntity.IsLoaded())
            {
                player.MountEntity.Transparent(bTransparent);
                player.MountEntity.Chill(bChill);
                player.MountEntity.Shield(bShield);
                player.MountEntity.Immune(bImmune);
                player.MountEntity.ReflectDamage(bReflectDamage);
                player.MountEntity.Blink(bblink);
            }

            //切换外形
            if (player.ChangedEntity != null && player.ChangedEntity.IsLoaded())
            {
                player.ChangedEntity.Transparent(bTransparent);
                player.ChangedEntity.Chill(bChill);
                player.ChangedEntity.Shield(bShield);
                player.ChangedEntity.Immune(bImmune);
                player.ChangedEntity.ReflectDamage(bReflectDamage);
                player.ChangedEntity.Blink(bblink);
            }


            // 寻路表现模型
            if (player.PathMoveEntity != null && player.PathMoveEntity.IsLoaded())
            {
                player.PathMoveEntity.Transparent(bTransparent);
                player.PathMoveEntity.Chill(bChill);
                player.PathMoveEntity.Shield(bShield);
                player.PathMoveEntity.Immune(bImmune);
                player.PathMoveEntity.ReflectDamage(bReflectDamage);
                player.PathMoveEntity.Blink(bblink);
            }

        }
        else
        {
            // Other objects receive the flags on their active entity only; if there is none,
            // nothing changes.
            UEActorEntity entity = obj.GetActiveEntity();
            if (entity == null)
                return;

            entity.Transparent(bTransparent);
            entity.Chill(bChill);
            entity.Shield(bShield);
            entity.Immune(bImmune);
            entity.ReflectDamage(bReflectDamage);
            entity.Blink(bblink);
        }

    }


    /// <summary>
    /// When DoHaveSimpleSort is true, QuickSort calls Sort instead of the Compare-based quicksort.
    /// This base Sort leaves the array unchanged, and this base Compare ranks everything equal.
    /// </summary>
    public class CompareBase
    {
        public bool DoHaveSimpleSort = true;

        public virtual void Prepare()
        {

        }

        public virtual void Sort(object[] array, int startIndex, int length)
        {

        }

        public virtual int Compare(object x, object y)
        {
            return 0;
        }
    }


	/// <summary>
	/// NPC选中顺序比较
	/// </summary>
    public class NPCVisibleCompare : CompareBase
    {
        /// <summary>
        /// Captured by Prepare. A null value is treated as having no selection or no interaction.
        /// </summary>
        private UEHostPlayer host;
        private UEHostInteratorMan interman;

        /// <summary>
        /// These buckets are static and shared by every instance; Prepare clears them before each
        /// pass.
        /// </summary>
        private static List<UENPC> bossList = new List<UENPC>();
        private static List<UENPC> interList = new List<UENPC>();
        private static List<UENPC> taskList = new List<UENPC>();
        private static List<UENPC> otherList = new List<UENPC>();
        public override void Prepare()
        {
            host = UEGlobal.GetHostPlayer();
            interman = UEGlobal.GetHostInteratorMan();

            bossList.Clear();
            interList.Clear();
            taskList.Clear();
            otherList.Clear();
        }

        public override void Sort(object[] array, int startIndex, int length)
        {
            // From startIndex, Sort writes in order: the first NPC whose NID equals the host's
            // selected target, then bosses, then host interactors, then everything else. Each
            // bucket is ordered by DistToHostH.
            UENPC selectNpc = null;

            for (int i = startIndex; i < startIndex + length; i++)
            {
                UENPC npc = array[i] as UENPC;
                if (npc == null)
                    continue;

                // Only the first match is lifted out; a later NPC with the same id falls into a
                // bucket.
                if (selectNpc == null && host != null && npc.NID == host.GetSelTarget())
                {
                    selectNpc = npc;
                    continue;
                }

                int index = 0;
                if (npc.IsBoss())
                {
                    // 这里不插入，由于是按距离排序的，这里的循序保证了距离排序
                    index = 0;
                    // Insertion keeps the bucket ascending: the new NPC goes before the first
                    // entry that is strictly farther, so equal distances keep their input order.
                    // Example: with distances [3, 7], a new 5 stops the scan at index 1, giving
                    // [3, 5, 7].
                    for (; index < bossList.Count; ++index)
                    {
                        if (npc.DistToHostH < bossList[index].DistToHostH)
                            break;
                    }
                    bossList.Insert(index, npc);
                }
                else if (interman != null && interman.IsHostInterator(npc.NID))
                {
                    // 这里不插入，由于是按距离排序的，这里的循序保证了距离排序
                    index = 0;
                    for (; index < interList.Count; ++index)
                    {
                        if (npc.DistToHostH < interList[index].DistToHostH)
                            break;
                    }
                    interList.Insert(index, npc);
                }
                else
                {
                    // 这里不插入，由于是按距离排序的，这里的循序保证了距离排序
                    index = 0;
                    for (; index < otherList.Count; ++index)
                    {
                        if (npc.DistToHostH < otherList[index].DistToHostH)
                            break;
                    }
                    otherList.Insert(index, npc);
                }
            }

            int finalIndex = startIndex;
            if (selectNpc != null)
            {
                array[finalIndex++] = selectNpc;
            }

            if (bossList != null && bossList.Count > 0)
            {
                for (int i = 0; i < bossList.Count; ++i)
                {
                    array[finalIndex++] = bossList[i];
                }
            }

            if (interList != null && interList.Count > 0)
            {
                for (int i = 0; i < interList.Count; ++i)
                {
                    array[finalIndex++] = interList[i];
                }
            }

            if (taskList != null && taskList.Count > 0)
            {
                for (int i = 0; i < taskList.Count; ++i)
                {
                    array[finalIndex++] = taskList[i];
                }
            }

            if (otherList != null && otherList.Count > 0)
            {
                for (int i = 0; i < otherList.Count; ++i)
                {
                    array[finalIndex++] = otherList[i];
                }
            }
        }

        /// <summary>
        /// Ranks non-null before null, then the host's selected target, bosses, host interactors,
        /// and finally the nearer DistToHostH. QuickSort uses Sort instead while DoHaveSimpleSort
        /// stays true.
        /// </summary>
        public override int Compare(object x, object y)
        {
            UENPC xx = x as UENPC;
            UENPC yy = y as UENPC;

            if (xx == null || yy == null)
            {
                if (xx != null)
                    return -1;
                else if (yy != null)
                    return 1;
                else
                    return 0;
            }

            // 自己选中的目标，直接返回
            if (host != null && host.GetSelTarget() != 0)
            {
                if (xx.NID == host.GetSelTarget())
                    return -1;
                if (yy.NID == host.GetSelTarget())
                    return 1;
            }

            // BOSS序列前置
            if (xx.IsBoss())
            {
                if (!yy.IsBoss())
                    return -1;
            }
            else if (yy.IsBoss())
                return 1;

            // 交互选中的目标，直接返回
            if (interman != null)
            {
                if (interman.IsHostInterator(xx.NID))
                {
                    if (!interman.IsHostInterator(yy.NID))
                        return -1;
                }
                else if (interman.IsHostInterator(yy.NID))
                    return 1;
            }

            // 距离排计
            float dis = xx.DistToHostH - yy.DistToHostH;
            // Any nonzero gap is mapped to exactly 1 or -1; QuickSortUnit tests for -1.
            if (dis == 0)
                return 0;
            return dis > 0 ? 1 : -1;
        }
    }

    /// <summary>
    /// Orders other players for selection. Sort puts the host's selected target (matched by CID)
    /// first, then host team members, host interactors and everyone else. Each bucket is ascending
    /// by DistToHostH using the same insertion scheme as the NPC comparer, and the static lists are
    /// cleared by Prepare.
    /// </summary>
    public class PlayerVisibleCompare : CompareBase
    {
        private UEHostPlayer host;
        private UEHostInteratorMan interman;

        private static List<UEElsePlayer> teamList = new List<UEElsePlayer>();
        private static List<UEElsePlayer> interList = new List<UEElsePlayer>();
        private static List<UEElsePlayer> otherList = new List<UEElsePlayer>();
        public override void Prepare()
        {
            host = UEGlobal.GetHostPlayer();
            interman = UEGlobal.GetHostInteratorMan();

            teamList.Clear();
            interList.Clear();
            otherList.Clear();
        }

        public override void Sort(object[] array, int startIndex, int length)
        {
            UEElsePlayer selectPlayer = null;

            for (int i = startIndex; i < startIndex + length; i++)
            {
                UEElsePlayer player = array[i] as UEElsePlayer;
                if (player == null)
                    continue;

                if (selectPlayer == null && host != null && player.CID == host.GetSelTarget())
                {
                    selectPlayer = player;
                    continue;
                }

                int index = 0;
                if (host != null && host.Team != null && host.Team.IsContainMember(player.CID))
                {
                    // 这里不插入，由于是按距离排序的，这里的循序保证了距离排序
                    index = 0;
                    for (; index < teamList.Count; ++index)
                    {
                        if (player.DistToHostH < teamList[index].DistToHostH)
                            break;
                    }
                    teamList.Insert(index, player);
                }
                else if (interman != null && interman.IsHostInterator(player.CID))
                {
                    // 这里不插入，由于是按距离排序的，这里的循序保证了距离排序
                    index = 0;
                    for (; index < interList.Count; ++index)
                    {
                        if (player.DistToHostH < interList[index].DistToHostH)
                            break;
                    }
                    interList.Insert(index, player);
                }
                else
                {
                    // 这里不插入，由于是按距离排序的，这里的循序保证了距离排序
                    index = 0;
                    for (; index < otherList.Count; ++index)
                    {
                        if (player.DistToHostH < otherList[index].DistToHostH)
                            break;
                    }
                    otherList.Insert(index, player);
                }
            }

            int finalIndex = startIndex;
            if (selectPlayer != null)
            {
                array[finalIndex++] = selectPlayer;
            }

            if (teamList != null && teamList.Count > 0)
            {
                for (int i = 0; i < teamList.Count; ++i)
                {
                    array[finalIndex++] = teamList[i];
                }
            }

            if (interList != null && interList.Count > 0)
            {
                for (int i = 0; i < interList.Count; ++i)
                {
                    array[finalIndex++] = interList[i];
                }
            }

            if (otherList != null && otherList.Count > 0)
            {
                for (int i = 0; i < otherList.Count; ++i)
                {
                    array[finalIndex++] = otherList[i];
                }
            }
        }

        public override int Compare(object x, object y)
        {
            UEElsePlayer xx = x as UEElsePlayer;
            UEElsePlayer yy = y as UEElsePlayer;

            // A null object ranks before any player here, the reverse of the NPC comparer.
            if (xx == null || yy == null)
            {
                if (xx != null)
                    return 1;
                else if (yy != null)
                    return -1;
                else
                    return 0;
            }

            // Unlike Sort, Compare checks team membership before the selected target, so a team
            // member outranks a selected outsider.
            if (host != null)
            {
                // 队伍成员序列前置
                if (host.Team != null)
                {
                    if (host.Team.IsContainMember(xx.CID))
                    {
                        if (!host.Team.IsContainMember(yy.CID))
                            return -1;
                    }
                    else if (host.Team.IsContainMember(yy.CID))
                        return 1;
                }

                // 自己选中的目标，直接返回
                if (host.GetSelTarget() != 0)
                {
                    if (xx.CID == host.GetSelTarget())
                        return -1;
                    if (yy.CID == host.GetSelTarget())
                        return 1;
                }
            }

            // 交互选中的目标，直接返回
            if (interman != null)
            {
                if (interman.IsHostInterator(xx.CID))
                {
                    if (!interman.IsHostInterator(yy.CID))
                        return -1;
                }
                else if (interman.IsHostInterator(yy.CID))
                    return 1;
            }

            // 距离排计
            float dis = xx.DistToHostH - yy.DistToHostH;
            if (dis == 0)
                return 0;
            return dis > 0 ? 1 : -1;
        }
    }

    /// <summary>
    /// Orders purely by distance. The constructor turns DoHaveSimpleSort off, so QuickSort sorts
    /// through DoQuickSort with Compare, and disType picks which distance is measured.
    /// </summary>
    public class ObjDistanceCompare : CompareBase
    {
        public DistanceType disType = DistanceType.DISTANCE_TO_HOST_H;
        public ObjDistanceCompare()
        {
            DoHaveSimpleSort = false;
        }

        public override int Compare(object x, object y)
        {
            UEObject xx = x as UEObject;
            UEObject yy = y as UEObject;

            if (xx == null || yy == null)
            {
                if (xx != null)
                    return 1;
                else if (yy != null)
                    return -1;
                else
                    return 0;
            }

            // 距离排计
            float dis = 0.0f;
            // A disType with no case leaves dis at 0, so all objects compare equal.
            switch (disType)
            {
                case DistanceType.DISTANCE_TO_HOST:
                    dis = xx.DistToHost - yy.DistToHost;
                    break;
                case DistanceType.DISTANCE_TO_HOST_H:
                    dis = xx.DistToHostH - yy.DistToHostH;
                    break;
                case DistanceType.DISTANCE_TO_CAM_H:
                    dis = xx.DistToCameraH - yy.DistToCameraH;
                    break;
            }

            if (dis == 0)
                return 0;
            return dis > 0 ? 1 : -1;
        }

        public enum DistanceType
        {
            DISTANCE_TO_HOST,       // 到主机的距离
            DISTANCE_TO_HOST_H,     // 到主机的距离(不算高度差)
            DISTANCE_TO_CAM_H,      // 到相机的距离(不算高度差)
        }
    }

	/// <summary>
	/// 快速排序
	/// </summary>
	/// <param name="array">序列</param>
	/// <param name="comparer">比较器</param>
	/// <param name="startIndex">起始索引</param>
	/// <param name="length">排序长度</param>
	public static void QuickSort(object[] array, CompareBase comparer, int startIndex, int length)
	{
		// A null array or comparer, or a range running past the array end, returns without
		// touching anything.
		if (array == null)
		{
			return;
		}
		if (comparer == null)
		{
			return;
		}
		if (startIndex + length > array.Length)
		{
			return;
		}
		// Runs before either path; the bucket comparers rely on it to clear their static lists and
		// read the current host and interactor manager.
		comparer.Prepare();
		if (comparer.DoHaveSimpleSort)
		{
			comparer.Sort(array, startIndex, length);
			return;
		}
		UEObjectUtil.DoQuickSort(array, comparer, startIndex, length - 1);
	}

	/// <summary>
	/// Recursive quicksort over the inclusive range low..high. A range of one element or none ends
	/// the recursion, and the pivot's final slot is left out of both halves.
	/// </summary>
	private static void DoQuickSort(object[] array, CompareBase comparer, int low, int high)
	{
		if (low >= high)
		{
			return;
		}
		int pivotIndex = UEObjectUtil.QuickSortUnit(array, comparer, low, high);
		UEObjectUtil.DoQuickSort(array, comparer, low, pivotIndex - 1);
		UEObjectUtil.DoQuickSort(array, comparer, pivotIndex + 1, high);
	}

	/// <summary>
	/// Hole-filling partition. The pivot is taken from low, leaving a hole there. The right scan
	/// moves high left past elements whose Compare with the pivot is not -1, and drops the first
	/// smaller one into the hole. The left scan moves low right past elements ranked at most equal,
	/// and drops the first larger one into the new hole at high.
	/// </summary>
	private static int QuickSortUnit(object[] array, CompareBase comparer, int low, int high)
	{
		object pivot = array[low];
		while (low < high)
		{
			while (comparer.Compare(array[high], pivot) != -1 && high > low)
			{
				high--;
			}
			array[low] = array[high];
			while (comparer.Compare(array[low], pivot) <= 0 && high > low)
			{
				low++;
			}
		
			array[high] = array[low];
		}
		// When low meets high, the pivot fills that slot. Example: for [5, 3, 8], high stops at 3,
		// giving [3, 3, 8]; low then reaches 1, and the pivot lands there for [3, 5, 8], returning
		// 1.
		array[low] = pivot;
		return high;
	}

    /// <summary>
    /// Applies the damage to the target, found as a player or NPC by the kind of id, and keeps its
    /// name. Chat messages are posted only when both ids are players and damage is positive. The
    /// host as caster gets DO_DAMAGE naming the target, and the host as target gets BE_DAMAGED
    /// naming the caster.
    /// </summary>
    public static void ShowDamageInfo(long idCaster, long idTarget, int damage, UENetDef.GP_DAMAGE_FLAG damageFlag)
    {
        string name = null;

        if (UENetDef.IsPlayerID(idTarget))
        {
            UEPlayer player = UEGlobal.GetPlayer(idTarget);
            if (player != null)
            {
                player.Damaged(idCaster, damage,damageFlag);
                name = player.Name;
            }
        }
        else if (UENetDef.IsNPCID(idTarget))
        {
            UENPC npc = UEGlobal.GetNPC(idTarget);
            if (npc != null)
            {
                npc.Damaged(idCaster, damage, damageFlag);
                name = npc.Name;
            }
        }
        if (UENetDef.IsPlayerID(idCaster) && UENetDef.IsPlayerID(idTarget) && damage > 0)
        {
			long hostPlayerID =  UEGlobal.GetHostPlayerID();
			if (idCaster == hostPlayerID)
            {
				// A target that was not found leaves name null, so no message is sent.
				if (!string.IsNullOrEmpty(name))
                {
                    UEGlobal.AddChannelMsgByKey(UENetDef.ChatChannel.FIGHT, "DO_DAMAGE", name, damage);
                }
            }
			else if (idTarget == hostPlayerID)
            {
				UEObject objCaster = UEGlobal.GetObject(idCaster);
                // No caster object, or an empty name, means nothing is posted.
                if (objCaster != null)
                {
                    string castername = null;
                    if (UENetDef.IsNPCID(idCaster))
                    {
                        UENPC npc = (UENPC)objCaster;
                        castername = npc.Name;
                    }
                    else if (UENetDef.IsPlayerID(idCaster))
                    {
                        UEPlayer player = (UEPlayer)objCaster;
                        castername = player.Name;
                    }
                    if (!string.IsNullOrEmpty(castername))
                    {
	                    UEGlobal.AddChannelMsgByKey(UENetDef.ChatChannel.FIGHT, "BE_DAMAGED", castername, damage);
                    }
                }
            }
        }
    }

}
