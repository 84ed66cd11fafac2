/*
 * Plans and tracks the host player's automatic movement, possibly across instances. A call to
 * FindPathToPos builds a goal list. For a cross-instance move the first goal is the nearest
 * transfer point in the source instance and the second is the destination; otherwise there is one
 * goal. The path inside the current world always leads to the first goal. After a world load,
 * FinishedOnLoadWorld drops leading goals from other instances so the next goal becomes current.
 * An optional line renderer draws the current path while debugging is switched on.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using BelraVex;

public class UEAutoMoveAgent
{
    /// <summary>
    /// Goal inside one instance; radius stays 0 unless the goal was built from a transfer point.
    /// </summary>
    public class AutoMoveGoalNode
    {
        public int instanceID;
        public Vector3 goalPos;
        public float radius = 0f;
    }
    /// <summary>
    /// Ordered goals still to reach; index 0 is always the goal for the world the player is in.
    /// </summary>
    private List<AutoMoveGoalNode> _moveGoalNodeList = new List<AutoMoveGoalNode>();

    /// <summary>
    /// Waypoints inside the current world toward goal 0; this list is replaced, not refilled,
    /// whenever a path is computed.
    /// </summary>
    private List<Vector3> _curInstancePath = new List<Vector3>();

    private UEDebugRender _MoveObj = null;
    private bool showDebugPath = false;

    public UEAutoMoveAgent()
    {
        return ;
    }

    public bool isCrossInstance
    {
        private set;
        get;
    }

    /// <summary>
    /// The debug renderer survives a reset; only its points are cleared.
    /// </summary>
    public void Reset()
    { 
        isCrossInstance = false;
        _moveGoalNodeList.Clear();
        _curInstancePath.Clear();

        if (_MoveObj != null)
        { 
            _MoveObj.PosList.Clear();
        }
    }

    /// <summary>
    /// Turning the display on draws nothing until the next path is computed; turning it off erases
    /// the current line.
    /// </summary>
    public void ShowDebugPath()
    {
        showDebugPath = !showDebugPath;
        if (!showDebugPath && _MoveObj != null)
        {
            _MoveObj.PosList.Clear();
        }
    }

    /// <summary>
    /// Does nothing until SetPoint has created the renderer.
    /// </summary>
    public void Tick()
    {
        if (_MoveObj != null)
        { 
            _MoveObj.Update();
        }
    }

    public void ClearCurrentInstancePath()
    {
        _curInstancePath.Clear();
    }

    /// <summary>
    /// The renderer is created lazily on the first call while debugging is on, so it is never
    /// allocated in normal play.
    /// </summary>
    private void SetPoint(List<Vector3> list)
    {
        if (!showDebugPath)
        {
            return;
        }

        if (_MoveObj == null)
        {
            _MoveObj = new UEDebugRender();
            _MoveObj.CreateLineRender();
        }
        _MoveObj.PosList.Clear();
        for (int i = 0; i < list.Count; i++)
        {
            _MoveObj.SetPoint(i, list[i]);
        }
    }

    /// <summary>
    /// fromInstanceID and fromPos only choose the exit transfer point; the in-world path itself
    /// starts from the host's current position. showNotify only controls whether failures are shown
    /// to the player.
    /// </summary>
    public bool FindPathToPos(int fromInstanceID, Vector3 fromPos, int destInstanceID, Vector3 destPos, bool showNotify = false)
    {
        if (!GenerateMoveGoalNodeList(fromInstanceID, fromPos, destInstanceID, destPos, showNotify))
        {
            return false;
        }

        if (!FindPathToCurGoalNode())
        {
            if (showNotify)
            { 
                UEGlobal.ShowNotify(UEGlobal.GetString("JUMP_MAP_CANNOT_FIND_PATH"), DlgTipMan.MessageType.ERROR, false);
            }
            return false;
        }

        return true;
    }

    // 如果curInstancePath为空的话就重新生成一次
    // 如果index 为curInstancePath的count直接就返回false
    // 如果当前坐标不能寻路到该点那么curInstancePath为空那么就返回fasle
    public bool GetNextPosInCurrentMap(ref int index, ref Vector3 nextPos)
    {
        // An empty path triggers a recomputation and forces index back to 0. The caller is
        // expected to advance index itself between calls.
        if (_curInstancePath.Count < 1)
        {
            if (FindPathToCurGoalNode())
            {
                index = 0;
                nextPos = _curInstancePath[index];
            }
            else
            { 
                return false;
            }
        } 
        else
        {
            if (index >= _curInstancePath.Count)
            {
                return false;
            } else
            {
                nextPos = _curInstancePath[index];
            }
        }

        return true;
    }

    /// <summary>
    /// Returns the live list, not a copy. Once a new path replaces the field, a list obtained
    /// earlier no longer tracks the agent.
    /// </summary>
    public List<Vector3> GetCurrentMapRoute()
    { 
        return _curInstancePath;
    }

    /// <summary>
    /// An empty path counts as already being at the last point.
    /// </summary>
    public bool IsMoveIndexIsLastInCurMap(int index)
    {
        if (_curInstancePath.Count < 1)
        {
            return true;
        }
        if (index == _curInstancePath.Count - 1)
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// True only when a single goal remains, meaning the move ends in this world; with two goals
    /// the end of the path is a transfer point instead.
    /// </summary>
    public bool IsMoveIndexIsLastOfTheMove(int index) 
    {
        if (_moveGoalNodeList.Count == 1)
        {
            if (_curInstancePath.Count < 1)
            {
                return true;
            }
            if (index == _curInstancePath.Count - 1)
            {
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// For a cross-instance move this is the exit transfer point's radius. Once only the
    /// destination remains, it is 0 because destination nodes never set a radius.
    /// </summary>
    public bool GetCurTransRadius(ref float radius)
    {
        if (_moveGoalNodeList.Count < 1)
        {
            return false;
        }

        radius = _moveGoalNodeList[0].radius;

        return true;
    }

    /// <summary>
    /// Goals are dropped from the front until one matches the new world's instance. If none
    /// matches, the list empties while isCrossInstance keeps its old value.
    /// </summary>
    public void FinishedOnLoadWorld()
    {
        UEHostPlayer host = UEGlobal.GetHostPlayer();
        if (host == null || !host.IsAutoMoving())
        {
            Reset();
            return;
        }

        UEWorld world = UEGlobal.GetCurWorld();
        if (_moveGoalNodeList.Count < 1 || world == null)
        {
            Reset();
            return;
        }

        List<AutoMoveGoalNode> removeList = new List<AutoMoveGoalNode>();
        for (int i = 0; i < _moveGoalNodeList.Count; i++)
        {
            if (_moveGoalNodeList[i].instanceID != world.InstanceID)
            {
                removeList.Add(_moveGoalNodeList[i]);
            }
            else
            {
                break;
            }
        }

        for (int i = 0; i < removeList.Count; i++)
        {
            _moveGoalNodeList.Remove(removeList[i]);
        }

        // The old path belonged to the previous world, so it is cleared and GetNextPosInCurrentMap
        // recomputes it on demand.
        _curInstancePath.Clear();

        // With only the destination left, the move is now local, and the auto-move state's counter
        // is reset.
        if (_moveGoalNodeList.Count == 1)
        {
            isCrossInstance = false;
            host.FSM.AutoMove.ResetCnt();
        }
    }

    //如果获得true表示，要跳到下一个副本了，那么就调用该函数，看看下一个副本是哪一个
    //如果只有一个节点了，那么之前返回的应该是false，已经不需要调用该函数了
    public bool GetTransDestInfo(ref int instanceID, ref int transPointID)
    {
        UEWorld world = UEGlobal.GetCurWorld();
        if (_moveGoalNodeList.Count < 2 || world == null)
        {
            return false;
        }

        // When the two goals share an instance, this returns true without touching instanceID or
        // transPointID.
        if (_moveGoalNodeList[0].instanceID != _moveGoalNodeList[1].instanceID)
        {
            instanceID = _moveGoalNodeList[1].instanceID;

            UEInstance inst = UEGlobal.GetInsanceConf();
            InstanceInfo info = inst.GetInstanceInfo(instanceID);
            if (info == null)
            {
                return false;
            }
            // The arrival point chosen is the transfer point nearest to the final destination, not
            // the one stored for the source map.
            InstanceInfo.TransPoint trans = info.FindNearestTransPos(_moveGoalNodeList[1].goalPos);
            if (trans == null)
            {
                return false; 
            }

            transPointID = trans.id;
        }

        return true;
    }

    private bool FindPathToCurGoalNode()
    {
        UEWorld world = UEGlobal.GetCurWorld();
        if (_moveGoalNodeList.Count < 1 || world == null)
        {
            return false;
        }

        // Only the goal is passed in; the start is the host's own position as resolved by the
        // world.
        _curInstancePath = world.GetPathListBetweenTwoPosForHost(_moveGoalNodeList[0].goalPos);
        if (_curInstancePath.Count < 1)
        {
            return false;
        }

        List<Vector3> debugList = new List<Vector3>(_curInstancePath);
        // The debug line is prefixed with the host's position so it starts at the player rather
        // than at the first waypoint.
        debugList.Insert(0, UEGlobal.GetHostPlayer().GetPos());
        SetPoint(debugList);

        return true;
    }

    private bool GenerateMoveGoalNodeList(int fromInstanceID, Vector3 fromPos, int destInstanceID, Vector3 destPos, bool showNotify = false)
    {
        // Any previous plan is discarded before validation, so a failed call still leaves no
        // goals.
        _moveGoalNodeList.Clear();
        _curInstancePath.Clear();

        isCrossInstance = false;

        if (fromInstanceID != destInstanceID)
        {
            isCrossInstance = true;

            UEInstance inst = UEGlobal.GetInsanceConf();

            InstanceInfo info = inst.GetInstanceInfo(fromInstanceID);
            if (info == null)
            {
                if (showNotify)
                {
                    UEGlobal.ShowNotify(UEGlobal.GetString("JUMP_MAP_NO_CUR_MAP"), DlgTipMan.MessageType.ERROR, false);
                }
                return false;
            }
            InstanceInfo.TransPoint trans = info.FindNearestTransPos(fromPos);
            if(trans == null)
            {
                if (showNotify)
                {
                    UEGlobal.ShowNotify(UEGlobal.GetString("JUMP_MAP_NO_CUR_MAP_TRANS_POINT"), DlgTipMan.MessageType.ERROR, false);
                }
                return false;
            }
            
            InstanceInfo info2 = inst.GetInstanceInfo(destInstanceID);
            if (info2 == null)
            {
                if (showNotify)
                {
                    UEGlobal.ShowNotify(UEGlobal.GetString("JUMP_MAP_NO_TARGET_MAP"), DlgTipMan.MessageType.ERROR, false);
                }
                return false;
            }

            // A missing host player is treated like an insufficient level; needLv of the
            // destination gates the whole move.
            if (UEGlobal.GetHostPlayer() == null || UEGlobal.GetHostPlayer().Level < info2.needLv)
            {
                if (showNotify)
                {
                    UEGlobal.ShowNotify(string.Format(UEGlobal.GetString("JUMP_MAP_LV_LESS"), info2.needLv.ToString()), DlgTipMan.MessageType.ERROR, false);
                }
                return false;
            }
            

            // trans2 only checks that the destination has a transfer point and is not stored;
            // GetTransDestInfo looks the arrival point up again later.
            InstanceInfo.TransPoint trans2 = info2.FindNearestTransPos(destPos);
            if (trans2 == null)
            {
                if (showNotify)
                {
                    UEGlobal.ShowNotify(UEGlobal.GetString("JUMP_MAP_NO_TARGET_MAP_TRANS_POINT"), DlgTipMan.MessageType.ERROR, false);
                }
                return false;
            }

            AutoMoveGoalNode c = new AutoMoveGoalNode();
            c.instanceID = fromInstanceID;
            c.goalPos = trans.pos;
            c.radius = trans.radius;

            _moveGoalNodeList.Add(c);
        }

        // The destination node is appended in both cases, so a local move has exactly one node and
        // a cross-instance move has two.
        AutoMoveGoalNode b = new AutoMoveGoalNode();
        b.instanceID = destInstanceID;
        b.goalPos = destPos;

        _moveGoalNodeList.Add(b);

        return true;
    }
}
