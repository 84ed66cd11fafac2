/*
 * Builds an on-screen debug overlay out of panels that derive from UEProfilerBase. The UEProfiler
 * component creates the panels only when the platform's debug set is on. It forwards Update to
 * every panel and, in each GUI pass, calls OnGUI on the panels whose Show flag is set. Most panels
 * share a static layout cursor (mCurDispPosX/mCurDispPosY) that OnGUI resets to the start
 * position; each section draws a label at the cursor and moves it down, and some panels jump to a
 * new column. The gesture and log panels keep bounded histories that other code fills through
 * AddPrintGesture and AddLog.
 */
using System;
using System.Collections.Generic;
using BelraVex;
using UnityEngine;

//info
public class UEFPSProfiler : UEProfilerBase
{
    public override void Update()
    {
    }

    /// <summary>
    /// Draws at the fixed origin (0,0) instead of at the shared cursor and leaves mCurDispPosY
    /// unchanged, so a panel drawn after it in the same pass begins at the start position.
    /// </summary>
    public override void OnGUI()
    {
        GUIStyle style = new GUIStyle();
        style.fontSize = UEProfiler.GetFontSize();
        style.alignment = TextAnchor.UpperLeft;
        style.normal.textColor = Color.yellow;
        // Shows the FPS with two decimals, so 59.876 is shown as "FPS:59.88".
        string content = "FPS:" + BelraVexRoot.RealTime.FPS.ToString("f2");
        GUI.Label(new Rect(0, 0, UEProfiler.GetDispColumWidth(), UEProfiler.GetDispLineHeight()), content, style);
    }
}

//profiler
public class UEGestureProfiler : UEProfilerBase
{
    /// <summary>
    /// Pairs the caller's label with the gesture recorded alongside it.
    /// </summary>
    class GestureInfo
    {
        public string info;
        public Gesture gesture;
    }

    private const int MAX_REC_CNT = 40;
    /// <summary>
    /// Static, so every instance shows the same history, and it survives until ClearGesture.
    /// </summary>
    private static Queue<GestureInfo> _queGesture = new Queue<GestureInfo>();

    /// <summary>
    /// Walks the queue from head to tail, so the oldest gesture is on top, one per line, in a green
    /// label covering the whole screen.
    /// </summary>
    public override void OnGUI()
    {
        string content = string.Empty;
        Queue<GestureInfo>.Enumerator it = _queGesture.GetEnumerator();
        while (it.MoveNext())
        {
            content += GestureToStr(it.Current);
            content += "\n";
        }
        GUI.color = Color.green;
        GUI.Label(new Rect(0, 0, UnityEngine.Screen.width, UnityEngine.Screen.height), content);
    }

    public static void AddPrintGesture(string info, Gesture gesture)
    {
        GestureInfo ginfo = new GestureInfo();
        ginfo.info = info;
        ginfo.gesture = gesture;
        // Enqueues first and trims afterwards: the 41st add drops the oldest entry, so at most 40
        // entries remain.
        _queGesture.Enqueue(ginfo);
        if (_queGesture.Count > MAX_REC_CNT)
        {
            _queGesture.Dequeue();
        }
    }

    public static void ClearGesture()
    {
        _queGesture.Clear();
    }
 
    private string GestureToStr(GestureInfo gesInfo)
    {
        string strInfo = string.Empty;
        if (gesInfo == null)
        {
            // A null entry adds an empty line.
            return strInfo;
        }
        strInfo += gesInfo.info;
        strInfo += " Finger:" + gesInfo.gesture.fingerIndex;
        strInfo += " TouchCnt:" + gesInfo.gesture.touchCount;
        // Converts deltaTime from seconds to rounded milliseconds, e.g. 0.0166 gives 16.6 + 0.5 =
        // 17.1, which truncates to 17.
        strInfo += " DelCnt:" + (int)(gesInfo.gesture.deltaTime * 1000 + 0.5f);
        strInfo += " StartPos:" + gesInfo.gesture.startPosition.ToString();
        strInfo += " Pos:" + gesInfo.gesture.position.ToString();
        strInfo += " DelPos:" + gesInfo.gesture.deltaPositionPerFrame.ToString();
        strInfo += " SwepeLen:" + gesInfo.gesture.swipeLength.ToString();
        strInfo += " SwepeVec:" + gesInfo.gesture.swipeVectorPerFrame.ToString();
        strInfo += " DelPinch:" + gesInfo.gesture.deltaPinch;
        return strInfo;
    }
}

public class UEInfoProfiler : UEProfilerBase
{
    /// <summary>
    /// Row allowance for the action panels in the second column, whatever their actual length.
    /// </summary>
    const int msgCount = 10;


    /// <summary>
    /// Lays out two columns. The first holds screen, camera, host, target, level and scene-md5
    /// sections; the second holds host and target actions, scene data and the server line. Each
    /// section's label is maxNumber rows tall, and the cursor then moves down maxNumber + 1 rows,
    /// leaving a blank row; e.g. 5 rows gives a 100 px label and moves Y by 120.
    /// </summary>
    public override void OnGUI()
    {
        int maxNumber = 0;
        GUIStyle style = new GUIStyle();
        style.fontSize = UEProfiler.GetFontSize();
        style.alignment = TextAnchor.UpperLeft;
        style.normal.textColor = Color.red;

        //screen info
        string content = "ScreenInfo:\n";
        content += "height: " + Screen.height + "\n";
        content += "width: " + Screen.width + "\n";
        content += "dpi: " + Screen.dpi + "\n";
        content += "scale: " + UEMainFrame.Get().ScreenScale + "\n";
        // Five rows: the heading plus four values.
        maxNumber = 5;
        GUI.Label(new Rect(UEProfiler.mCurDispPosX, UEProfiler.mCurDispPosY, UEProfiler.GetDispColumWidth(), UEProfiler.GetDispLineHeight() * maxNumber), content, style);
        UEProfiler.mCurDispPosY += UEProfiler.GetDispLineHeight() * (maxNumber + 1);

        //camera info
        Camera cam = BelraVexRoot.UECamera.Camera;
        // Ground height needs the world and the server time needs the game, so the section is
        // skipped unless the camera, world and game all exist.
        if (cam != null && UEGlobal.GetCurWorld() != null && UEGlobal.GetGame() != null)
        {
            Vector3 campos = cam.transform.position;
            float grounHeight = UEGlobal.GetCurWorld().GetGroundHeight(campos);

            content = "CameraInfo:\n";
            content += "campos: (" + campos.ToString("f4") + ")\n";
            content += "groundheight: " + grounHeight.ToString("f4") + "\n";
            content += "Server Time:" + UEGlobal.GetGame().GetServLocalTime().ToString() + "\n";

            maxNumber = 4;
            GUI.Label(new Rect(UEProfiler.mCurDispPosX, UEProfiler.mCurDispPosY, UEProfiler.GetDispColumWidth(), UEProfiler.GetDispLineHeight() * maxNumber), content, style);
            UEProfiler.mCurDispPosY += UEProfiler.GetDispLineHeight() * (maxNumber + 1);
        }

        UEHostPlayer hostPlayer = UEGlobal.GetHostPlayer();
        if (hostPlayer != null)
        {
            content = "HostInfo:\n";
            content += "speed: " + hostPlayer.GetMoveSpeed() + "\n";
            content += "prepare fighting: " + hostPlayer.PrepareFighting + "\n";
            content += "fighting: " + hostPlayer.Fighting + "\n";
            content += "action:" + GetEntityActionInfo(hostPlayer.PlayerEntity) + "\n";
            maxNumber = 5;
            // The mount line appears only when the mount is loaded and has an active action;
            // otherwise GetEntityActionInfo returns empty. It adds one row.
            string mountInfo = GetEntityActionInfo(hostPlayer.MountEntity);
            if (!string.IsNullOrEmpty(mountInfo))
            {
                content += "mountaction:" + mountInfo + "\n";
                maxNumber += 1;
            }
            GUI.Label(new Rect(UEProfiler.mCurDispPosX, UEProfiler.mCurDispPosY, UEProfiler.GetDispColumWidth(), UEProfiler.GetDispLineHeight() * maxNumber), content, style);
            UEProfiler.mCurDispPosY += UEProfiler.GetDispLineHeight() * (maxNumber + 1);
        }

        UEObject target = UEGlobal.GetHostPlayerTarget();
        if (target != null)
        {
            content = "CurTarget:\n";
            content += "pos: " + target.GetPos() + "\n";
            content += "server pos: " + target.GetServerPos() + "\n";
            // Distance between the client-side position and the last server position.
            content += "offset: " + Vector3.Distance(target.GetPos(), target.GetServerPos()) + "\n";
            // Six rows are reserved before the type-specific lines; only the player's mount line
            // adds a row, and the speed line ends without a newline.
            maxNumber = 6;
            UEElsePlayer player = target as UEElsePlayer;
            if (player != null)
            {
                content += "action:" + GetEntityActionInfo(player.PlayerEntity) + "\n";
                string mountInfo = GetEntityActionInfo(player.MountEntity);
                if (!string.IsNullOrEmpty(mountInfo))
                {
                    content += "mountaction:" + mountInfo + "\n";
                    maxNumber += 1;
                }

                float speed = player.MoveInfo.Speed;
                content += "speed:" + speed.ToString("f2");
            }
            UENPC npc = target as UENPC;
            if (npc != null)
            {
                content += "action:" + GetEntityActionInfo(npc.GetActiveEntity(false)) + "\n";
                UENPCStateMove stateMove = npc.FSM.GetCurStateAs_Move();
                // An NPC whose FSM is not in a move state shows speed 0.
                float stateMoveSpeed = stateMove != null ? stateMove.Speed : 0;
                content += "speed:" + stateMoveSpeed.ToString("f2");
            }
            GUI.Label(new Rect(UEProfiler.mCurDispPosX, UEProfiler.mCurDispPosY, UEProfiler.GetDispColumWidth(), UEProfiler.GetDispLineHeight() * maxNumber), content, style);
            UEProfiler.mCurDispPosY += UEProfiler.GetDispLineHeight() * (maxNumber + 1);
        }

        //level info
        if (BelraVexRoot.ResMgr != null)
        {
            content = BelraVexRoot.ResMgr.GetDebugLoadLevelInfo();
            maxNumber = 1;
            GUI.Label(new Rect(UEProfiler.mCurDispPosX, UEProfiler.mCurDispPosY, UEProfiler.GetDispColumWidth(), UEProfiler.GetDispLineHeight() * maxNumber), content, style);
            UEProfiler.mCurDispPosY += UEProfiler.GetDispLineHeight() * (maxNumber + 1);
        }

        //scn data
        content = GetScnDataMd5();
        maxNumber = 7;
        GUI.Label(new Rect(UEProfiler.mCurDispPosX, UEProfiler.mCurDispPosY, UEProfiler.GetDispColumWidth(), UEProfiler.GetDispLineHeight() * maxNumber), content, style);
        UEProfiler.mCurDispPosY += UEProfiler.GetDispLineHeight() * (maxNumber + 1);

        
        // Starts the second column: X moves right by one column width and Y goes back to the top.
        UEProfiler.mCurDispPosX += UEProfiler.GetDispColumWidth();
        UEProfiler.mCurDispPosY = UEProfiler.GetDispStartPosY();

        if (UEGlobal.GetHostPlayer() != null)
        {
            content = "HostPlayer Action:\n";
            content += GetActionInfo(UEGlobal.GetHostPlayer().PlayerEntity);
            content += GetAnimInfo(UEGlobal.GetHostPlayer().PlayerEntity);
            maxNumber = msgCount;
            GUI.Label(new Rect(UEProfiler.mCurDispPosX, UEProfiler.mCurDispPosY, UEProfiler.GetDispColumWidth(), UEProfiler.GetDispLineHeight() * maxNumber), content, style);
            UEProfiler.mCurDispPosY += UEProfiler.GetDispLineHeight() * (maxNumber + 1);
        }

        if (target != null)
        {
            // Targets that are neither another player nor an NPC leave entity null, so
            // GetActionInfo returns empty and GetAnimInfo returns only its heading.
            UEActorEntity entity = null;
            UEElsePlayer player = target as UEElsePlayer;
            if (player != null)
            {
                entity = player.PlayerEntity;
            }
            else
            {
                UENPC npc = target as UENPC;
                if (npc != null)
                {
                    entity = npc.GetActiveEntity(false);
                }
            }

            content = "Target Action:\n";
            content += GetActionInfo(entity);
            content += GetAnimInfo(entity);
            maxNumber = msgCount;
            GUI.Label(new Rect(UEProfiler.mCurDispPosX, UEProfiler.mCurDispPosY, UEProfiler.GetDispColumWidth(), UEProfiler.GetDispLineHeight() * maxNumber), content, style);
            UEProfiler.mCurDispPosY += UEProfiler.GetDispLineHeight() * (maxNumber + 1);
        }

        content = GetSceneDataInfo();
        maxNumber = 9;
        GUI.Label(new Rect(UEProfiler.mCurDispPosX, UEProfiler.mCurDispPosY, UEProfiler.GetDispColumWidth(), UEProfiler.GetDispLineHeight() * maxNumber), content, style);
        UEProfiler.mCurDispPosY += UEProfiler.GetDispLineHeight() * (maxNumber + 1);

        //scene info
        style.normal.textColor = Color.white;
        // The last item is drawn in white, and the cursor is not advanced after it.
        content = "CurLine: " + UEGlobal.GetServerListMan().CurLineID.ToString();
        maxNumber = 1;
        GUI.Label(new Rect(UEProfiler.mCurDispPosX, UEProfiler.mCurDispPosY, UEProfiler.GetDispColumWidth(), UEProfiler.GetDispLineHeight() * maxNumber), content, style);
    }

	protected string GetScnDataMd5()
	{
		// The heading is returned alone when no world is loaded.
		string msgContent = "scndatamd5: \n";
		UEWorld world = UEGlobal.GetCurWorld();
		if (world != null)
		{
			msgContent += world.GetScnDataMd5();
		}
		return msgContent;
	}

    // info func
    protected string GetEntityActionInfo(UEActorEntity entity)
    {
        string strEntityAction = string.Empty;
        // Returns empty for a null or unloaded entity, for a missing ActionMan or when no channel
        // action is active; otherwise returns "layer-ActName loop=bool".
        if (entity == null || !entity.IsLoaded())
        {
            return strEntityAction;
        }
        if (entity != null && entity.ActionMan != null)
        {
            UEEntityAction entityAction = entity.ActionMan.GetCurActiveChannelAction();
            if (entityAction != null)
            {
                // Layer is a string parsed into UEACTIONLAYER, and Enum.Parse throws if it is not
                // a valid name or number. The name is then mapped through AnimationLayerType; an
                // unmapped layer leaves the prefix empty, giving "-ActName loop=True".
                UEACTIONLAYER layer = (UEACTIONLAYER)(int)Enum.Parse(typeof(UEACTIONLAYER), entityAction.Layer);
                string layerStr = string.Empty;
                if (UEActionDef.AnimationLayerType.ContainsKey(layer.ToString()))
                {
                    layerStr = UEActionDef.AnimationLayerType[layer.ToString()];
                }

                strEntityAction += layerStr + "-" + entityAction.ActName + " loop=" + entityAction.IsLoop;
            }
        }

        return strEntityAction;
    }

    /// <summary>
    /// Returns empty when no scene exists. Otherwise it prints, for ScnDataType values 0 to 7, a
    /// count line followed by the entries three per line. For 7 entries the count check inserts a
    /// newline before the 4th and 7th, giving lines of 3, 3 and 1. Each GetScnDataDict result is
    /// used without a null check.
    /// </summary>
    protected string GetSceneDataInfo()
    {
        if (BelraVexRoot.Scene == null)
        {
            return string.Empty;
        }
        
        string msgContent = "scndata: \n";

        for (int j = 0; j < 8; j++)
        {
            int childcount=0;
            Dictionary<uint, UEScnData> ResetScnDataDict = BelraVexRoot.Scene.GetScnDataDict((ScnDataType)j);
            msgContent +=((ScnDataType)j).ToString()+ " count: "+ ResetScnDataDict.Keys.Count + "\n";
            Dictionary<uint, UEScnData>.Enumerator testlist = ResetScnDataDict.GetEnumerator();
            while (testlist.MoveNext())
            {
                if (childcount >= 3)
                 {
                    msgContent += "\n";
                    childcount=0;
                 } 
                 msgContent +=" data: "+ testlist.Current.Key + " dataset: " + testlist.Current.Value.DatSet+",";
                 childcount+=1;
             }
             msgContent +=  "\n";
         }
         return msgContent;
     }
 
    protected string GetMemeryInfo()
    {
        //Memery
        string msgContent = "memery: \n";
        // Integer division turns bytes into whole megabytes, dropping the remainder, so 1.5 MB is
        // shown as 1M.
        msgContent += "useHeapSize:" + UnityEngine.Profiler.usedHeapSize / 1024 / 1024 + "M\n";
        msgContent += "GetmonoHeapSize:" + UnityEngine.Profiler.GetMonoHeapSize() / 1024 / 1024 + "M\n";
        msgContent += "GetmonoUsedSize:" + UnityEngine.Profiler.GetMonoUsedSize() / 1024 / 1024 + "M\n";
        msgContent += "GCTotalMemory:" + System.GC.GetTotalMemory(false) / 1024 / 1024 + "M\n";

        return msgContent;
    }

    /// <summary>
    /// Writes one line per action channel: the mapped layer name (blank if unmapped) with its
    /// numeric value, the active action if any, then each queued action in list order. It returns
    /// empty for a null or unloaded entity.
    /// </summary>
    protected string GetActionInfo(UEActorEntity entity)
    {
        string strEntityAction = string.Empty;
        if (entity == null || !entity.IsLoaded())
        {
            return strEntityAction;
        }

        if (entity != null && entity.ActionMan != null)
        {
            Dictionary<UEACTIONLAYER, UEActionChannel> mMapChannel = entity.ActionMan.GetActionChannelMap();

            Dictionary<UEACTIONLAYER, UEActionChannel>.Enumerator it = mMapChannel.GetEnumerator();
            while (it.MoveNext())
            {
                string layer = string.Empty;
                if (UEActionDef.ActionLayerType.ContainsKey(it.Current.Key.ToString()))
                {
                    layer = UEActionDef.ActionLayerType[it.Current.Key.ToString()];
                }
                strEntityAction += "layer: " + layer + " " + (int)it.Current.Key;

                if (it.Current.Value.ActiveAct != null)
                {
                    strEntityAction += "-cur action: " + it.Current.Value.ActiveAct.ActName;
                }

                List<UEEntityAction> lstQueueEntityAct = it.Current.Value.QueuedActs;
                if (lstQueueEntityAct != null && lstQueueEntityAct.Count > 0)
                {
                    for (int i = 0; i < lstQueueEntityAct.Count; i++)
                    {
                        UEEntityAction act = lstQueueEntityAct[i];
                        strEntityAction += " queue action: " + act.ActName;
                    }
                }

                strEntityAction += "\n";
            }
        }

        return strEntityAction;
    }

    protected string GetAnimInfo(UEActorEntity entity)
    {
        // The heading is always returned, even when the entity is missing or unloaded or has no
        // animation component.
        string msgContent = "AnimResInfo:\n";
        if (entity == null || !entity.IsLoaded())
        {
            return msgContent;
        }

        UEEntityAnimationComponent animcomp = entity.GetComponent<UEEntityAnimationComponent>();
        if (animcomp != null)
        {
            Dictionary<string, UEAnimationMotion> dictMotion = animcomp.AnimMotion;
            Dictionary<string, UEAnimationMotion>.Enumerator it = dictMotion.GetEnumerator();
            while(it.MoveNext())
            {
                msgContent += "anim: " + it.Current.Key;
                UEAnimationMotion motion = it.Current.Value;
                // Reports false when the motion has no animation state, so a missing state and a
                // disabled state look the same.
                bool enable = motion.GetAnimState() != null ? motion.GetAnimState().enabled : false;
                msgContent += "-cur state: " + motion.GetState() + " animstate: " + enable;

                msgContent += "\n";
            }
        }

        return msgContent;
    }
}

/// <summary>
/// Keeps the last 30 log lines in a fixed ring buffer and shows them newest first.
/// </summary>
public class UELogProfiler : UEProfilerBase
{
    const int MAX_LOG_NUM = 30;

    string[] mArrLogs;
    /// <summary>
    /// Index of the next slot to write, always in 0..29 after AddLog's modulo.
    /// </summary>
    int mCurIndex;

    public UELogProfiler()
    {
        mArrLogs = new string[MAX_LOG_NUM];
    }

    public override void Update()
    {
    }

    public override void OnGUI()
    {
        int maxNumber = 0;
        GUIStyle style = new GUIStyle();
        style.fontSize = UEProfiler.GetFontSize();
        style.alignment = TextAnchor.UpperLeft;
        style.normal.textColor = Color.yellow;

        string content = string.Empty;

        // Starts at the newest entry and walks backward, wrapping -1 to 29. It stops at the first
        // empty slot or after 30 entries. With three logs, mCurIndex is 3 and it reads slots 2, 1
        // and 0, then 29, which is empty, so it stops. With a full buffer and mCurIndex 5, it
        // reads 4 to 0, then 29 to 5.
        int i = mCurIndex - 1;
        int j = 0;
        for (;j < MAX_LOG_NUM; ++j)
        {
            if (i < 0)
            {
                i += MAX_LOG_NUM;
            }

            // An empty or null string in a slot ends the walk, so log lines older than it are not
            // shown.
            if (string.IsNullOrEmpty(mArrLogs[i]))
            {
                break;
            }

            content += mArrLogs[i] + "\n";
            maxNumber++;

            i--;
        }

        GUI.Label(new Rect(UEProfiler.mCurDispPosX, UEProfiler.mCurDispPosY, UEProfiler.GetDispColumWidth(), UEProfiler.GetDispLineHeight() * maxNumber), content, style);
        UEProfiler.mCurDispPosY += UEProfiler.GetDispLineHeight() * (maxNumber + 1);
    }

    public void AddLog(string log)
    {
        // Once 30 logs are stored, each new log overwrites the oldest slot.
        mArrLogs[mCurIndex] = log;
        mCurIndex++;
        mCurIndex %= MAX_LOG_NUM;
    }
}

/// <summary>
/// A MonoBehaviour that owns the panels and drives the overlay's layout cursor.
/// </summary>
public class UEProfiler : MonoBehaviour
{
    public const int DISP_FONT_SIZE = 16;
    public const int DISP_START_POS_X = 10;
    public const int DISP_START_POS_Y = 10;
    public const int DISP_COLUME_WIDTH = 300;
    public const int DISP_LINE_HEIGHT = 20;
    /// <summary>
    /// The shared layout cursor: reset at the start of every OnGUI pass and advanced by the panels
    /// as they draw.
    /// </summary>
    public static int mCurDispPosX;
    public static int mCurDispPosY;

	/// <summary>
	/// Set in Start, so Get returns null before the component has started.
	/// </summary>
	private static UEProfiler mInstance = null;

    Dictionary<ProfilerType, UEProfilerBase> mDictProfiler = new Dictionary<ProfilerType, UEProfilerBase>();

	public static UEProfiler Get() { return mInstance; }

    public static int GetFontSize()
    {
        return UEProfiler.DISP_FONT_SIZE;
    }
    public static int GetDispStartPosX()
    {
        return UEProfiler.DISP_START_POS_X;
    }
    public static int GetDispStartPosY()
    {
        return UEProfiler.DISP_START_POS_Y;
    }
    public static int GetDispColumWidth()
    {
        return UEProfiler.DISP_COLUME_WIDTH;
    }
    public static int GetDispLineHeight()
    {
        return UEProfiler.DISP_LINE_HEIGHT;
    }

    void Start()
    {
		// The instance is recorded even when the component is disabled. In that case no panels are
		// created, so GetProfiler returns null and Switch does nothing.
		mInstance = this;
        if (UEPlatform.Platform.UseDebugSet)
        {
            // Unity calls Update and OnGUI only on an enabled component, so enabling it here is
            // what drives the overlay.
            this.enabled = true;
            InitProfiler();
        }
        else
        {
            this.enabled = false;
        }
    }

    void InitProfiler()
    {
        // Dictionary.Add throws on a duplicate key, so this must run only once; Start calls it
        // once per component.
        mDictProfiler.Add(ProfilerType.FPS, new UEFPSProfiler());
        mDictProfiler.Add(ProfilerType.STAT, new UEStatProfiler());
        mDictProfiler.Add(ProfilerType.INFO, new UEInfoProfiler());
        mDictProfiler.Add(ProfilerType.GESTURE, new UEGestureProfiler());
        mDictProfiler.Add(ProfilerType.ASSET, new UEAssetProfiler());
        mDictProfiler.Add(ProfilerType.LOG, new UELogProfiler());
    }

    // Update is called once per frame
    void Update()
    {
        Dictionary<ProfilerType, UEProfilerBase>.Enumerator it = mDictProfiler.GetEnumerator();
        while (it.MoveNext())
        {
            it.Current.Value.Update();
        }
    }

    /// <summary>
    /// 得到特定profiler
    /// </summary>
    /// <param name="type">Type.</param>
    public UEProfilerBase GetProfiler(ProfilerType type)
    {
        UEProfilerBase profiler = null;
        // Returns null for a type that was never registered.
        mDictProfiler.TryGetValue(type, out profiler);
        return profiler;
    }

    /// <summary>
    /// 切换分析器显示或隐藏
    /// </summary>
    /// <param name="type">Type.</param>
    public void SwitchShowProfiler(ProfilerType type)
    {
        UEProfilerBase profiler = null;
        mDictProfiler.TryGetValue(type, out profiler);
        if (profiler == null)
        {
            return;
        }

        // Every panel starts hidden (Show is false), so a panel draws only after its first toggle.
        profiler.Show = !profiler.Show;
    }

    void OnGUI()
    {
        // Unity can call OnGUI several times per frame for different events; resetting here gives
        // every pass the same layout.
        mCurDispPosX = UEProfiler.DISP_START_POS_X;
        mCurDispPosY = UEProfiler.DISP_START_POS_Y;
        
        Dictionary<ProfilerType, UEProfilerBase>.Enumerator it = mDictProfiler.GetEnumerator();
        while (it.MoveNext())
        {
            if (it.Current.Value == null)
            {
                continue;
            }

            if (!it.Current.Value.Show)
            {
                continue;
            }

            it.Current.Value.OnGUI();
        }
    }
}

public class UEProfilerBase
{
    /// <summary>
    /// Read by UEProfiler.OnGUI; hidden panels skip OnGUI but still get Update.
    /// </summary>
    public bool Show = false;

    public virtual void Update() { }
    public virtual void OnGUI() { }
}

public class UEAssetProfiler : UEProfilerBase
{
    public const int MaxDebugCount = 10;
    /// <summary>
    /// Static, so it hides or shows the bundle and asset columns of every instance.
    /// </summary>
    public static bool ShowAssetInfo = true;

    public override void OnGUI()
    {
        int maxNumber = 0;
        GUIStyle style = new GUIStyle();
        style.fontSize = UEProfiler.GetFontSize();
        style.alignment = TextAnchor.UpperLeft;
        style.normal.textColor = Color.red;

        // BelraVexRoot.ResMgr is used without a null check; only a missing DLCMan makes the panel
        // skip drawing.
        UEDLCMan dlc = BelraVexRoot.ResMgr.DLCMan;
        if (dlc == null)
        {
            return;
        }

        string content = "DLCMan:\n";
        content += "version: " + dlc.Version + "\n";
        content += "www loading count: " + BelraVexRoot.ResMgr.LoadingMan.GetDownLoadingCount() + "\n";
        content += "www wait count: " + BelraVexRoot.ResMgr.LoadingMan.GetWaitingCount() + "\n";
        content += "bundle count: " + dlc.BundleMap.GetCount() + "\n";
        content += "loaded assets: " + dlc.GetLoadedAssetCount() + "\n";
        content += "loading assets: " + BelraVexRoot.ResMgr.AssetLoadingMan.GetDownLoadingCount() + "\n";
        content += "waiting assets: " + BelraVexRoot.ResMgr.AssetLoadingMan.GetWaitingCount() + "\n";
        content += "is LoadAsync: " + dlc.LoadAsync + "\n";

        int deltaLines = 0;
        content += "res stay asset:\n";
        content += dlc.GetDebugStayAssetInfo();
        // deltaLines stays 0, so the label is five rows tall whatever the stay-asset text adds,
        // and mCurDispPosY is not advanced; the next sections start new columns instead.
        maxNumber = 5 + deltaLines;
        GUI.Label(new Rect(UEProfiler.mCurDispPosX, UEProfiler.mCurDispPosY, UEProfiler.GetDispColumWidth(), UEProfiler.GetDispLineHeight() * maxNumber), content, style);

        if (!ShowAssetInfo)
        {
            return;
        }

        //bundle
        UEProfiler.mCurDispPosX += UEProfiler.GetDispColumWidth();
        UEProfiler.mCurDispPosY = UEProfiler.GetDispStartPosY();
        style.normal.textColor = Color.white;
        List<UEBundle> lstB = dlc.BundleMap.GetNotUnloadBundle();
        if (lstB.Count > 0)
        {
            // One row plus one per bundle, so 3 bundles give a 4-row label of 80 px and move Y by
            // 100.
            maxNumber = 1;
            content = "loaded bundle info:\n";
            content += "count: " + lstB.Count + "\n";
            foreach (var item in lstB)
            {
                content += item.BundleName + " requset cnt: " + item.GetReferenceCount() + "\n";
                maxNumber++;
            }
            GUI.Label(new Rect(UEProfiler.mCurDispPosX, UEProfiler.mCurDispPosY, UEProfiler.GetDispColumWidth(), UEProfiler.GetDispLineHeight() * maxNumber), content, style);
            UEProfiler.mCurDispPosY += UEProfiler.GetDispLineHeight() * (maxNumber + 1);
        }

        //asset
        UEProfiler.mCurDispPosX += UEProfiler.GetDispColumWidth();
        UEProfiler.mCurDispPosY = UEProfiler.GetDispStartPosY();
        style.normal.textColor = Color.white;
        List<UEAsset> lstA = dlc.GetRefAssetLst();
        if (lstA.Count > 0)
        {
            // Rows are counted the same way as for bundles: one plus one per referenced asset.
            maxNumber = 1;
            content = "using asset info:\n";
            content += "count: " + lstA.Count + "\n";
            foreach (var item in lstA)
            {
                content += item.AssetName + " ref: " + item.Reference + "\n";
                maxNumber++;
            }
            GUI.Label(new Rect(UEProfiler.mCurDispPosX, UEProfiler.mCurDispPosY, UEProfiler.GetDispColumWidth(), UEProfiler.GetDispLineHeight() * maxNumber), content, style);
            UEProfiler.mCurDispPosY += UEProfiler.GetDispLineHeight() * (maxNumber + 1);
        }
    }
}
