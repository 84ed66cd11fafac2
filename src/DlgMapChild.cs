/*
 * Draws the in-game map dialog: a local map of the current instance showing the host player, team
 * members, allied faction players, listed enemies, configured points and the auto-move route, plus
 * a world map of scene markers that it can zoom between. InitInfo builds the static markers once
 * and needs SetScale to have supplied the coordinate mapping first. Tick then moves the host
 * marker each frame, repools the dynamic markers whenever the shared counter fires, redraws the
 * route dots when the route changes and keeps the selection marker on the selected point.
 * ShowWorld cross-fades the two containers with paired tweens, and ShowTweenFinish re-shows the
 * matching point root when the map tween ends.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// A single marker on the map, with an icon sprite and a name label; instances are pooled and
/// reused by DlgMapChild.
/// </summary>
public class DlgMapPoint : DlgBase
{
    public UISprite _pointSp;
    public UILabel _nameLabel;

    /// <summary>
    /// Identifies which player this marker stands for, so a selection by roleId can be found again
    /// in Tick.
    /// </summary>
    public long roleId = 0;
    /// <summary>
    /// Set to true while the marker is in use; Clear resets it to false.
    /// </summary>
    public bool isFill = false;

    /// <summary>
    /// Returns the marker to the pool: it resets the role and fill state and hides the object, but
    /// does not destroy it.
    /// </summary>
    public void Clear()
    {
        roleId = 0;
        isFill = false;
        gameObject.SetActive(false);
    }

    public void SetName(string str)
    {
        _nameLabel.text = str;
    }

    public void SetSpriteName(string path)
    {
        _pointSp.spriteName = path;
    }
}

/// <summary>
/// The route is held as PathPoint entries. Each one pairs a pooled dot object with the index of the
/// route segment it belongs to, so Tick can hide the dots the player has already passed.
/// </summary>
public class DlgMapChild : DlgChild
{
    public class PathPoint
    {
        public GameObject Obj;
        public Vector3 Postion;
        public int PathIndex;
    }
    public GameObject _worldMapContainer;
    public GameObject _mapContainer;

    public UITexture _worldMapTexture;
    public UITexture _mapTexture;
    public DlgButton _mapTextureBtn;

    public GameObject _mapPointRoot;
    public GameObject _worldMapPointRoot;
    public DlgMapPoint _pointInstance;
    public DlgMapPoint _playerPointInstance;
    public DlgMapSceneInstance _sceneInstance;
    public GameObject _pathInstance;
    public GameObject _targetInstance;
    public GameObject _mapCheck;
    public GameObject _worldCheck;

    /// <summary>
    /// Converts between world positions and map-local positions. It is created by SetScale, and
    /// every marker placement depends on it.
    /// </summary>
    private UEMapInfo mapInfo;
    private DlgMapPoint mHostPoint;
    /// <summary>
    /// These four lists are marker pools. A refresh clears every entry, then reuses them in order
    /// and appends new ones only when more are needed, so they never shrink.
    /// </summary>
    private List<DlgMapPoint> mEnemyList = new List<DlgMapPoint>();
    private List<DlgMapPoint> mTeamList = new List<DlgMapPoint>();
    private List<DlgMapPoint> mConfigList = new List<DlgMapPoint>();
    private List<DlgMapPoint> mFactionList = new List<DlgMapPoint>();
    private List<DlgMapSceneInstance> mMapSceneList = new List<DlgMapSceneInstance>();
    private List<PathPoint> pathsGameObjectList = new List<PathPoint>();
    private List<Vector3> mPathPostionList = null;
    /// <summary>
    /// Holds the first point of the last drawn route. It starts at float.MinValue so that no real
    /// route start can match it, which forces the first route to be drawn.
    /// </summary>
    private Vector3 mfirstpath = new Vector3(float.MinValue, float.MinValue, float.MinValue);
    private Dictionary<int, List<Vector3>> mPathPointPos = null;
    private Dictionary< int, GameObject > PosGO = new Dictionary< int, GameObject >();
    public long SelectId = 0;
    public DlgMap.POINT_TYPE SelectType = DlgMap.POINT_TYPE.HOST;
    private string mMapImgBase = "Interface&Atlas&Textures&Texture_Map&";

    private string mMapImgPath;

    private Vector2 mMapPosInWorld =new Vector2();

    private TweenPosition mMapPosTween;
    private TweenPosition mWorldPosTween;
    private TweenScale mMapScaleTween;
    private TweenScale mWorldScaleTween;
    private TweenAlpha mMapAlphaTween;
    private TweenAlpha mWorldAlphaTween;

    public bool isShowWorld = false;

    /// <summary>
    /// Faction markers are refreshed only when this is true; InitInfo sets it for battle or
    /// chaos-war dungeons on the central server.
    /// </summary>
    private bool isShowFactionPlayer = false;

    public List<DlgMap.MapOption> EnemyInfo;

    private float mScale;
    private GameObject mSceneInstance;
    private UECounter Counter;
	public UISprite saveArea;

    /// <summary>
    /// Builds the static content for the current instance. SetScale must have run before this,
    /// because the configured points are placed through mapInfo. If the instance has no info or no
    /// map path, it stops after the tween and counter setup, before any points are built.
    /// </summary>
    public void InitInfo()
    {
        if (UEGlobal.IsServerCentral() && UEGlobal.GetDungeon() != null)
        {
            if (UEGlobal.GetDungeon().GetDungeonType() == UEDungeon.DUNGEON_TYPE.BATTLE
		       || UEGlobal.GetDungeon().GetDungeonType() == UEDungeon.DUNGEON_TYPE.CHAOS_WAR)
            {
                isShowFactionPlayer = true;
            }
        }

        // Long press is wired only when the debug setting is on, and OnLongPressMap checks that
        // setting again.
        _mapTextureBtn.SetOnClickCallback(OnClickMap);
		if( UEPlatform.Platform.UseDebugSet )
			_mapTextureBtn.SetOnLongPressCallback( OnLongPressMap );
        // These are templates that get cloned by CreateChild, so they stay hidden themselves.
        _pointInstance.gameObject.SetActive(false);
        _pathInstance.SetActive(false);
        _sceneInstance.gameObject.SetActive(false);
        _targetInstance.gameObject.SetActive(false);
        _playerPointInstance.gameObject.SetActive(false);

        mMapPosTween = _mapContainer.GetComponent<TweenPosition>();
        mMapScaleTween = _mapContainer.GetComponent<TweenScale>();
        mMapAlphaTween = _mapContainer.GetComponent<TweenAlpha>();
        mWorldPosTween = _worldMapContainer.GetComponent<TweenPosition>(); 
        mWorldScaleTween = _worldMapContainer.GetComponent<TweenScale>();   
        mWorldAlphaTween = _worldMapContainer.GetComponent<TweenAlpha>();

        // Only the local-map position tween reports completion. Both directions of ShowWorld rely
        // on its finish to bring a point root back.
        mMapPosTween.AddOnFinished(ShowTweenFinish);

        // Drives the periodic refresh in Tick. Period is 1000 and Tick feeds it milliseconds taken
        // from deltaTime.
        Counter = new UECounter();
        Counter.period = 1000;
        Counter.pause = false;

        isShowWorld = false;
        _worldMapContainer.SetActive(false);
        _mapContainer.SetActive(true);

        int InstID = UEGlobal.GetGameRun().GameWorld.InstanceID;
        UEInstance instConf = UEGlobal.GetInsanceConf();
        InstanceInfo info = instConf != null ? instConf.GetInstanceInfo(InstID) : null;
        if (info == null)
            return;

        if(info.mapPath == null)
            return;

        // The instance's mapPath is appended to the fixed prefix to form the asset key; OnClose
        // later uses the same key to release it.
        mMapImgPath = mMapImgBase + info.mapPath;
        
        UEGlobal.GetUIAsset(mMapImgPath, MapTextureLoaded);
        UEGlobal.GetUIAsset("Interface&Atlas&Textures&Texture_Map&world", WorldTextureLoaded);
        mMapPosInWorld = info.mapPos;

        mScale = info.mapScale;
        mConfigList.Clear();
        // Each configured map point gets a marker at its world position mapped into map space. The
        // list order matters because CheckConfigPoint selects points by index.
        for (int i = 0; i < info.mapPointList.Count; ++i)
        {
            DlgMapPoint point = GetDlgMapPoint();
            point.transform.parent = _mapPointRoot.transform;
            point.isFill = true;

            point.transform.localPosition = mapInfo.GetMapLocalPosByWorldPos(info.mapPointList[i].pos);
            point.SetName(info.mapPointList[i].name);
            point.SetSpriteName(info.mapPointList[i].imgPath);

            mConfigList.Add(point);
        }


        // The host marker is cloned from its own template and not from the shared pool, so no
        // refresh ever clears it.
        GameObject player = UEMonoTools.CreateChild(_mapPointRoot, _playerPointInstance.gameObject);
        if (player != null)
        {
            player.SetActive(true);
            mHostPoint = player.GetComponent<DlgMapPoint>();
            mHostPoint.transform.parent = _mapPointRoot.transform;
            mHostPoint.roleId = UEGlobal.GetHostPlayerID();
            mHostPoint.isFill = true;
            mHostPoint.SetName(UEGlobal.GetHostPlayerName());
        }

        // Adds one world-map marker for every instance that is not a dungeon, has a map path and
        // is flagged to show on the map. The world check marker goes to the entry for the current
        // instance.
        Dictionary<int, InstanceInfo>.Enumerator instEm = instConf._instanceContainer.GetEnumerator();
	    while(instEm.MoveNext())
	    {
            InstanceInfo InstInfo = instEm.Current.Value;
            if (UEPlayerUtil.IsDungeonInstanceId(InstInfo.InstID) || InstInfo.mapPath == null)
            {
			    continue;
		    }
            if(InstInfo.IsShowInMap == false)
                continue;
            mSceneInstance =  UEMonoTools.CreateChild(_worldMapPointRoot, _sceneInstance.gameObject);
            mSceneInstance.name = "Map_" + InstInfo.InstID;
            mSceneInstance.SetActive(true);
            DlgMapSceneInstance sceneInst = mSceneInstance.GetComponent<DlgMapSceneInstance>();
            sceneInst.transform.parent = _worldMapPointRoot.transform;
            sceneInst.SetName(InstInfo.Name);
            sceneInst.SceneId = InstInfo.InstID;
            sceneInst.NeedLv = InstInfo.needLv;

            mSceneInstance.transform.localPosition = new Vector3(InstInfo.mapPos.x, InstInfo.mapPos.y, 0);
            // The first transfer point, when one exists, becomes the scene's target position;
            // scenes without any keep their default.
            if(InstInfo.transPointList.Count>0)
                sceneInst.TransPostion = InstInfo.transPointList[0].pos;
            if(sceneInst.SceneId == UEGlobal.GetGameRun().GameWorld.InstanceID)
            {
                _worldCheck.transform.localPosition = mSceneInstance.transform.localPosition;
            }
            sceneInst.Init();
            mMapSceneList.Add(sceneInst);
	    }

        if( saveArea != null )
            saveArea.gameObject.SetActive(false);

        // Leaves the dialog on the local map with the world map hidden, whatever state it was in
        // before.
        isShowWorld = false;
        _worldMapContainer.SetActive(false);
        _mapContainer.SetActive(true);

        Counter.Reset(true);
    }

	/// <summary>
	/// Creates mapInfo on the first call and re-initialises it on later calls from the corner
	/// positions and map size. Every position conversion in this class depends on it.
	/// </summary>
	public void SetScale( Vector3 LD, Vector3 RU , Vector3 LU, float width, float height)
	{
		if(mapInfo == null)
		{
            mapInfo = new UEMapInfo();
		}
		mapInfo.init(LD, RU, LU, width, height);
	}

	/// <summary>
	/// Shows the safe-area sprite when in a chaos-war dungeon with the map display flag set, or
	/// when the command flag is set, and hides it otherwise. In both cases it also updates the
	/// sprite's position and size.
	/// </summary>
	public void RefeshSaveArea()
	{
		if( saveArea != null && UEGlobal.GetChaorsWarMan() != null
		   && UEGlobal.GetChaorsWarMan().mUIChaosWar != null)
		{
			if((UEGlobal.GetDungeon() != null && UEGlobal.GetDungeon().GetDungeonType() == UEDungeon.DUNGEON_TYPE.CHAOS_WAR
			    && UEGlobal.GetChaorsWarMan().showSaveArenaMap)
			   || UEGlobal.GetChaorsWarMan().CmdMapShowSaveArean)
			{
				saveArea.gameObject.SetActive(true);
			}
			else
				saveArea.gameObject.SetActive(false);

			saveArea.transform.localPosition = mapInfo.GetMapLocalPosByWorldPos(UEGlobal.GetChaorsWarMan().mUIChaosWar.worldCenter);

			UEGameRun game = UEGlobal.GetGameRun();
			if(game ==null || game.GameWorld == null)
				return;
            int InstID = game.GameWorld.InstanceID;
            UEInstance instConf = UEGlobal.GetInsanceConf();
            if(instConf ==null)
                return;
			int w = 0;
			int h = 0;
            InstanceInfo info = instConf != null ? instConf.GetInstanceInfo(InstID) : null;
			// The sprite's width and height take the war's length and width in an order that
			// depends on the map axis. For example, a length of 300 and a width of 100 give
			// 300×100 along the X axis and 100×300 otherwise.
			if( info.isMapLengthXAxis() )
			{
				w = (int)UEGlobal.GetChaorsWarMan().mUIChaosWar.length;
				h = (int)UEGlobal.GetChaorsWarMan().mUIChaosWar.width;
			}else
			{
				w = (int)UEGlobal.GetChaorsWarMan().mUIChaosWar.width;
				h = (int)UEGlobal.GetChaorsWarMan().mUIChaosWar.length;
			}

			saveArea.SetDimensions( w , h );
		}
	}

    /// <summary>
    /// Rebuilds the team markers from the host's team list and skips the host and any member hidden
    /// from the map. Pooled entries are reused in order, so with 3 entries and 2 visible members
    /// the third stays cleared and hidden.
    /// </summary>
    public void RefreshTeam()
    {
        for(int i = 0; i < mTeamList.Count; ++i)
        {
            mTeamList[i].Clear();
        }
        UEHostPlayer hostPlayer = UEGlobal.GetHostPlayer();
        if (hostPlayer == null || hostPlayer.Team == null)
            return;
        int teamCount = 0;

        for (int i = 0; i < hostPlayer.Team.memberList.Count; ++i )
        {
            LANRAREL.Rpcdata.TeamMember member = hostPlayer.Team.memberList[i];
            if (member.roleid == hostPlayer.CID)
                continue;

            if (hostPlayer.Team.MemberShowInMap(member.roleid) == false)
                continue;

            DlgMapPoint teamPoint = null;
            if (teamCount < mTeamList.Count)
            {
                teamPoint = mTeamList[teamCount];
            }
            else
            {
                teamPoint = GetDlgMapPoint();                
                mTeamList.Add(teamPoint);
            }

            teamCount++;

            teamPoint.isFill = true;
            teamPoint.roleId = member.roleid;
            // The member's name field is read with the "UNICODE" encoding before it goes on the
            // label.
            teamPoint.SetName(member.name.getString("UNICODE"));
            teamPoint.gameObject.SetActive(true);

            {
                UEElsePlayer.ELSEPLAYER_TEAMSTATE magic;
                Vector3 pos;
                hostPlayer.Team.GetTeamMemberPosInfo(member.roleid, out pos, out magic);
                // The leader gets a separate icon; every other team state uses the ordinary
                // teammate icon.
                if (magic == UEElsePlayer.ELSEPLAYER_TEAMSTATE.INTEAM_STATE_LEADER)
                {
                    teamPoint.SetSpriteName("map_teammaster_ico");
                }
                else
                {
                    teamPoint.SetSpriteName("map_teamer_ico");
                }
                teamPoint.transform.localPosition = mapInfo.GetPlayerMapPos(pos);
            }
        }
    }

    /// <summary>
    /// Marks every other player whose camp mask shares no bit with the host's enemy mask. For
    /// example, 0b0010 &amp; 0b0101 is 0, so that player counts as friendly. It pools entries the
    /// same way RefreshTeam does.
    /// </summary>
    public void RefreshFaction()
    {
        for (int i = 0; i < mFactionList.Count; ++i)
        {
            mFactionList[i].Clear();
        }

        UEHostPlayer host = UEGlobal.GetHostPlayer();
        if (host == null)  
            return;
        
        if (UEGlobal.GetPlayerMan() != null)
        {
            Dictionary<long, UEElsePlayer> elseList = UEGlobal.GetPlayerMan().GetPlayerDict();
            Dictionary<long, UEElsePlayer>.Enumerator elseEnum = elseList.GetEnumerator();
            int factCount = 0;
            while (elseEnum.MoveNext())
            {
                UEElsePlayer ply = elseEnum.Current.Value;
                if ((ply.CampMask & UEGlobal.GetHostPlayer().EnemyCampMask) == 0)
                {
                    DlgMapPoint factPoint = null;
                    if (factCount < mFactionList.Count)
                    {
                        factPoint = mFactionList[factCount];
                    }
                    else
                    {
                        factPoint = GetDlgMapPoint();
                        mFactionList.Add(factPoint);
                    }

                    factCount++;

                    factPoint.isFill = true;
                    factPoint.roleId = ply.CID;
                    factPoint.SetName(ply.Name);
                    factPoint.gameObject.SetActive(true);
                    if (ply.ChangedShapeConf != null
                        && ply.ChangedShapeConf.id == 6983)
                    {
                        factPoint.SetSpriteName("battle_ZhanChe_Ico");
                    }
                    else
                    {
                        factPoint.SetSpriteName("map_teamer_ico");
                    }
                    factPoint.transform.localPosition = mapInfo.GetPlayerMapPos(ply.GetPos());
                }
            }
        }
    }

    /// <summary>
    /// Places a marker for each entry in EnemyInfo that resolves to a loaded player. The marker
    /// index follows the EnemyInfo index, so an entry that does not resolve leaves its slot cleared
    /// and hidden, and later entries keep their positions in the list.
    /// </summary>
    public void RefreshEnemy()
    {
        if (EnemyInfo == null)
            return;
        for (int i = 0; i < mEnemyList.Count; ++i)
        {
            mEnemyList[i].Clear();
        }

        for (int i = 0; i < EnemyInfo.Count; ++i)
        {
            UEElsePlayer ply = UEGlobal.GetElsePlayer(EnemyInfo[i].roleId, 0u, false);
            if (ply == null)
                continue;

            DlgMapPoint enemyPoint = null;

            if (i < mEnemyList.Count)
            {
                enemyPoint = mEnemyList[i];
            }
            else
            {
                enemyPoint = GetDlgMapPoint();
                mEnemyList.Add(enemyPoint);
            }

            enemyPoint.SetName(EnemyInfo[i].name);
            enemyPoint.isFill = true;
            enemyPoint.SetSpriteName("map_enemy_ico");
            enemyPoint.roleId = EnemyInfo[i].roleId;
            enemyPoint.transform.localPosition = mapInfo.GetPlayerMapPos(ply.GetPos());
            enemyPoint.gameObject.SetActive(true);
        }
        
    }

    /// <summary>
    /// Indices out of range are ignored. A valid index starts navigation to that point and moves
    /// the check marker there; Tick keeps the CONFIG selection only while auto-moving.
    /// </summary>
    public void CheckConfigPoint(int index)
    {
        if (index >= 0 && index < mConfigList.Count)
        {
            FindPath(mConfigList[index].transform.localPosition);
            _mapCheck.transform.localPosition = mConfigList[index].transform.localPosition;
            SelectType = DlgMap.POINT_TYPE.CONFIG;
        }
    }

    /// <summary>
    /// Only records the selection. Tick finds the marker by roleId and falls back to the host if no
    /// enemy marker matches.
    /// </summary>
    public void CheckEnemyPoint(long roleId)
    {
         SelectType = DlgMap.POINT_TYPE.ENEMY;
        SelectId = roleId;
    }

    /// <summary>
    /// Selects a teammate only when the member is online, on the same line, not in a dungeon and on
    /// the current instance; otherwise the selection does not change.
    /// </summary>
    public void CheckTeamPoint(long roleId)
    {
        UEHostPlayer hostPlayer = UEGlobal.GetHostPlayer();
        UETeamMan.MEMBERSTATE magic = hostPlayer.Team.GetTeamMemberStatu(roleId);
        if (magic == UETeamMan.MEMBERSTATE.OFF_LINE
            || magic == UETeamMan.MEMBERSTATE.OHTER_LINE
            || magic == UETeamMan.MEMBERSTATE.IN_DUNGEON )
        {
            return;
        }

        int mapId = hostPlayer.Team.GetTeamMembeMapId(roleId);
        if (mapId != UEGlobal.GetGameRun().GameWorld.InstanceID)
            return;
        SelectType = DlgMap.POINT_TYPE.TEAM;
        SelectId = roleId;
    }

    /// <summary>
    /// Moves the world check marker to the scene the teammate is in. If no scene matches, the
    /// marker stays where it was.
    /// </summary>
    public void CheckTeamInWorld(long roleId)
    {
        UEHostPlayer hostPlayer = UEGlobal.GetHostPlayer();
        if (hostPlayer == null || hostPlayer.Team == null)
            return;
        int mapId = hostPlayer.Team.GetTeamMembeMapId(roleId);
        for (int i = 0; i < mMapSceneList.Count;i++)
        {
            if(mMapSceneList[i].SceneId == mapId)
            {
                _worldCheck.transform.localPosition = mMapSceneList[i].transform.localPosition;
                break;
            }
        }
    }

    /// <summary>
    /// Clones the point template under the map point root and returns it active. It returns null
    /// when CreateChild yields nothing.
    /// </summary>
    private DlgMapPoint GetDlgMapPoint()
    {
        GameObject pointObj = UEMonoTools.CreateChild(_mapPointRoot, _pointInstance.gameObject);
        if (pointObj != null)
        {
            pointObj.SetActive(true);
            DlgMapPoint point = pointObj.GetComponent<DlgMapPoint>();
            pointObj.transform.parent = _mapPointRoot.transform;
            return point;
        }

        return null;
    }

    /// <summary>
    /// Runs every frame: it places and rotates the host marker, triggers the periodic refreshes,
    /// keeps the route dots up to date and then moves the check marker to the current selection.
    /// </summary>
    protected override void Tick()
    {
        base.Tick();
        if (mHostPoint == null)
            return;
        UEHostPlayer hostPlayer = UEGlobal.GetHostPlayer();
        if (hostPlayer == null)
            return;
        Vector3 pos = hostPlayer.GetPos();
		mHostPoint.transform.localPosition = mapInfo.GetPlayerMapPos(pos);
        // The host's forward direction becomes a Z rotation on the icon sprite alone, so the name
        // label stays upright.
        float faceAgle = mapInfo.GetFaceAngle(hostPlayer.ObjTransform.forward);
        mHostPoint._pointSp.transform.eulerAngles = new Vector3(0, 0, faceAgle);

        // Team, enemy, faction and safe-area markers are rebuilt only when the counter fires, not
        // on every frame.
        if (Counter.IncCounter((uint)(Time.deltaTime * 1000)))
        {
            if (isShowFactionPlayer)
            {
                RefreshFaction();
            }
			RefeshSaveArea();
            RefreshTeam();
            RefreshEnemy();
			Counter.Reset(false);
        }

        if (hostPlayer.IsAutoMoving() && UEGlobal.GetAutoMoveAgent() != null)
        {
            List<Vector3> autoPath = UEGlobal.GetAutoMoveAgent().GetCurrentMapRoute();
            // The route is redrawn only when its first point differs from the one recorded by the
            // last DrawLine, which means a new route. Otherwise the existing dots are trimmed.
            if (autoPath.Count > 0 && !autoPath[0].Equals( mfirstpath ))
            {
                DrawLine();
            }
            else if (hostPlayer.FSM.AutoMove.Path < autoPath.Count)
            {
                Vector3 TargetPos = mapInfo.GetMapLocalPosByWorldPos(autoPath[hostPlayer.FSM.AutoMove.Path]);
                Vector3 localHostPlayerPos = mapInfo.GetMapLocalPosByWorldPos(hostPlayer.GetPos());
                // This is the direction from the player to the current waypoint in map space, used
                // to decide which dots on the current segment are already behind the player.
                Vector3 monsterVector = TargetPos - localHostPlayerPos;
                for (int i = 0; i < pathsGameObjectList.Count; i++)
                {
                    if (pathsGameObjectList[i].Obj.activeSelf)
                    {
                        if (pathsGameObjectList[i].PathIndex < hostPlayer.FSM.AutoMove.Path)
                        {
                            pathsGameObjectList[i].Obj.SetActive(false);
                        }
                        else if (pathsGameObjectList[i].PathIndex == hostPlayer.FSM.AutoMove.Path)
                        {
                            Vector3 vector = pathsGameObjectList[i].Obj.transform.localPosition - localHostPlayerPos;
                            if (pathsGameObjectList[i].Obj.activeSelf)
                            {
                                // A dot whose offset from the player has the opposite sign on
                                // either axis counts as passed. For example, with the waypoint at
                                // (10,0) and a dot at (-2,1), -2×10 is below zero, so the dot is
                                // hidden.
                                if (vector.x * monsterVector.x < 0 ||
                                    vector.y * monsterVector.y < 0)
                                {
                                    pathsGameObjectList[i].Obj.SetActive(false);
                                }
                            }
                        }
                    }
                }
      
            }
        }
        else
        {
            // When not auto-moving, the sentinel is reset so the next route always redraws, and
            // all dots and the target marker are hidden.
            mfirstpath.x = float.MinValue;
            mfirstpath.y = float.MinValue;
            mfirstpath.z = float.MinValue;
            for (int i = 0; i < pathsGameObjectList.Count; i++)
            {
                pathsGameObjectList[i].Obj.SetActive(false);
            }
            _targetInstance.SetActive(false);
            if (SelectType == DlgMap.POINT_TYPE.TARGET)
            {
                SelectType = DlgMap.POINT_TYPE.HOST;
            }
        }

        // Keeps the check marker on the selected point and falls back to the host when the
        // selection is no longer valid.
        switch (SelectType)
        {
            case DlgMap.POINT_TYPE.HOST:
                _mapCheck.transform.localPosition = mHostPoint.transform.localPosition;
                break;
            case DlgMap.POINT_TYPE.CONFIG:
            case DlgMap.POINT_TYPE.TARGET:
                if (hostPlayer.IsAutoMoving())
                {
                    _mapCheck.transform.localPosition = _targetInstance.transform.localPosition;
                }
                else
                {
                    SelectType = DlgMap.POINT_TYPE.HOST;
                    _mapCheck.transform.localPosition = mHostPoint.transform.localPosition;
                }
                break;
            case DlgMap.POINT_TYPE.ENEMY:
                bool isHave = false;
                // There is no break, so if several markers share the roleId, the last one sets the
                // position.
                for (int i = 0; i < mEnemyList.Count; ++i )
                {
                    if (mEnemyList[i].roleId == SelectId)
                    {
                        isHave = true;
                        _mapCheck.transform.localPosition = mEnemyList[i].transform.localPosition;
                    }
                }
                if (!isHave)
                {
                    SelectType = DlgMap.POINT_TYPE.HOST;
                    _mapCheck.transform.localPosition = mHostPoint.transform.localPosition;
                }
                break;
            case DlgMap.POINT_TYPE.TEAM:
                bool teamIsHave = false;
                for (int i = 0; i < mTeamList.Count; ++i)
                {
                    if (mTeamList[i].roleId == SelectId)
                    {
                        teamIsHave = true;
                        _mapCheck.transform.localPosition = mTeamList[i].transform.localPosition;
                    }
                }
                if (!teamIsHave)
                {
                    SelectType = DlgMap.POINT_TYPE.HOST;
                    _mapCheck.transform.localPosition = mHostPoint.transform.localPosition;
                }
                break;
        }
    }

    /// <summary>
    /// Hides every dot, records the route's first point for change detection, then places one
    /// pooled dot for each position that GetPointVectors returns, tagged with its segment key. The
    /// target marker goes on the last route point.
    /// </summary>
    private void DrawLine()
    {
        if (UEGlobal.GetAutoMoveAgent() == null)
            return;
        List<Vector3> autoPath = UEGlobal.GetAutoMoveAgent().GetCurrentMapRoute();
        UEHostPlayer hostPlayer = UEGlobal.GetHostPlayer();
        for (int i = 0; i < pathsGameObjectList.Count; i++)
        {
            pathsGameObjectList[i].Obj.SetActive(false);
        }
        // Indexes the route without a count check; Tick calls this only after checking that the
        // route is not empty.
        mfirstpath = autoPath[0];
        mPathPointPos = mapInfo.GetPointVectors(hostPlayer.FSM.AutoMove.Path, hostPlayer.GetPos(), autoPath);
        if (mPathPointPos != null)
        {
            foreach (KeyValuePair<int, List<Vector3>> pair in mPathPointPos)
            {
                for (int i = 0; i < pair.Value.Count; i++)
                {
                    PathPoint pathPoint = GetPointSp();
                    pathPoint.Obj.transform.localPosition = pair.Value[i];
                    pathPoint.PathIndex = pair.Key;
                }
            }
        }

        _targetInstance.SetActive(true);
        _targetInstance.transform.localPosition = mapInfo.GetMapLocalPosByWorldPos(autoPath[autoPath.Count - 1]);
    }

    /// <summary>
    /// A tap on the map texture becomes a map-local position and starts navigation; the TARGET
    /// selection then follows the target marker.
    /// </summary>
    private void OnClickMap()
    {
        SelectType = DlgMap.POINT_TYPE.TARGET;
        Vector3 pos = UEMapInfo.GetClickLocalPos(_mapTexture.transform);
       
        FindPath(pos);
    }
    /// <summary>
    /// Debug builds only. It runs the console "trans" command with the current instance id and the
    /// tapped position's world X and Z, which are cut to integers, for example 12.7 becomes 12.
    /// </summary>
    private void OnLongPressMap()
    {
		if( UEPlatform.Platform.UseDebugSet )
		{
	        Vector3 pos = UEMapInfo.GetClickLocalPos(_mapTexture.transform);
	        Vector3 worldPos = mapInfo.GetWorldPosByMapLocal( pos );
			ConsoleCommand cmd = UEDebugCmd.instance.GetConsoleCmdInfo( "trans" );
			if( cmd!=null && cmd.handler != null )
			{
				string[] param = new string[3];
				param[0] = UEGlobal.GetGameRun().GameWorld.InstanceID.ToString();
				param[1] = ((int)worldPos.x ).ToString();
				param[2] = ((int)worldPos.z ).ToString();
				cmd.handler.Invoke( param );
			}
		}
    }

    /// <summary>
    /// Turns a map-local position into a world position with map Z set to 0, replaces its height
    /// with the ground height there, and navigates the host to it. It is refused with an error
    /// notice while the host is in the wedding-parade state.
    /// </summary>
    private void FindPath(Vector3 localpos)
    {
        if(mapInfo != null && UEGlobal.GetHostPlayer() != null)
        {
            if (UEGlobal.GetHostPlayer().FSM != null
	        && UEGlobal.GetHostPlayer().FSM.curState != null
                && UEGlobal.GetHostPlayer().FSM.curState.idState == STATE_ID.STATE_WEDDINGPARADE)
            {
                UEGlobal.ShowNotify(UEGlobal.GetString("MARRY_PARADE_FORBIT"),DlgTipMan.MessageType.ERROR,false);
                return;
            }
            Vector3 pos = mapInfo.GetWorldPosByMapLocal(new Vector3(localpos.x,localpos.y,0));   
            pos.y = UEGlobal.GetCurWorld().GetGroundHeight(pos);                          
        	UEGlobal.GetHostPlayer().NavToPos(pos, -1, null, false,true,true);
        }
    }

    /// <summary>
    /// Reuses the first inactive dot; otherwise it clones a new one and adds it to the pool.
    /// Because DrawLine hides all the dots first, a redraw reuses the existing ones before creating
    /// more.
    /// </summary>
    private PathPoint GetPointSp()
    {
        for(int i = 0;i<pathsGameObjectList.Count;i++)
        {
            if (!pathsGameObjectList[i].Obj.activeSelf)
            {
                pathsGameObjectList[i].Obj.SetActive(true);
                return pathsGameObjectList[i] ;
            }
        }

        PathPoint point = new PathPoint();
        GameObject go = UEMonoTools.CreateChild(_mapPointRoot, _pathInstance);
        point.Obj = go;
        go.SetActive(true);
        pathsGameObjectList.Add(point);
        return point;
    }    
    
    /// <summary>
    /// Cross-fades between the local and world maps. Both point roots are hidden until the map
    /// position tween finishes. mScale divides the world values, so it must be nonzero. For
    /// example, with a map position of (100,50) and a scale of 0.25, the world map starts at
    /// (-400,-200) at 4× and settles at (0,0) at 1×, while the local map moves from (0,0) at 1× to
    /// (100,50) at 0.25×.
    /// </summary>
    public void ShowWorld(bool show)
    {
        isShowWorld = show;
        _mapPointRoot.SetActive(false);
        _worldMapPointRoot.SetActive(false);
        
        if (show)
        {
            mWorldPosTween.from = new Vector3(- mMapPosInWorld.x / mScale, - mMapPosInWorld.y / mScale, 0);
            mWorldPosTween.to = new Vector3(0, 0, 0);
            mWorldScaleTween.from = new Vector3(1/mScale,1/mScale,1) ;
            mWorldScaleTween.to = new Vector3(1,1,1);
            mWorldAlphaTween.from = 0;
            mWorldAlphaTween.to = 1;

            mMapPosTween.from = new Vector3(0,0,0);
            mMapPosTween.to = new Vector3(mMapPosInWorld.x,mMapPosInWorld.y,0);
            mMapScaleTween.from  = new Vector3(1,1,1);
            mMapScaleTween.to = new Vector3(mScale,mScale,mScale);
            mMapAlphaTween.from = 1;
            mMapAlphaTween.to = 0;


            // Only the incoming container is activated; the outgoing one is faded out by its alpha
            // tween and is not deactivated.
            _worldMapContainer.gameObject.SetActive(true);
            mMapAlphaTween.ResetToBeginning();
            mWorldAlphaTween.ResetToBeginning();
            mWorldPosTween.ResetToBeginning();
            mWorldScaleTween.ResetToBeginning();
            mMapPosTween.ResetToBeginning();
            mMapScaleTween.ResetToBeginning();


            mWorldPosTween.Play(true);
            mWorldScaleTween.Play(true);
            mMapPosTween.Play(true);
            mMapScaleTween.Play(true);
            mWorldAlphaTween.Play(true);
            mMapAlphaTween.Play(true);
        }
        else
        {
            mWorldPosTween.from = new Vector3(0, 0, 0);
            mWorldPosTween.to = new Vector3(- mMapPosInWorld.x/mScale,- mMapPosInWorld.y/mScale,0);
            mWorldScaleTween.from = new Vector3(1,1,1) ;
            mWorldScaleTween.to = new Vector3(1/mScale,1/mScale,1);
            mWorldAlphaTween.from = 1;
            mWorldAlphaTween.to = 0;
            // The local map is placed at its zoomed-out pose before playing, so the reverse tween
            // starts from where the world view left it.
            mMapPosTween.transform.localScale = new Vector3(mScale,mScale,mScale);
            mMapPosTween.transform.localPosition = new Vector3(mMapPosInWorld.x,mMapPosInWorld.y,0);
            mMapPosTween.from = new Vector3(mMapPosInWorld.x,mMapPosInWorld.y,0);
            mMapPosTween.to = new Vector3(0,0,0);
            mMapScaleTween.from  = new Vector3(mScale,mScale,mScale);
            mMapScaleTween.to = new Vector3(1,1,1);
            mMapAlphaTween.from = 0;
            mMapAlphaTween.to = 1;

            _mapContainer.gameObject.SetActive(true);
            mMapAlphaTween.ResetToBeginning();
            mWorldAlphaTween.ResetToBeginning();
            mWorldPosTween.ResetToBeginning();
            mWorldScaleTween.ResetToBeginning();
            mMapPosTween.ResetToBeginning();
            mMapScaleTween.ResetToBeginning();
            mWorldPosTween.Play(true);
            mWorldScaleTween.Play(true);
            mMapPosTween.Play(true);
            mMapScaleTween.Play(true);
            mWorldAlphaTween.Play(true);
            mMapAlphaTween.Play(true);
        }
    }

    /// <summary>
    /// Called when the local map position tween ends; it shows only the point root for the view
    /// that is now visible.
    /// </summary>
    void ShowTweenFinish()
    {
        if (isShowWorld)
        {
            _worldMapPointRoot.SetActive(true);
        }
        else
        {
            _mapPointRoot.SetActive(true);
        }
    }
    
    /// <summary>
    /// Texture callbacks ignore a null result, which leaves the previous texture in place, and snap
    /// the widget to the loaded texture.
    /// </summary>
    void MapTextureLoaded(string str, object obj)
    {
        if (obj == null)
            return;
        _mapTexture.mainTexture = obj as Texture;
		UEUITools.SnapTexure( _mapTexture );
    }

    void WorldTextureLoaded(string str, object obj)
    {
        if (obj == null)
            return;
        _worldMapTexture.mainTexture = obj as Texture;
		UEUITools.SnapTexure( _worldMapTexture );
    }

    /// <summary>
    /// Clears both textures, then releases the assets under the same keys and callbacks used when
    /// loading them.
    /// </summary>
    public override void OnClose()
    {
        base.OnClose();
		_worldMapTexture.mainTexture = null;
		_mapTexture.mainTexture = null;
        UEUITools.ReleaseAsset("Interface&Atlas&Textures&Texture_Map&world", WorldTextureLoaded, true);
        UEUITools.ReleaseAsset(mMapImgPath, MapTextureLoaded, true);
    }

    /// <summary>
    /// Drops the references to the pools and route data; the marker GameObjects themselves are not
    /// destroyed here.
    /// </summary>
    protected override void OnDestroy()
    {
        base.OnDestroy();
        mEnemyList = null;
        mTeamList = null;
        mConfigList = null;
        mFactionList = null;
        mMapSceneList = null;
        mPathPostionList = null;
        mPathPointPos = null;
        pathsGameObjectList = null;
        PosGO = null;
    }
}
