/*
 * Base type for the world object managers. Each manager holds its world, an integer id from
 * MAN_TYPE and a display GameObject. Subclasses override the Tick, enter/leave, load-center and
 * ray-trace hooks; by default these do nothing, succeed or report no hit. OnLeaveWorld destroys
 * the display object, and the matter manager's override calls it before releasing its own data.
 */
using UnityEngine;
using BelraVex;

public class UEManager
{
    public UEManager()
    {
        idManger = -1;
    }

    /// <summary>
    /// Sets only the world, so idManger stays at its default 0 until a subclass constructor assigns
    /// it, as UEMatterMan does.
    /// </summary>
    public UEManager(UEWorld world)
    {
        masterWorld = world;
    }

    public UEWorld masterWorld { get; private set; }

    // 管理器ID
    public int idManger { set; get; }

    // 管理器显示对象
    public GameObject ManObj { set; get; }

    // 管理器的时间跳动
    public virtual void Tick(uint deltime)
    {

    }

    // 进入场景
    public virtual bool OnEnterWorld(UEWorld uEWorld)
    {
        return true;
    }

    // 离开场景
    public virtual bool OnLeaveWorld()
    {
        if (null != ManObj)
        {
            UEMonoTools.Destroy(ManObj);
            // Cleared after destruction, so a repeated call skips the destroy.
            ManObj = null;
        }
        return true;
    }

    //when server change world,it will invoke it...
    public virtual void OnLoadCenterChanged()
    {

    }

    public virtual bool RayTrace(UERayTrace pTraceInfo)
    {
        // Default reports no hit.
        return false;
    }

    public class MAN_TYPE
    {
        public const int MAN_INVALID = -1;
        public const int MAN_PLAYER = 0;
        public const int MAN_NPC = 1;
        public const int MAN_MATTER = 2;
        public const int MAN_SUBOBJ = 3;
        public const int MAN_WEDDINGCAR = 4;

        public const int MAN_COUNT = 5;

        /// <summary>
        /// The manager types as an enum, same numbers as the constants above; NUM is the count.
        /// </summary>
        public enum ID
        {
            MAN_PLAYER = MAN_TYPE.MAN_PLAYER,
            MAN_NPC = MAN_TYPE.MAN_NPC,
            MAN_MATTER = MAN_TYPE.MAN_MATTER,
            MAN_SUBOBJ = MAN_TYPE.MAN_SUBOBJ,
            MAN_WEDDING_CAR = MAN_TYPE.MAN_WEDDINGCAR,
            NUM = MAN_TYPE.MAN_COUNT,
        }

        /// <summary>
        /// Turns a type number into a one-bit mask. Type 2 gives 1 &lt;&lt; 2 = 4. Any type of -1
        /// or below, or MAN_COUNT (5) and up, gives 0, so such a type sets no bit.
        /// </summary>
        public static uint GetTypeMask(int type)
        {
            if (type <= MAN_INVALID || type >= MAN_COUNT)
            {
                return 0;
            }
            return (uint)(1 << type);
        }
    }	
}
