/*
 * Keeps one shared record of which region events have already fired, and runs the effect of a
 * region event against the current world. UEWorldEventRecord maps event IDs to the trigger type
 * they fired with. Only its LIFE_ONCE entries are written to and read back from a little-endian
 * stream, and its WORLD_ONCE entries can be dropped on their own. UEWorldEvent holds a static
 * record shared by all instances. It tests a region's player level, buff and task requirements,
 * then runs events by type: sky and bloom changes, a camera look-at or animation, dynamic building
 * effects, or background music. Recording and lookup do nothing until DataReady is true, which
 * UnMarshal sets after loading.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using LANRAREL.Common;
using UnityEngine;
using BelraVex;

/// <summary>
/// Event memory keyed by ID; an ID of 0 is never stored, and the first type stored for an ID is
/// kept until that entry is removed.
/// </summary>
public class UEWorldEventRecord
{
    Dictionary<uint, REGION_EVENT_TRIGGER_TYPE> mDictEventRec = new Dictionary<uint, REGION_EVENT_TRIGGER_TYPE>();
    public UEWorldEventRecord()
    {
        ResetWorldOnceEventRecords();
    }

    public void Init()
    { }

    /// <summary>
    /// Gates both SetEventRecord and GetEventRecord: while false, sets are dropped and every lookup
    /// returns NO_LIMIT.
    /// </summary>
    public bool DataReady { get; set; }

    void ClearEventRecords()
    {
        mDictEventRec.Clear();
    }

    /// <summary>
    /// Removes only WORLD_ONCE entries and leaves LIFE_ONCE and any other types. Keys are collected
    /// first because removing from a Dictionary while enumerating it throws
    /// InvalidOperationException.
    /// </summary>
    public void ResetWorldOnceEventRecords()
    {
        List<uint> lstRemove = new List<uint>();
        foreach (var item in mDictEventRec)
        {
            if (item.Value == REGION_EVENT_TRIGGER_TYPE.WORLD_ONCE)
            {
                lstRemove.Add(item.Key);
            }
        }

        for (int i = 0; i < lstRemove.Count; i++)
        {
            mDictEventRec.Remove(lstRemove[i]);
        }
    }


    void RemoveEventRecord(uint idevent)
    {
        if(idevent != 0 && mDictEventRec.ContainsKey(idevent))
        {
            mDictEventRec.Remove(idevent);
        }
    }

    /// <summary>
    /// An existing entry is never overwritten: a second call for the same ID with a different type
    /// is ignored. ID 0 is never recorded.
    /// </summary>
    public void SetEventRecord(uint idevent, REGION_EVENT_TRIGGER_TYPE type)
    {
        if (!DataReady) { return; }

        if (idevent != 0 && !mDictEventRec.ContainsKey(idevent))
        {
            mDictEventRec.Add(idevent, type);
        }
    }

    /// <summary>
    /// With DataReady false the lookup is skipped and NO_LIMIT is returned. With the ID missing,
    /// TryGetValue has already set type to the enum's default value, and that value is returned.
    /// </summary>
    public REGION_EVENT_TRIGGER_TYPE GetEventRecord(uint idevent)
    {
        REGION_EVENT_TRIGGER_TYPE type = REGION_EVENT_TRIGGER_TYPE.NO_LIMIT;
        if (DataReady && mDictEventRec.TryGetValue(idevent, out type))
        {
            return type;
        }
        return type;
    }

    /// <summary>
    /// Writes only LIFE_ONCE IDs, as an int count followed by each ID as a uint. For example, {5:
    /// LIFE_ONCE, 9: WORLD_ONCE, 12: LIFE_ONCE} writes 2, then 5 and 12 in dictionary enumeration
    /// order. The same stream is returned for chaining.
    /// </summary>
    public OctetsStreamLE Marshal(OctetsStreamLE os)
    {
        List<uint> reclist = new List<uint>();
        foreach (var item in mDictEventRec)
        {
            if (item.Value == REGION_EVENT_TRIGGER_TYPE.LIFE_ONCE)
            {
                reclist.Add(item.Key);
            }
        }

        os.marshal(reclist.Count);
        for (int i = 0; i < reclist.Count; i++)
        {
            os.marshal(reclist[i]);
        }
        return os;
    }

    /// <summary>
    /// Reads the layout Marshal writes and merges it into the existing entries, so an ID already
    /// present keeps its current type instead of becoming LIFE_ONCE. This method always returns
    /// true.
    /// </summary>
    public bool UnMarshal(OctetsStreamLE os, int confver)
    {
        int eventcnt = os.unmarshal_int();
        for (int i = 0; i < eventcnt; i++)
        {
            uint eventid = os.unmarshal_uint();
            if (!mDictEventRec.ContainsKey(eventid))
            {
                mDictEventRec.Add(eventid, REGION_EVENT_TRIGGER_TYPE.LIFE_ONCE);
            }
        }
        // From this point on, SetEventRecord and GetEventRecord stop being no-ops.
        DataReady = true;

        // When a world is loaded, its region check count is reset once the record is ready; with
        // no current world this step is skipped.
        UEWorld curWorld = UEGlobal.GetCurWorld();
        if (curWorld != null)
        {
            curWorld.ResetRegionCheckCnt();
        }
        return true;
    }
}

/// <summary>
/// Runs region events against the world passed to the constructor, which is used for camera,
/// building and music calls; the event record is static and not tied to that world.
/// </summary>
public class UEWorldEvent
{
	UEWorld mCurWorld;
    /// <summary>
    /// Static, so every UEWorldEvent instance and every world sees the same record; it is created
    /// on first access through EventRecord.
    /// </summary>
    static UEWorldEventRecord mEventRecord = null;
	public UEWorldEvent(UEWorld world)
	{
		mCurWorld = world;
        EventRecord.Init();
	}

    public static UEWorldEventRecord EventRecord
    {
        get
        {
            if(mEventRecord == null)
            {
                mEventRecord = new UEWorldEventRecord();
            }
            return mEventRecord;
        }
    }

	/// <summary>
	/// A null region or a missing EventRequire never passes. Each requirement is checked only when
	/// its field is positive; the first failed check returns false, otherwise the result is true.
	/// </summary>
	public bool CheckRegionEventReq(BelraVex.UEScnDataRegion region)
	{
		if (region == null || region.EventRequire == null)
		{
			return false;
		}
		
		if (region.EventRequire.PlayerLevel > 0)
		{
			// Without a host player the level counts as 0, so any positive level requirement
			// fails.
			var level = UEGlobal.GetHostPlayer() != null ? UEGlobal.GetHostPlayer().Level : 0;
			if (level < region.EventRequire.PlayerLevel)
			{
				return false;
			}
		}
		// The buff check applies only when both the ID and the level are positive; a missing host
		// player or a missing buff fails it.
		if (region.EventRequire.BuffIDReq > 0 && region.EventRequire.BuffLvlReq > 0)
		{
			BuffInfo info = UEGlobal.GetHostPlayer() != null ? UEGlobal.GetHostPlayer().GetBuffInfo(region.EventRequire.BuffIDReq) : null;
			if (info == null || info.level < region.EventRequire.BuffLvlReq)
			{
				return false;
			}
		}
		if (region.EventRequire.TaskIDReq > 0)
		{
			UEHostTask taskMan = UEGlobal.GetHostTaskMan();
			// Without a task manager, any task requirement fails.
			if (taskMan == null)
			{
				return false;
			}
			// FINISHED needs the task complete, UNDERWAY needs it active, and OTHER needs it to be
			// neither; any other status adds no condition.
			switch (region.EventRequire.TaskStatusReq)
			{
				case BelraVex.TASK_STATUS.STATUS_FINISHED:
					{
                        if (!taskMan.IsTaskComplete(region.EventRequire.TaskIDReq, 1))
						{
							return false;
						}
					}
					break;
				case BelraVex.TASK_STATUS.STATUS_UNDERWAY:
					{
						if (taskMan.GetActiveTaskByID(region.EventRequire.TaskIDReq) == null)
						{
							return false;
						}
					}
					break;
				case BelraVex.TASK_STATUS.STATUS_OTHER:
					{
                        if (taskMan.IsTaskComplete(region.EventRequire.TaskIDReq, 1) || taskMan.GetActiveTaskByID(region.EventRequire.TaskIDReq) != null)
						{
							return false;
						}
					}
					break;
			}
		}
		return true;
	}

	/// <summary>
	/// Returns false for a null event or a once-only event already on record. Otherwise it returns
	/// true after the effect, including for event types that match no branch.
	/// </summary>
	public bool ExcuteRegionEvent(BelraVex.UEScnRegionEvent evt, uint regionID)
	{
		if (evt == null)
		{
			return false;
        }

        //记录事件的执行,有些事件只能执行一次
        if(evt.EventTriggerType != REGION_EVENT_TRIGGER_TYPE.NO_LIMIT)
        {
            // Any lookup result other than NO_LIMIT counts as already fired. The record is written
            // before the effect runs. Before DataReady the lookup always gives NO_LIMIT and the
            // set is dropped, so a once-only event can repeat until the record is loaded.
            if(EventRecord.GetEventRecord(evt.EventID) != REGION_EVENT_TRIGGER_TYPE.NO_LIMIT)
            {
                return false;
            }
            
            EventRecord.SetEventRecord(evt.EventID, evt.EventTriggerType);
        }

		if (evt.EventType == BelraVex.REGION_EVENT_TYPE.EVENT_CHANGE_ENVIRONMENT)
		{
            //修改场景天空环境
			BelraVex.UESREChangeEnvironment changeEnvironmentEvt = evt as BelraVex.UESREChangeEnvironment;
			BelraVex.UESky sky = BelraVex.BelraVexRoot.Scene.Sky;
			if (sky != null)
			{
				// ChangeToDefault calls ResumeEnvironment with only the transition time and region
				// ID; otherwise the new sky textures and fog are passed in. Rain and snow are
				// applied in both cases, using the main camera's transform.
				if(changeEnvironmentEvt.ChangeToDefault)
				{
					sky.ResumeEnvironment(changeEnvironmentEvt.TransSecond, regionID);
				}
				else
				{
					sky.ChangeEnvironment(changeEnvironmentEvt.SkyCapTex, changeEnvironmentEvt.SkyFrontTex, changeEnvironmentEvt.SkyBackTex,
						changeEnvironmentEvt.FogColor, changeEnvironmentEvt.FogStartDistance,
						changeEnvironmentEvt.FogEndDistance, changeEnvironmentEvt.TransSecond, regionID);
				}
				sky.SetRaining(changeEnvironmentEvt.isRaining, UEGlobal.GetCamera().CameraMain.transform, changeEnvironmentEvt.isThundering);
				sky.SetSnowing(changeEnvironmentEvt.isSnowing, UEGlobal.GetCamera().CameraMain.transform, changeEnvironmentEvt.isBigSnow, regionID);

                //修改屏幕特效
                if (changeEnvironmentEvt.ChangeBloomParam)
                {
                    // The event's own bloom values are copied onto the current image effect; this
                    // branch does not call SetBloom.
                    UEImageEffect effect = UEGlobal.GetCurImageEffect();
                    if (effect != null)
                    {
                        effect.bloomBlurIterations = changeEnvironmentEvt.BloomIteration;
                        effect.bloomBlurSpread = changeEnvironmentEvt.BloomBlurSpread;
                        effect.bloomIntensity = changeEnvironmentEvt.BloomIntensity;
                        effect.bloomThreshhold = changeEnvironmentEvt.BloomThreshhold;
                        effect.bloomThreshholdColor = changeEnvironmentEvt.BloomColor;
                    }
                }
                else
                {
                    // Otherwise bloom falls back to the instance config for the current world's
                    // InstanceID and is switched on. If the effect, the info or its bloomParam is
                    // missing, bloom is left unchanged.
                    UEInstance conf = UEGlobal.GetInsanceConf();
                    InstanceInfo info = conf.GetInstanceInfo(UEGlobal.GetCurWorld().InstanceID);
                    UEImageEffect effect = UEGlobal.GetCurImageEffect();
                    if (effect != null && info != null && info.bloomParam != null)
                    {
                        effect.bloomBlurIterations = info.bloomParam.bloomBlurIterations;
                        effect.bloomIntensity = info.bloomParam.bloomIntensity;
                        effect.bloomThreshhold = info.bloomParam.bloomThreshhold;
                        effect.bloomThreshholdColor = info.bloomParam.bloomThreshholdColor;
                        effect.bloomBlurSpread = info.bloomParam.bloomBlurSpread;
                        effect.SetBloom(true);
                    }
                }
			}
		}
		else if (evt.EventType == BelraVex.REGION_EVENT_TYPE.EVENT_CAMERA_LOOKAT)
		{
            //摄像机看焦点对象
			BelraVex.UESRECameraLookAt lookAtEvt = evt as BelraVex.UESRECameraLookAt;
			// A failed cast makes this event do nothing, but the method still returns true.
			if (lookAtEvt != null)
			{
				mCurWorld.CameraLookAt(lookAtEvt.ObjTidToLook, lookAtEvt.PosToLook, lookAtEvt.DynBuildToLook, lookAtEvt.LookAtSecond);
			}
		}
		else if (evt.EventType == BelraVex.REGION_EVENT_TYPE.EVENT_CAMERA_ANIMATION)
		{
            //摄像机动画事件
			BelraVex.UESRECameraAnimation camAnimEvt = evt as BelraVex.UESRECameraAnimation;
			// Requires at least one animation. The related object ID goes through GetObjectByID,
			// where -1 means the host player and 0 means no object.
			if (camAnimEvt != null && camAnimEvt.LstAnimation.Count > 0)
			{
                UEGlobal.GetGameRun().CamCtrlMan.PlayCamAnimation(camAnimEvt.LstAnimation, GetObjectByID(camAnimEvt.RelateObjID), true, true, camAnimEvt.HideElsePlayer);
			}
		}
		else if (evt.EventType == BelraVex.REGION_EVENT_TYPE.EVENT_DYNBUILDING_ELEMENT)
		{
			//动态建筑物事件
			BelraVex.UESREDynamicBuildingEvent dynBuildEvt = evt as BelraVex.UESREDynamicBuildingEvent;
			if (dynBuildEvt != null && !string.IsNullOrEmpty(dynBuildEvt.DynBuildingName))
			{
				// Dissolve sets Hide and leaves AntiSolvent false; antisolvent sets AntiSolvent
				// and leaves Hide at its default. Fade-out sets Hide and fade-in does not. An
				// unmatched DynEventType does nothing.
				if (dynBuildEvt.DynEventType == BelraVex.DYNAMIC_BUILDING_EVENT_TYPE.DYN_DISSOLVE)
				{
					BelraVex.DissolveParam param = new BelraVex.DissolveParam();
					param.DissolveColor = dynBuildEvt.DissolveColor;
					param.DissolveTexture = dynBuildEvt.DissolveTexPathName;
					param.DissolveType = dynBuildEvt.DissolveType;
					param.AntiSolvent = false;
					param.Hide = true;
					param.TotalTime = dynBuildEvt.DissolveTime;
					param.isBuilding = true;
					mCurWorld.DissolveDynBuilding(dynBuildEvt.DynBuildingName, param);
				}
				else if (dynBuildEvt.DynEventType == BelraVex.DYNAMIC_BUILDING_EVENT_TYPE.DYN_ANTISOLVENT)
				{
					BelraVex.DissolveParam param = new BelraVex.DissolveParam();
					param.DissolveColor = dynBuildEvt.DissolveColor;
					param.DissolveTexture = dynBuildEvt.DissolveTexPathName;
					param.DissolveType = dynBuildEvt.DissolveType;
					param.AntiSolvent = true;
					param.TotalTime = dynBuildEvt.DissolveTime;
					param.isBuilding = true;
					mCurWorld.DissolveDynBuilding(dynBuildEvt.DynBuildingName, param);
				}
				else if (dynBuildEvt.DynEventType == BelraVex.DYNAMIC_BUILDING_EVENT_TYPE.DYN_FADEIN)
				{
					BelraVex.FadeParam param = new BelraVex.FadeParam();
					param.IsFadeIn = true;
					param.TotalTime = dynBuildEvt.FadeTime;
					mCurWorld.FadeDynBuilding(dynBuildEvt.DynBuildingName, param);
				}
				else if (dynBuildEvt.DynEventType == BelraVex.DYNAMIC_BUILDING_EVENT_TYPE.DYN_FADEOUT)
				{
					BelraVex.FadeParam param = new BelraVex.FadeParam();
					param.IsFadeIn = false;
					param.TotalTime = dynBuildEvt.FadeTime;
					param.Hide = true;
					mCurWorld.FadeDynBuilding(dynBuildEvt.DynBuildingName, param);
				}
				else if (dynBuildEvt.DynEventType == BelraVex.DYNAMIC_BUILDING_EVENT_TYPE.DYN_PLAYANIMATION)
				{
					mCurWorld.PlayDynamicBuildAnim(dynBuildEvt.DynBuildingName, dynBuildEvt.AnimationName);
				}
			}
		}
		else if (evt.EventType == BelraVex.REGION_EVENT_TYPE.EVENT_PLAY_BACKMUSIC)
		{
            //播放背景音乐事件
			BelraVex.UESREPlayBackMusic playMixcEvt = evt as BelraVex.UESREPlayBackMusic;
			string mixcName = playMixcEvt.BackMusicName;
			// With ChangeToDefault, the instance config's BackMusic replaces the event's name; if
			// no info is found, the event's own name is kept.
			if (playMixcEvt.ChangeToDefault)
			{
				UEInstance conf = UEGlobal.GetInsanceConf();
				InstanceInfo info = conf.GetInstanceInfo(mCurWorld.InstanceID);
				if (info != null)
				{
					mixcName = info.BackMusic;
				}
			}
			mCurWorld.PlayBackMusic(mixcName, playMixcEvt.TransSecond);
            UEGlobal.GetGame().MusicMan.Clear();
		}
		return true;
	}

	/// <summary>
	/// Maps an event's int object ID: -1 gives the host player, 0 gives null, and anything else is
	/// looked up with GetUEObjByTid after a cast to uint. Negative values other than -1 wrap in
	/// that cast, so -2 becomes 4294967294.
	/// </summary>
	UEObject GetObjectByID(int id)
	{
		if(id == -1)
		{
			return UEGlobal.GetHostPlayer();
		}
		else if(id == 0)
		{
			return null;
		}
		return mCurWorld.GetUEObjByTid((uint)id);
	}
}
