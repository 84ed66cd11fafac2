using System;
using System.Collections.Generic;
using UnityEngine;

/************************************************************************/
/* 缓存C2S命令的类                                                      */
/************************************************************************/
public class UEC2SCmdCache {
    /// <summary>
    /// The single shared instance is created when the class is first used, so every caller of
    /// GetInstance works against the same counters, queued requests and last-sent values.
    /// </summary>
    static UEC2SCmdCache mInstance = new UEC2SCmdCache();
    public static UEC2SCmdCache GetInstance(){return mInstance; }
    //------------------------------------------------------------------
    long mLastSelTarget = 0;                //上一次选择目标命令的目标ID
    /// <summary>
    /// Returns true only when a select-target command was sent. A repeat of the last target is
    /// dropped until the counter under key 2 reports full, while a new target is sent at once.
    /// Either way the counter is reset and the target is recorded.
    /// </summary>
    public bool CmdSelectTarget(long idTarget)
    {
        UECounter selTarget = null;
        mDictCmdCounter.TryGetValue(2, out selTarget);
        if (mLastSelTarget != idTarget || selTarget.IsFull())
        {
            selTarget.Reset(false);
            _CmdSelectTarget(idTarget);
            mLastSelTarget = idTarget;

            return true;
        }        
        
        return false;
    }

    /// <summary>
    /// Builds and sends the select-target command with no gating of its own; rate limiting happens
    /// in CmdSelectTarget.
    /// </summary>
    void _CmdSelectTarget(long idTarget)
    {
        UEGSC2SSelectTarget cmd = UEGSCmd.CreateC2SCmd((int)GC2S_MSG_DEF.GC2S_SELECT_TARGET) as UEGSC2SSelectTarget;
        cmd.idTarget = idTarget;        
        UEC2SCmd.SendGSCmd(cmd);
    }
    //------------------------------------------------------------------
    List<int> mListLastLearnSkillID = new List<int>();        //最后一次学技能ID，防止重复发命令
    /// <summary>
    /// A skill ID already in the list is dropped until the counter under key 50 is full. A full
    /// counter first empties the list, so every skill may be sent again. A new ID is sent
    /// immediately and added to the list.
    /// </summary>
    public void CmdLearnSkill(int skillId , bool isUnlock ,bool useContribute)
    {
        UECounter learnSkill = null;
        mDictCmdCounter.TryGetValue(50, out learnSkill);
        if (learnSkill.IsFull() || (!mListLastLearnSkillID.Contains(skillId)))
        {
            if (learnSkill.IsFull())
                mListLastLearnSkillID.Clear();
            learnSkill.Reset(false);

            _CmdLearnSkill(skillId, isUnlock, useContribute);
            mListLastLearnSkillID.Add(skillId);
        }
    }

    /// <summary>
    /// Public and ungated, so calling it directly bypasses the duplicate check in CmdLearnSkill.
    /// </summary>
    public void _CmdLearnSkill(int skillId, bool isUnlock, bool useContribute)
    {
        UEGSC2SLearnSkill cmd = UEGSCmd.CreateC2SCmd((int)GC2S_MSG_DEF.GC2S_LEARN_SKILL) as UEGSC2SLearnSkill;
        cmd.skill_id = (ushort)skillId;
        // Unlock is encoded as 1 for true and 2 for false, not 0, unlike the contribute flag on
        // the next line.
        cmd.is_unLock = (byte)(isUnlock ? 1 : 2);
        cmd.is_useContribute = (byte)(useContribute ? 1 : 0);
        UEC2SCmd.SendGSCmd(cmd);
    }
    //------------------------------------------------------------------
    int mSystemCastSkillCount = 0;          //系统发送释放技能命令的计数
    /// <summary>
    /// Start of the current 500 ms window for counting system casts; starting at 0, the first
    /// system call after 500 ms of uptime closes a window immediately.
    /// </summary>
    uint mSystemCastSkillTimer = 0;
    int mTotalCastSkillCount = 0;           //系统和玩家发送释放技能命令的计数
    uint mTotalCastSkillTimer = 0;          //计数重的的定时器
    /// <summary>
    /// Returns 1 when the cast command was sent and 2 when it was held back. User casts and system
    /// casts are gated differently, but both share the counter under key 9.
    /// </summary>
    public int CmdCastSkill(bool bFromUser, UInt16 skill, long targetId, Vector3 pos
        , Vector3 dir, bool isIgnoreInnerCnt, int qteLevel)
    {
        uint ticketNow = UETimeUtil.GetMilliSecond();
        bool bSend = false;
        if (bFromUser)  
        {
            // User casts normally wait for the shared counter to be full. With isIgnoreInnerCnt
            // set they are sent regardless and leave the counter untouched.
            if (!isIgnoreInnerCnt)
            {
                UECounter castSkill = null;
                mDictCmdCounter.TryGetValue(9, out castSkill);
                if (castSkill != null && castSkill.IsFull())
                {
                    bSend = true;
                    castSkill.Reset(false);
                }
            }
            else
            {
                bSend = true;
            }

            
        }
        else                                //系统设置的频率控制
        {
            UECounter castSkill = null;
            mDictCmdCounter.TryGetValue(9, out castSkill);
            if (castSkill != null)
            {
                // While the counter is paused, every system cast passes. The first time the
                // counter is seen full while unpaused, it is paused and reset, and that cast
                // passes too.
                if (castSkill.pause || castSkill.IsFull())
                {
                    bSend = true;
                    if (!castSkill.pause)
                    {
                        castSkill.pause = true;
                        castSkill.Reset(false);
                    }
                }
            }


            // Every system call is counted, sent or not, to measure how often the system asks for
            // casts.
            mSystemCastSkillCount++;

            if (ticketNow > mSystemCastSkillTimer + 500)
            {
                // This fires when more than 5 calls were counted by the time the window closes.
                // For example, 6 calls give 6000 > 5000, so this call is cancelled, the counter
                // period becomes 400, and the counter is reset and unpaused. After that, system
                // casts again wait for the counter to be full. With 5 calls, 5000 is not greater
                // than 5000, so nothing changes.
                if (mSystemCastSkillCount * 1000 > 5000)
                {
                    bSend = false;                      //一旦超过这个频率则不在继续发送
                    castSkill.period = 400;
                    castSkill.Reset(false);
                    castSkill.pause = false;
                }

                mSystemCastSkillCount = 0;
                mSystemCastSkillTimer = ticketNow;
            }
        }
        
        // Sent casts are also counted over a 3000 ms window. The count is zeroed when a send comes
        // more than 3000 ms after the window start.
        if(bSend)
        {
            mTotalCastSkillCount++;     
            if (ticketNow > mTotalCastSkillTimer + 3000)
            {
                mTotalCastSkillTimer = ticketNow;
                mTotalCastSkillCount = 0;
            }

             _CmdCastSkill(skill,  targetId,  pos,dir, qteLevel);
            return 1;
        }
        return 2;
    }
  
    void _CmdCastSkill(UInt16 skillId, long targetId, Vector3 pos, Vector3 dir, int qteLevel)
    {
        UEGSC2SCastSkill cmd = UEGSCmd.CreateC2SCmd((int)GC2S_MSG_DEF.GC2S_CAST_SKILL) as UEGSC2SCastSkill;
        cmd.skill_id = skillId;
        cmd.target_id = targetId;
        cmd.pos = pos;
        cmd.dir = dir;
        cmd.qteLevel = (byte)qteLevel;
        UEC2SCmd.SendGSCmd(cmd);
    }

    //------------------------------------------------------------------
    public void CmdCureFriendPlayer(long idPlayer)
    {
        // A heal request is sent only when the counter under key 100 is full; otherwise it is
        // dropped, not queued.
        UECounter cureFriend = null;
        mDictCmdCounter.TryGetValue(100, out cureFriend);
        if (cureFriend != null && cureFriend.IsFull())
        {
            UEGSC2SCureFriendPlayer cmd = UEGSCmd.CreateC2SCmd((int)GC2S_MSG_DEF.GC2S_CURE_FRIEND_PLAYER) as UEGSC2SCureFriendPlayer;
            cmd.idPlayer = idPlayer;
            UEC2SCmd.SendGSCmd(cmd);
            cureFriend.Reset(false);
        }
    }
   
    //--------------------------------------------------------------------------
    Dictionary<int , bool> mDictGetIvtrData = new Dictionary<int , bool>();     //缓存的获取背包数据命令
    void _CmdGetInventoryData(int package)
    {
        UEGSC2SGetInventoryData cmd = UEGSCmd.CreateC2SCmd((int)GC2S_MSG_DEF.GC2S_GET_INVENTORY_DATA) as UEGSC2SGetInventoryData;
        // The package number is narrowed to a byte, so values above 255 wrap.
        cmd.location = (Byte)package;
        UEC2SCmd.SendGSCmd(cmd);
        
    }
    /// <summary>
    /// Only queues the request and sends nothing. Each package number is stored once, so repeated
    /// calls before the next flush in Tick produce a single command for that package.
    /// </summary>
    public void CmdGetInventoryData(int package)
    {
        bool queued = false;

        if(mDictGetIvtrData != null )
        { 
            if(!mDictGetIvtrData.TryGetValue(package, out queued) )
               mDictGetIvtrData.Add(package, true);                
        }
    }

    //--------------------------------------------------------------------------

    long mLastGatherMatter = 0;         //上一次的命令id
    /// <summary>
    /// A different matter ID is sent at once. The same ID is resent only when the counter under key
    /// 32 is full.
    /// </summary>
    public void CmdGatherMatter(long mid , uint taskid , uint taskid2 )
    {

        UECounter gatherMatter = null;
        mDictCmdCounter.TryGetValue(32, out gatherMatter);
        if (mLastGatherMatter != mid || gatherMatter.IsFull())
        {
            gatherMatter.Reset(false);

            UEGSC2SGatherMatter cmd = UEGSCmd.CreateC2SCmd((int)GC2S_MSG_DEF.GC2S_GATHER_MATTER) as UEGSC2SGatherMatter;
            cmd.mid = mid;
            cmd.task_id = taskid;
            cmd.task_id_2 = taskid2;
            
            UEC2SCmd.SendGSCmd(cmd);
            mLastGatherMatter = mid;
        }
      
    }
    //--------------------------------------------------
    bool mCachedGetExtProp = false;

    void _CmdGetExtProp()
    {
        UEGSC2SGetExtProp cmd = UEGSCmd.CreateC2SCmd((int)GC2S_MSG_DEF.GC2S_GET_EXT_PROP) as UEGSC2SGetExtProp;
        UEC2SCmd.SendGSCmd(cmd);
    }
    /// <summary>
    /// When the counter under key 33 is not yet full, the request is not dropped. It is remembered
    /// in mCachedGetExtProp, and Tick sends it once the counter fills. Further calls while one is
    /// pending return early, so at most one request waits.
    /// </summary>
    public void CmdGetExtProp()
    {
        if (mCachedGetExtProp)
            return;

        UECounter getPropCounter = null;
        mDictCmdCounter.TryGetValue(33, out getPropCounter);
        if(!getPropCounter.IsFull())
        {
            mCachedGetExtProp = true;
            return;
        }
        
        getPropCounter.Reset(false);
        _CmdGetExtProp();
    }
    //--------------------------------------------------
    public void RemoveAllCmds()
    {
        //某些命令可以在切场景后继续执行，另外一些要在切场景的时候将这些命令清除
        mCachedGetExtProp = false;
        // Clears the pending extra-property request so it is not sent after a scene change, and
        // resets its counter with true. Queued inventory requests and the other counters are left
        // as they are.
        UECounter getPropCounter = null;
        mDictCmdCounter.TryGetValue(33, out getPropCounter);
        getPropCounter.Reset(true);
    }
    //--------------------------------------
    public void Tick(UInt32 deltime)
    {
        //----------更新所有变量
        uint dt = UEGlobal.GetGame().RealTickTime;
        // Every counter advances by the game's real tick time, not by the deltime argument. This
        // must run each frame, or no gated command ever becomes sendable and queued ones are never
        // flushed.
        foreach (KeyValuePair<int, UECounter> kp in mDictCmdCounter)
            kp.Value.IncCounter(dt);

        //--------------获取额外属性------------
        if (mCachedGetExtProp)
        {
            UECounter getPropCounter = null;
            mDictCmdCounter.TryGetValue(33, out getPropCounter);
            // Flushes the one pending extra-property request once its counter fills, then clears
            // the pending flag.
            if (getPropCounter != null && getPropCounter.IsFull())
            {
                getPropCounter.Reset(false);
                _CmdGetExtProp();
                mCachedGetExtProp = false;
            }
        }

        if(mDictGetIvtrData.Count > 0 ) 
        {
            UECounter getInvtCounter = null;
            mDictCmdCounter.TryGetValue(19, out getInvtCounter);
            // When the counter under key 19 is full, one command is sent for each queued package
            // in a single batch, then the queue is emptied. Clearing after the loop avoids
            // changing the dictionary during the enumeration.
            if (getInvtCounter != null && getInvtCounter.IsFull())
            {
                getInvtCounter.Reset(false);
                foreach (KeyValuePair<int, bool> kp in mDictGetIvtrData)
                {
                    _CmdGetInventoryData(kp.Key);
                }                
               mDictGetIvtrData.Clear();
            }
        }

    }
    //--------------------
    public void CmdCacheClearFatigue()
    {
        // A clear-fatigue request is sent only when the counter under key 59 is full; otherwise it
        // is dropped.
        UECounter clearFatigue = null;
        mDictCmdCounter.TryGetValue(59, out clearFatigue);
        if (clearFatigue != null && clearFatigue.IsFull())
        {
            clearFatigue.Reset(false);
            UEGSC2SClearFatigue cmd = UEGSCmd.CreateC2SCmd((int)GC2S_MSG_DEF.GC2S_CLEAR_FATIGUE) as UEGSC2SClearFatigue;
            UEC2SCmd.SendGSCmd(cmd);
        }
    }
    /// <summary>
    /// Holds one counter per gated command. The constructor registers them by message ID, and the
    /// methods above read them by key.
    /// </summary>
    Dictionary<int, UECounter> mDictCmdCounter = new Dictionary<int, UECounter>();      //用来统计主命令的命令频率      
    /// <summary>
    /// Sets a period for each command's counter. The counters for cast, cure, gather, extra
    /// property and inventory are also reset with true before use. Select target, learn skill and
    /// clear fatigue are added without that reset.
    /// </summary>
    public  UEC2SCmdCache()
    {
        UECounter selectTarget = new UECounter();
        selectTarget.period = 100;
        mDictCmdCounter.Add((int)GC2S_MSG_DEF.GC2S_SELECT_TARGET, selectTarget);


        UECounter castSkill = new UECounter();
        castSkill.period = 100;
        castSkill.Reset(true);
        mDictCmdCounter.Add((int)GC2S_MSG_DEF.GC2S_CAST_SKILL, castSkill);


        //--------------治疗------------------
        UECounter cureCounter = new UECounter();
        cureCounter.period = 200;
        cureCounter.Reset(true);
        mDictCmdCounter.Add((int)GC2S_MSG_DEF.GC2S_CURE_FRIEND_PLAYER, cureCounter);


        //--------------采集------------------
        UECounter gatherCounter = new UECounter();
        gatherCounter.period = 1000;
        gatherCounter.Reset(true);
        mDictCmdCounter.Add((int)GC2S_MSG_DEF.GC2S_GATHER_MATTER, gatherCounter);


        UECounter getExtPropCounter = new UECounter();
        getExtPropCounter.period = 2000;
        getExtPropCounter.Reset(true);
        mDictCmdCounter.Add((int)GC2S_MSG_DEF.GC2S_GET_EXT_PROP, getExtPropCounter);


        UECounter getInvtCounter = new UECounter();
        getInvtCounter.period = 1000;
        getInvtCounter.Reset(true);
        mDictCmdCounter.Add((int)GC2S_MSG_DEF.GC2S_GET_INVENTORY_DATA, getInvtCounter);

        UECounter learnSkillCounter = new UECounter();
        learnSkillCounter.period = 100;
        mDictCmdCounter.Add((int)GC2S_MSG_DEF.GC2S_LEARN_SKILL, learnSkillCounter);


        UECounter clearCache = new UECounter();
        clearCache.period = 5000;
        mDictCmdCounter.Add((int)GC2S_MSG_DEF.GC2S_CLEAR_FATIGUE, clearCache);
    }
}
