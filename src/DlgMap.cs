/*
 * Drives a map dialog that lists the current instance's configured map points, nearby enemies and
 * team members, switches server lines, toggles a world map view and shares the player's
 * coordinates. OnInit reads the instance configuration, builds the fixed point entries, sets up
 * the line and world buttons, and sends requests for the line list and enemy info. RefreshEnemy
 * and RefreshLine take that data and rebuild their lists. Tick updates the position label every
 * frame and, about once a second, rebuilds the point list, the world member list and the
 * occupation label. OperateCall can switch to the world view and mark a line that the line list
 * highlights.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using LANRAREL;
using LANRAREL.Common;
using LANRAREL.Rpcdata;

public class DlgMap : DlgPanel
{
    /// <summary>
    /// SelectPointBack acts only on CONFIG, ENEMY and TEAM entries; the rest of the code builds
    /// only these three kinds.
    /// </summary>
    public enum POINT_TYPE
    {
        TEAM = 0,
        CONFIG,
        ENEMY,
        HOST,
        TARGET
    }

    /// <summary>
    /// One row of the point list; roleId is set for enemy and team rows and stays 0 for configured
    /// points.
    /// </summary>
    public class MapOption
    {
        public long roleId;
        public string name;
        public POINT_TYPE type;
        public string iconPath;
    }

    public class Enemy
    {
        public EnemyInfo enemyInfo;
        public bool isShow;
    }

    /// <summary>
    /// Local copy of one server line for the line list; load is compared with SERVER_IDLE_MAX_LOAD
    /// to choose the free or busy text.
    /// </summary>
    public class LineInfo
    {
        public int lineId;
        public string name;
        public int load;
    }

    /// <summary>
    /// Loads strictly below this show as free and the rest as busy, e.g. load 49 shows LINE_FREE
    /// and load 50 shows LINE_BUSY.
    /// </summary>
    public const int SERVER_IDLE_MAX_LOAD = 50;

    public DlgMapChild _Map;
    public UILabel _nameLabel;
    public UILabel _postionLabel;
    public DlgButton _lineBtn;
    public UILabel _lineLabel;
    public DlgScrollView _lineScroll;
    public DlgButton _worldBtn;
    public DlgButton _backBtn;
    public DlgButton _findBtn;
    public DlgButton _posBtn;
    public DlgScrollView _pointScroll;
    public DlgScrollView _worldMemberScroll;
    public UILabel _OccupationLabel;

    /// <summary>
    /// Holds every line except the current one, so a line cell index maps only to other lines.
    /// </summary>
    private List<LineInfo> LineList = new List<LineInfo>();
    private List<MapOption> ConfigOptionList = new List<MapOption>();
    private List<MapOption> EnemyOptionList = new List<MapOption>();
    /// <summary>
    /// Rebuilt by RefreshPointView in a fixed order: configured points first, then present enemies,
    /// then team members, and point cells index straight into it.
    /// </summary>
    private List<MapOption> AllOptionList = new List<MapOption>();
    private List<TeamMember> memberInfoList = new List<TeamMember>();
    /// <summary>
    /// Set from the second OperateCall parameter; -1 means no line is marked.
    /// </summary>
    private int mShowLineId = -1;		//当前界面进入选中的线

    RpcDataVector<EnemyInfo> mEnemyInfo;

    private UEHostPlayer mHostPlayer = null;
    private string mMapName = null;
    /// <summary>
    /// Counts elapsed milliseconds in Tick and fires once its 1000 ms period is reached.
    /// </summary>
    private UECounter Counter;
    public override void OnInit()
    {
        base.OnInit();
        if(_lineBtn != null)
        {
            _lineBtn.SetOnClickCallback(OnLineBtnClick);
        }

        if(_findBtn != null)
        {
            _findBtn.Show(false);
        }

        if(_posBtn != null)
        {
            _posBtn.SetOnClickCallback(OnPosBtnClick);
        }

        if(_worldBtn != null)
        {
            _worldBtn.SetOnClickCallback(OnWoldBtnClick);
        }

        if(_backBtn)
        {
            _backBtn.SetOnClickCallback(OnBackBtnClick);
        }
        // The counter is created before the early returns below, so it exists even if setup stops
        // partway.
        Counter = new UECounter();
        Counter.period = 1000;
        Counter.pause = false;
        // With no host player, OnInit stops here and Tick returns at once every frame.
        mHostPlayer = UEGlobal.GetHostPlayer();
        if(mHostPlayer == null)
        {
            return;
        }

        UEGameRun gr = UEGlobal.GetGameRun();
        if(gr == null || gr.GameWorld == null)
        {
            return;
        }

        int iInstanceID = gr.GameWorld.InstanceID;
        
        UEInstance instanceConf = UEGlobal.GetInsanceConf();
        if(instanceConf == null)
        {
            return;
        }
        
        InstanceInfo instanceInfo = instanceConf != null ? instanceConf.GetInstanceInfo(iInstanceID) : null;
        
        // Only points flagged showInList become entries, kept in their order within mapPointList.
        ConfigOptionList.Clear();
        if(instanceInfo == null || instanceInfo.mapPointList == null)
        {
            return;
        }

        for(int i = 0; i < instanceInfo.mapPointList.Count; i++)
        {
            if(instanceInfo.mapPointList[i].showInList)
            {
                MapOption option = new MapOption();
                option.name = instanceInfo.mapPointList[i].name;
                option.type = POINT_TYPE.CONFIG;
                option.iconPath = instanceInfo.mapPointList[i].imgPath;
                ConfigOptionList.Add(option);
            }
        }
        mMapName = instanceInfo.Name;
        if(_nameLabel != null)
        {
            _nameLabel.text = instanceInfo.Name;
        }

        if(_lineLabel != null && _lineScroll != null && _lineBtn != null)
        {
            if(instanceInfo.canswitchLine)
            {
                _lineLabel.text = string.Format(UEGlobal.GetString("ROLE_LINE2"), UEGlobal.GetServerListMan().CurLineID.ToString());
                _lineBtn.Show(true);
                _lineScroll.Show(true);
                // The list starts with zero cells and is filled once RefreshLine receives the line
                // data.
                _lineScroll.Init(0, CreateLineCallBack, SelectLineCallBack);
                _lineScroll.UpdateView();
                UEC2SDlv.GetLineList(mHostPlayer.CID);
            }
            else
            {
                _lineBtn.Show(false);
                _lineScroll.Show(false);
            }
        }

        if(_pointScroll != null)
        {
            _pointScroll.Show(true);
        }
       
        if(_worldMemberScroll != null)
        {
            _worldMemberScroll.Show(false);
        }
       
        // Requests enemy data for the host player; the results are shown through RefreshEnemy.
        UEC2SDlv.GetEnemyInfo(mHostPlayer.CID);

        if(_worldBtn != null && _backBtn != null)
        {
            //如果可见
            if(instanceInfo.IsShowInMap)
            {
                _worldBtn.Show(true);
                _backBtn.Show(false);
            }
            else
            {
                _worldBtn.Show(false);
                _backBtn.Show(false);
            }
        }
        // Fills the member list and occupation label at once instead of waiting for the first
        // one-second tick.
        RefreshWorldMeamberView();
        RefreshOccupationInfo();
        if(_Map != null)
        {
            // Sets up the map's coordinate mapping from three corner coordinates and the map's
            // size.
            _Map.SetScale(instanceInfo.coordinaterLD, instanceInfo.coordinaterRU, instanceInfo.coordinaterLU, instanceInfo.mapWidth, instanceInfo.mapHeight);
            _Map.InitInfo();
        }
    }

    /// <summary>
    /// Shows the league name returned for the current instance, or an empty label when it is empty
    /// or no game world exists.
    /// </summary>
    private void RefreshOccupationInfo()
    {
        if(_OccupationLabel != null)
        {
            bool isHaveOccupation = false;
            string leagueName = string.Empty;
            UEGameRun gr = UEGlobal.GetGameRun();
            if (gr != null && gr.GameWorld != null)
            {
                int iInstanceID = gr.GameWorld.InstanceID;
                leagueName = UEGlobal.GetOccupationLeagueName(iInstanceID);
                isHaveOccupation = !string.IsNullOrEmpty(leagueName);
            }
            if (isHaveOccupation)
            {
                _OccupationLabel.text = leagueName;
            }
            else
            {
                _OccupationLabel.text = string.Empty;
            }
        }
    }

    /// <summary>
    /// Replaces every enemy entry and hands the full list to the map. The point list later keeps
    /// only enemies that GetElsePlayer finds, then rebuilds with the tween played.
    /// </summary>
    public void RefreshEnemy(RpcDataVector<EnemyInfo> infos)
    {
        mEnemyInfo = infos;
        EnemyOptionList.Clear();
        for(int i = 0; i < infos.Count; ++i)
        {
            EnemyInfo info = infos[i] as EnemyInfo;
            MapOption option = new MapOption();
            option.type = POINT_TYPE.ENEMY;
            option.name = info.name.getString("UNICODE");
            option.roleId = info.roleid;
            option.iconPath = "map_enemy_ico";
            EnemyOptionList.Add(option);
        }

        _Map.EnemyInfo = EnemyOptionList;
        RefreshPointView(true);
    }

    public void RefreshLine(RpcDataVector<LANRAREL.Rpcdata.LineInfo> lines)
    {
        LineList.Clear();
        for(int i = 0; i < lines.Count; ++i)
        {
            LANRAREL.Rpcdata.LineInfo info = lines[i] as LANRAREL.Rpcdata.LineInfo;
            if(UEGlobal.GetServerListMan().CurLineID == info.id)
            {
                continue;
            }
            LineInfo line = new LineInfo();
            line.lineId = info.id;
            line.load = info.load;
            line.name = info.name.getString("UNICODE");
            LineList.Add(line);
        }
        _lineScroll.Init(LineList.Count, CreateLineCallBack, SelectLineCallBack);
        _lineScroll.UpdateView();
    }

    /// <summary>
    /// The position label drops the height axis and casts x and z to int, which truncates toward
    /// zero, e.g. x = -3.7 shows -3.
    /// </summary>
    protected override void Tick()
    {
        base.Tick();
        if (mHostPlayer == null)
        {
            return;
        }
        Vector3 pos = mHostPlayer.GetPos();
        _postionLabel.text = (int)pos.x + "," + (int)pos.z;

        // Elapsed time is added in milliseconds, so the refresh runs about once per 1000 ms, and
        // the reset starts the next period.
        if (Counter != null && Counter.IncCounter((uint)(Time.deltaTime * 1000)))
        {
            RefreshPointView();
            RefreshWorldMeamberView();
            RefreshOccupationInfo();
            Counter.Reset(false);
        }
    }

    /// <summary>
    /// Enemies are included only while GetElsePlayer returns a player for their roleId. Team
    /// members are added if they are not the host and MemberShowInMap allows them, and the leader
    /// gets its own icon.
    /// </summary>
    private void RefreshPointView(bool showTween = false)
    {
        AllOptionList.Clear();
        AllOptionList.AddRange(ConfigOptionList);
        for(int i = 0; i <EnemyOptionList.Count; i ++ )
        {
            UEElsePlayer player =UEGlobal.GetElsePlayer(EnemyOptionList[i].roleId, 0, false);
            if(player != null)
            {
                AllOptionList.Add(EnemyOptionList[i]);
            }
        }
        if(mHostPlayer.Team != null)
        {
            for (int i = 0; i < mHostPlayer.Team.memberList.Count; i++)
            {
                if(mHostPlayer.Team.memberList[i].roleid != mHostPlayer.CID)
                {
                    //判定在不在地图显示队员
                    if (mHostPlayer.Team.MemberShowInMap(mHostPlayer.Team.memberList[i].roleid) == false)
                    {
                        continue;
                    }
                    MapOption teamOption = new MapOption();
                    teamOption.type = POINT_TYPE.TEAM;
                    teamOption.name = mHostPlayer.Team.memberList[i].name.getString("UNICODE");
                    teamOption.roleId = mHostPlayer.Team.memberList[i].roleid;
                    if (mHostPlayer.Team.memberList[i].roleid == mHostPlayer.Team.GetLeaderId())
                    {
                        teamOption.iconPath = "map_teammaster_ico";
                    }
                    else
                    {
                        teamOption.iconPath = "map_teamer_ico";
                    }
                    AllOptionList.Add(teamOption);
                }
            }
        }
        // If the row count is unchanged and non-zero, only cell contents are redrawn with no
        // tween. Otherwise the scroll is rebuilt, e.g. 5 rows staying 5 redraws, and a new enemy
        // making 6 rebuilds.
        if (_pointScroll.GetCellCount() > 0 && _pointScroll.GetCellCount() == AllOptionList.Count)
        {
            _pointScroll.UpdateViewOnly();
        }
        else
        {
            _pointScroll.Init(AllOptionList.Count, CreatePointBack, SelectPointBack);
            _pointScroll.PlayTweenOnUpdateView = showTween;
            _pointScroll.UpdateView();
        }
    }

    /// <summary>
    /// Fills cell component 0 with the entry name and component 1 with its icon sprite.
    /// </summary>
    private void CreatePointBack(DlgGridCell cell, int index)
    {
        UILabel name = cell.GetCellComponent<UILabel>(0);
        if(name != null)
        {
            name.text = AllOptionList[index].name;
        }
        UISprite plate = cell.GetCellComponent<UISprite>(1);
        if(plate != null)
        {
            plate.spriteName = AllOptionList[index].iconPath;
        }
    }

    /// <summary>
    /// The index is passed directly for configured points, which works because they occupy the
    /// leading indices in ConfigOptionList order. Enemy and team rows pass their roleId.
    /// </summary>
    private void SelectPointBack(DlgGridCell cell, int index)
    {
        if(AllOptionList[index].type == POINT_TYPE.CONFIG)
        {
            _Map.CheckConfigPoint(index);
        }
        if(AllOptionList[index].type == POINT_TYPE.ENEMY)
        {
            _Map.CheckEnemyPoint(AllOptionList[index].roleId);
        }
        if(AllOptionList[index].type == POINT_TYPE.TEAM)
        {
            _Map.CheckTeamPoint(AllOptionList[index].roleId);
        }
    }

    /// <summary>
    /// Lists team members other than the host that MemberShowInWorld allows, rebuilding the scroll
    /// on every call. With no team it shows zero cells and no select callback.
    /// </summary>
    private void RefreshWorldMeamberView(bool showTween = false)
    {
        if(_worldMemberScroll == null)
        {
            return;
        }
        if(mHostPlayer != null && mHostPlayer.Team != null)
        {
             memberInfoList.Clear();
             for (int i = 0; i < mHostPlayer.Team.memberList.Count; i++)
             {
                 if (mHostPlayer.Team.memberList[i].roleid != mHostPlayer.CID)
                 {
                     //判定在不在世界显示队员
                     if (mHostPlayer.Team.MemberShowInWorld(mHostPlayer.Team.memberList[i].roleid) == false)
                     {
                         continue;
                     }
                     memberInfoList.Add(mHostPlayer.Team.memberList[i]);
                 }
             }
             _worldMemberScroll.Init(memberInfoList.Count, WorldMemberCreate, WorldMemberSelect);
             _worldMemberScroll.PlayTweenOnUpdateView = showTween;
             _worldMemberScroll.UpdateView();
        }
        else
        {
            _worldMemberScroll.Init(0, WorldMemberCreate, null);
            _worldMemberScroll.PlayTweenOnUpdateView = showTween;
            _worldMemberScroll.UpdateView();
        }
    }

    /// <summary>
    /// The member list is rebuilt every second, so out-of-range indices are ignored.
    /// </summary>
    private void WorldMemberCreate(DlgGridCell cell, int index)
    {
        if(index < 0 || index >= memberInfoList.Count)
        {
            return;
        }
        UILabel name = cell.GetCellComponent<UILabel>(0);
        if(name != null)
        {
            name.text = memberInfoList[index].name.getString("UNICODE");
        }
        UISprite plate = cell.GetCellComponent<UISprite>(1);
        if(plate != null)
        {
            if(memberInfoList[index].roleid == mHostPlayer.Team.GetLeaderId())
            {
                plate.spriteName = "map_teammaster_ico";
            }
            else
            {
                plate.spriteName = "map_teamer_ico";
            }
        }
    }

    /// <summary>
    /// The same index guard protects a selection made after the member list has shrunk.
    /// </summary>
    private void WorldMemberSelect(DlgGridCell cell, int index)
    {
        if(index < 0 || index >= memberInfoList.Count)
        {
            return;
        }
        _Map.CheckTeamInWorld(memberInfoList[index].roleid);
    }

    /// <summary>
    /// Toggles the line list based on whether its object is currently active.
    /// </summary>
    private void OnLineBtnClick()
    {
        bool isShow = _lineScroll.gameObject.activeSelf;
        _lineScroll.Show(!isShow);
    }

    private void OnPointBtnClick()
    {
        //如果在世界地图下，不响应
        if(_Map.isShowWorld)
        {
            return;
        }
        bool isShow = _pointScroll.gameObject.activeSelf;
        _pointScroll.Show(!isShow);
    }

    /// <summary>
    /// Enters the world view: hides the point list and occupation label, shows the member list and
    /// puts the WORLD_MAP text in the name label. OnBackBtnClick reverses each step.
    /// </summary>
    private void OnWoldBtnClick()
    {
        _worldBtn.Show(false);
        _backBtn.Show(true);
        _Map.ShowWorld(true);
        _pointScroll.Show(false);
        _worldMemberScroll.Show(true);
        _nameLabel.text = UEGlobal.GetString("WORLD_MAP");
        _OccupationLabel.active = false;
    }

    private void OnBackBtnClick()
    {
        _worldBtn.Show(true);
        _backBtn.Show(false);
        _Map.ShowWorld(false);
        _pointScroll.Show(true);
        _worldMemberScroll.Show(false);
        // Restores the instance name saved in OnInit; it stays null if OnInit stopped before
        // reading it.
        _nameLabel.text = mMapName;
        _OccupationLabel.active = true;
    }

    /// <summary>
    /// Closes the dialog first, then asks the chat manager, if present, to add the player's
    /// coordinates.
    /// </summary>
    private void OnPosBtnClick()
    {
        Close();
        if(UEGlobal.GetChatMan() != null)
        {
            UEGlobal.GetChatMan().AddPlayerCoord();
        }
    }

    /// <summary>
    /// Component 2 highlights the line marked through OperateCall, and the name uses ROLE_LINE2
    /// with the line id.
    /// </summary>
    private void CreateLineCallBack(DlgGridCell cell, int index)
    {
        UILabel name = cell.GetCellComponent<UILabel>(0);
        UILabel load = cell.GetCellComponent<UILabel>(1);
        Transform select = cell.GetCellComponent<Transform>(2);
        if(select != null)
        {
            select.gameObject.SetActive(LineList[index].lineId == mShowLineId);
        }
        name.text = string.Format(UEGlobal.GetString("ROLE_LINE2"), LineList[index].lineId);
        if(LineList[index].load < SERVER_IDLE_MAX_LOAD)
        {
            load.text = UEGlobal.GetString("LINE_FREE");
        }
        else
        {
            load.text = UEGlobal.GetString("LINE_BUSY");
        }

        //显示上，如果是联盟战分线，需要显示为联盟战分线
        bool bIsInWar = UEGlobal.GetLeagueActivityMan() != null ? UEGlobal.GetLeagueActivityMan().IsInActivityTime(UELeagueActivityMan.LeagueActivityType.War) : false;
        // During the league war period, the instance's leagueWarLine shows LINE_LEAGUE_WAR in
        // place of the free or busy text, but only while IsLeagueMapActived is true for that
        // instance.
        if (bIsInWar)
        {
            InstanceInfo iinfo = UEGlobal.GetInsanceConf().GetInstanceInfo(UEGlobal.GetGameRun().GameWorld.InstanceID);
            if (iinfo != null && iinfo.leagueWarLine == LineList[index].lineId &&
                UEGlobal.GetLeagueActivityMan() != null && UEGlobal.GetLeagueActivityMan().IsLeagueMapActived(iinfo.InstID))
            {
                load.text = UEGlobal.GetString("LINE_LEAGUE_WAR");
            }
        }
    }

    /// <summary>
    /// Clears the mark only on the tapped cell and resets mShowLineId, then changes to the chosen
    /// line and closes the dialog.
    /// </summary>
    private void SelectLineCallBack(DlgGridCell cell, int index)
    {
        if (mShowLineId != -1)
        {//说明有进线提示框的参数
            mShowLineId = -1;
            Transform select = cell.GetCellComponent<Transform>(2);
            if (select != null)
            {
                select.gameObject.SetActive(false);
            }
        }

        UEHostPlayer HostPlayer = UEGlobal.GetHostPlayer();
        if (HostPlayer != null)
        {
            HostPlayer.ChangeLine(LineList[index].lineId, true);
        }
        Close();
    }

    public override void OperateCall(string str)
    {
        base.OperateCall(str);

        if (string.IsNullOrEmpty(str))
        {
            return;
        }
        
        string[] param = str.Split('|');
        if (param.Length > 0 && !string.IsNullOrEmpty(param[0]))
        {
            int ifocusme = 0;
            int.TryParse(param[0], out ifocusme);
            if (ifocusme == 1)
            {//世界
                OnWoldBtnClick();
            }
        }

        if (param.Length > 1 && !string.IsNullOrEmpty(param[1]))
        {
            int iLine = -1;
            if (int.TryParse(param[1], out iLine))
            {
                mShowLineId = iLine;
            }
        }
    }

    /// <summary>
    /// Drops the list references when the panel is destroyed.
    /// </summary>
    protected override void OnDestroy()
    {
        base.OnDestroy();
        LineList = null;
        ConfigOptionList = null;
        EnemyOptionList = null;
        AllOptionList = null;
        memberInfoList = null;
        mEnemyInfo = null;
    }
}
