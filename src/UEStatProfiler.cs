/*
 * Gathers a snapshot of runtime statistics every half second of real time and draws it on screen
 * as coloured text columns. Update throttles calls to CollectStatInfo, which resets one
 * UEStatistic and refills it from the player, NPC, matter and sub-object managers. The snapshot
 * holds totals, counts of entities whose models or attachments have not loaded, and visible versus
 * hidden entities with one name line each. OnGUI only reads that snapshot, so between collections
 * it redraws the same values. It places each block through the shared UEProfiler cursor: one
 * column of general numbers and matters, then one for players and one for NPCs.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using BelraVex;
using UEPlatform;


public class UEStatProfiler : UEProfilerBase
{
    /// <summary>
    /// Result of one collection pass. Each name string gets one newline-terminated line per entity
    /// counted by its paired Num field, and OnGUI uses that count to size the label.
    /// </summary>
    public class UEStatistic
    {
        /// <summary>
        /// Holds the value from GetCurResidentMemory; OnGUI divides it by 1024*1024 and labels it
        /// MB.
        /// </summary>
        public UInt64 ResidentMemory;
        public Int32 NumPlayer;
        public Int32 NumNoSkinPlayer;
        public Int32 NumNoWeaponPlayer;
        public Int32 NumNoWingPlayer;
        public Int32 NumNoMountPlayer;
        public Int32 NumNPC;
        public Int32 NumNoSkinNPC;
        public Int32 NumMatter;
        public Int32 NumSubObj;

        /// <summary>
        /// Enable and Unable split entities by their Visible flag.
        /// </summary>
        public Int32 NumEnablePlayer;
        public Int32 NumUnablePlayer;
        public string EnablePlayerNameStr;
        public string UnablePlayerNameStr;

        public Int32 NumEnableNpc;
        public Int32 NumUnableNpc;
        public string EnableNpcNameStr;
        public string UnableNpcNameStr;

        public Int32 NumEnableMatter;
        public Int32 NumUnableMatter;
        public string EnableMatterNameStr;
        public string UnableMatterNameStr;

        public UEStatistic()
        {

        }

        /// <summary>
        /// Called at the start of every pass, so counters and name lists start over instead of
        /// growing from pass to pass.
        /// </summary>
        public void Reset()
        {
            ResidentMemory = 0;
            NumPlayer = 0;
            NumNoSkinPlayer = 0;
            NumNoWeaponPlayer = 0;
            NumNoWingPlayer = 0;
            NumNoMountPlayer = 0;
            NumNPC = 0;
            NumNoSkinNPC = 0;
            NumMatter = 0;
            NumSubObj = 0;

            NumEnablePlayer = 0;
            NumUnablePlayer = 0;
            EnablePlayerNameStr = string.Empty;
            UnablePlayerNameStr = string.Empty;

            NumEnableNpc = 0;
            NumUnableNpc = 0;
            EnableNpcNameStr = string.Empty;
            UnableNpcNameStr = string.Empty;

            NumEnableMatter = 0;
            NumUnableMatter = 0;
            EnableMatterNameStr = string.Empty;
            UnableMatterNameStr = string.Empty;
        }
    }

    /// <summary>
    /// Before the first collection the name strings are still null. String concatenation treats
    /// null as empty, so OnGUI shows those lists as blank.
    /// </summary>
    UEStatistic mStatInfo = new UEStatistic();

    /// <summary>
    /// Time.realtimeSinceStartup is in seconds and keeps advancing while Time.timeScale is 0, so
    /// collection continues while the game is paused.
    /// </summary>
    float mLastTimeRec = 0.0f;
    float mUpdateInterval = 0.5f;

    public UEStatProfiler()
    {
        // Starting the timer here delays the first collection by one interval.
        mLastTimeRec = Time.realtimeSinceStartup;
    }

    public override void Update()
    {
        // Strict comparison: with the last pass at 10.0 s, a frame at 10.5 s does not collect,
        // while one at 10.51 s does and restarts the wait from that time.
        if (Time.realtimeSinceStartup > mLastTimeRec + mUpdateInterval)
        {
            mLastTimeRec = Time.realtimeSinceStartup;
            CollectStatInfo();
        }
    }

    void CollectStatInfo()
    {
        mStatInfo.Reset();
        mStatInfo.ResidentMemory = UEPlatformUtil.Get().GetCurResidentMemory();

        UEPlayerMan playerMan= UEGlobal.GetPlayerMan();
        if (playerMan != null)
        {
            Dictionary<Int64, UEElsePlayer> players = playerMan.GetPlayerDict();
            Dictionary<Int64, UEElsePlayer>.Enumerator playerIter = players.GetEnumerator();
            // NumPlayer is the dictionary size and includes null entries, which the loop skips.
            // The visible and hidden counts can therefore add up to less than NumPlayer.
            mStatInfo.NumPlayer = players.Count;
            UEElsePlayer pCurPlayer = null;
            while (playerIter.MoveNext())
            {
                pCurPlayer = playerIter.Current.Value;
                if (null == pCurPlayer)
                {
                    continue;
                }

                // A player counts as missing a skin, weapon or mount only when its check says it
                // should have one. Skin and weapon test whether the model resource is ready; mount
                // and wing test whether the entity object exists yet.
                if (pCurPlayer.TestCheckHaveSkin())
                {
                    if (!pCurPlayer.IsResReady(BelraVex.UEMODEL_TYPE.SKIN))
                    {
                        ++mStatInfo.NumNoSkinPlayer;
                    }
                }

                if (pCurPlayer.TestCheckHaveWeapon())
                {
                    if (!pCurPlayer.IsResReady(BelraVex.UEMODEL_TYPE.ATTACH))
                    {
                        ++mStatInfo.NumNoWeaponPlayer;
                    }
                }

                if (pCurPlayer.TestCheckHaveMount())
                {
                    if (null == pCurPlayer.MountEntity)
                    {
                        ++mStatInfo.NumNoMountPlayer;
                    }
                }


                // WingID 0 means there is no wing to load, so such players are not counted.
                if (pCurPlayer.WingID != 0)
                {
                    if (null == pCurPlayer.WingEntity)
                    {
                        ++mStatInfo.NumNoWingPlayer;
                    }
                }

                if(pCurPlayer.Visible)
                {
                    ++mStatInfo.NumEnablePlayer;
                    // Each line is Name_CID followed by a newline, and OnGUI draws these lists as
                    // they are.
                    mStatInfo.EnablePlayerNameStr += pCurPlayer.Name + "_" + pCurPlayer.CID + "\n";
                }
                else
                {
                    ++mStatInfo.NumUnablePlayer;
                    mStatInfo.UnablePlayerNameStr += pCurPlayer.Name + "_" + pCurPlayer.CID + "\n";
                }

            }
        }

        UENPCMan npcMan = UEGlobal.GetNPCMan();
        if (npcMan != null)
        {
            Dictionary<Int64, UENPC> npcs = npcMan.GetNpcDict();
            Dictionary<Int64, UENPC>.Enumerator npcIter = npcs.GetEnumerator();
            mStatInfo.NumNPC = npcs.Count;
            mStatInfo.NumNoSkinNPC = 0;
            UENPC npcCur = null;
            while (npcIter.MoveNext())
            {
                npcCur = npcIter.Current.Value;
                if (null == npcCur)
                {
                    continue;
                }

                // Every non-null NPC is tested for its skin model, with no has-skin check like the
                // one for players.
                if (!npcCur.IsResReady(BelraVex.UEMODEL_TYPE.SKIN))
                {
                    ++mStatInfo.NumNoSkinNPC;
                }

                if (npcCur.Visible)
                {
                    ++mStatInfo.NumEnableNpc;
                    // NPC lines hold Name, TID and NID separated by underscores.
                    mStatInfo.EnableNpcNameStr += npcCur.Name + "_" +npcCur.TID + "_"+ npcCur.NID +"\n";
                }
                else
                {
                    ++mStatInfo.NumUnableNpc;
                    mStatInfo.UnableNpcNameStr += npcCur.Name + "_" + npcCur.TID + "_" + npcCur.NID + "\n";
                }
            }
        }

        UEMatterMan matterMan = UEGlobal.GetMatterMan();
        if (matterMan != null)
        {
            Dictionary<Int64, UEMatter> matters = matterMan.GetMatterDict();
            // Matters get no resource checks, only the visible or hidden split.
            mStatInfo.NumMatter = matters.Count;
            Dictionary<Int64, UEMatter>.Enumerator matterIter = matters.GetEnumerator();
            UEMatter pCurMatter = null;
            while (matterIter.MoveNext())
            {
                pCurMatter = matterIter.Current.Value;
                if (null == pCurMatter)
                {
                    continue;
                }

                if (pCurMatter.Visible)
                {
                    ++mStatInfo.NumEnableMatter;
                    mStatInfo.EnableMatterNameStr += pCurMatter.GetMatterName() + "_" + pCurMatter.TID + "_" + pCurMatter.MID + "\n";
                }
                else
                {
                    ++mStatInfo.NumUnableMatter;
                    mStatInfo.UnableMatterNameStr += pCurMatter.GetMatterName() + "_" + pCurMatter.TID + "_" + pCurMatter.MID + "\n";
                }

            }
        }

        UESubObjMan subObjMan = UEGlobal.GetSubObjMan();
        // Sub-objects are only counted, and a missing manager gives 0.
        mStatInfo.NumSubObj = (null != subObjMan) ? subObjMan.GetSubObjDict().Count : 0;

    }
    
    /// <summary>
    /// Draws labels top-down from UEProfiler.mCurDispPosX/Y as a shared cursor. Each block is
    /// cntLine lines tall, and the cursor then moves down cntLine + 1 lines, leaving one blank line
    /// between blocks.
    /// </summary>
    public override void OnGUI()
    {
        int cntLine = 0;
        // A new style is built on every call; between blocks only its text colour changes.
        GUIStyle global_guistyle = new GUIStyle();
        global_guistyle.fontSize = UEProfiler.GetFontSize();
        global_guistyle.alignment = TextAnchor.UpperLeft;
        global_guistyle.normal.textColor = Color.yellow;

        // Converts ResidentMemory to megabytes in float, for example 209715200 becomes 200.00MB.
        float MBSize = 1024 * 1024;
        string str_mem = "";
        str_mem = "FPS: " + BelraVex.BelraVexRoot.RealTime.FPS.ToString("f2") + "\n";
        str_mem += "MEMORY: " + (mStatInfo.ResidentMemory / MBSize).ToString("f2") + "MB\n";
        cntLine = 2;
        GUI.Label(new Rect(UEProfiler.mCurDispPosX, UEProfiler.mCurDispPosY, UEProfiler.GetDispColumWidth(), UEProfiler.GetDispLineHeight() * cntLine), str_mem, global_guistyle);
        UEProfiler.mCurDispPosY += (UEProfiler.GetDispLineHeight() * (cntLine + 1));

        global_guistyle.normal.textColor = Color.green;
        // Shows 0 when there is no host player.
        str_mem = "HostSpeed: " + ((UEGlobal.GetHostPlayer() != null) ? UEGlobal.GetHostPlayer().GetMoveSpeed() : 0f) + "\n";
        cntLine = 1;
        GUI.Label(new Rect(UEProfiler.mCurDispPosX, UEProfiler.mCurDispPosY, UEProfiler.GetDispColumWidth(), UEProfiler.GetDispLineHeight() * cntLine), str_mem, global_guistyle);
        UEProfiler.mCurDispPosY += (UEProfiler.GetDispLineHeight() * (cntLine + 1));

        global_guistyle.normal.textColor = Color.blue;
        str_mem = "Object Number:\n";
        str_mem += "PlayerNum: " + mStatInfo.NumPlayer + "\n";
        str_mem += "NoLoadSkinNum: " + mStatInfo.NumNoSkinPlayer + "\n";
        str_mem += "NoLoadWeaponNum: " + mStatInfo.NumNoWeaponPlayer + "\n";
        str_mem += "NoLoadMountNum: " + mStatInfo.NumNoMountPlayer + "\n";
        str_mem += "NoLoadWingNum: " + mStatInfo.NumNoWingPlayer + "\n";
        str_mem += "NPCNum: " + mStatInfo.NumNPC + "\n";
        str_mem += "NoLoadSkinNum: " + mStatInfo.NumNoSkinNPC + "\n";
        str_mem += "MatterNum: " + mStatInfo.NumMatter + "\n";
        str_mem += "SubObjNum: " + mStatInfo.NumSubObj + "\n";
        // A header plus nine values, matching the ten newline-terminated lines built above.
        cntLine = 10;
        GUI.Label(new Rect(UEProfiler.mCurDispPosX, UEProfiler.mCurDispPosY, UEProfiler.GetDispColumWidth(), UEProfiler.GetDispLineHeight() * cntLine), str_mem, global_guistyle);
        UEProfiler.mCurDispPosY += (UEProfiler.GetDispLineHeight() * (cntLine + 1));

        // List blocks are sized from their counters: one header line plus one line per entity. For
        // example, 3 visible matters give a 4-line label and move the cursor down 5 lines.
        cntLine = mStatInfo.NumEnableMatter + 1;
        global_guistyle.normal.textColor = Color.red;
        str_mem = "enable Matter:" + mStatInfo.NumEnableMatter + "\n";
        str_mem += mStatInfo.EnableMatterNameStr;
        GUI.Label(new Rect(UEProfiler.mCurDispPosX, UEProfiler.mCurDispPosY, UEProfiler.GetDispColumWidth(), UEProfiler.GetDispLineHeight() * cntLine), str_mem, global_guistyle);
        UEProfiler.mCurDispPosY += (UEProfiler.GetDispLineHeight() * (cntLine + 1));

        cntLine = mStatInfo.NumUnableMatter + 1;
        global_guistyle.normal.textColor = Color.gray;
        str_mem = "unable Matter:" + mStatInfo.NumUnableMatter + "\n";
        str_mem += mStatInfo.UnableMatterNameStr;
        GUI.Label(new Rect(UEProfiler.mCurDispPosX, UEProfiler.mCurDispPosY, UEProfiler.GetDispColumWidth(), UEProfiler.GetDispLineHeight() * cntLine), str_mem, global_guistyle);
        UEProfiler.mCurDispPosY += (UEProfiler.GetDispLineHeight() * (cntLine + 1));
        
        // The second column starts again at the top and holds the player lists.
        UEProfiler.mCurDispPosX += UEProfiler.GetDispColumWidth();
        UEProfiler.mCurDispPosY = 0;

        str_mem = "enable PlayerNum: " + mStatInfo.NumEnablePlayer + "\n";
        global_guistyle.normal.textColor = Color.yellow;
        cntLine = mStatInfo.NumEnablePlayer + 1;
        str_mem += mStatInfo.EnablePlayerNameStr;
        GUI.Label(new Rect(UEProfiler.mCurDispPosX, UEProfiler.mCurDispPosY, UEProfiler.GetDispColumWidth(), UEProfiler.GetDispLineHeight() * cntLine), str_mem, global_guistyle);
        UEProfiler.mCurDispPosY += (UEProfiler.GetDispLineHeight() * (cntLine + 1));

        str_mem = "unable PlayerNum: " + mStatInfo.NumUnablePlayer + "\n";
        global_guistyle.normal.textColor = Color.gray;
        cntLine = mStatInfo.NumUnablePlayer + 1;
        str_mem += mStatInfo.UnablePlayerNameStr;
        GUI.Label(new Rect(UEProfiler.mCurDispPosX, UEProfiler.mCurDispPosY, UEProfiler.GetDispColumWidth(), UEProfiler.GetDispLineHeight() * cntLine), str_mem, global_guistyle);
        UEProfiler.mCurDispPosY += (UEProfiler.GetDispLineHeight() * (cntLine + 1));

        // The third column starts at the top and holds the NPC lists.
        UEProfiler.mCurDispPosX += UEProfiler.GetDispColumWidth();
        UEProfiler.mCurDispPosY = 0;

        str_mem = "enable NPCNum: " + mStatInfo.NumEnableNpc + "\n";
        global_guistyle.normal.textColor = Color.blue;
        cntLine = mStatInfo.NumEnableNpc + 1;
        str_mem += mStatInfo.EnableNpcNameStr;
        GUI.Label(new Rect(UEProfiler.mCurDispPosX, UEProfiler.mCurDispPosY, UEProfiler.GetDispColumWidth(), UEProfiler.GetDispLineHeight() * cntLine), str_mem, global_guistyle);
        UEProfiler.mCurDispPosY += (UEProfiler.GetDispLineHeight() * (cntLine + 1));

        str_mem = "unable NPCNum: " + mStatInfo.NumUnableNpc + "\n";
        global_guistyle.normal.textColor = Color.gray;
        cntLine = mStatInfo.NumUnableNpc + 1;
        str_mem += mStatInfo.UnableNpcNameStr;
        GUI.Label(new Rect(UEProfiler.mCurDispPosX, UEProfiler.mCurDispPosY, UEProfiler.GetDispColumWidth(), UEProfiler.GetDispLineHeight() * cntLine), str_mem, global_guistyle);
        // After this the shared cursor stays two column widths to the right, below the hidden-NPC
        // list.
        UEProfiler.mCurDispPosY += (UEProfiler.GetDispLineHeight() * (cntLine + 1));
    }
}
