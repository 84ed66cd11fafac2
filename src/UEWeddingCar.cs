/*
 * Drives a wedding parade object. Parade loads the car model and binds a bezier path; Tick then
 * moves the object along the walker, seats the groom and bride on the car once their entities
 * exist, and plays parade actions that follow the walker's special-move flag. When the walker
 * stops, Tick switches to an end delay, then fades the car, restores the host's camera distance
 * and calls EndParade. EndParade detaches the riders, deletes the car and places each player at
 * the configured end position. IsParade gates all of this.
 */
using System;
using UnityEngine;
using BelraVex;

public class UEWeddingCar : UEObject
{
    /// <summary>
    /// Car model entity. It is created in BeginParade only when the wedding's model id is nonzero,
    /// parented to this object once loaded, and deleted in EndParade or Release.
    /// </summary>
    private UEActorEntity mCarEntity = null;
    private UECounter mDelayCounter = new UECounter();
    private UECounter mFadeCounter = new UECounter();
    /// <summary>
    /// Holds the groom and bride ids. Methods that read the ids check it for null first.
    /// </summary>
    private UEWeddingCarMan.WeddingParam mParam = null;
    private float mParadeTime = 0.0f;
    /// <summary>
    /// Model id of the current car. A wedding with a different id deletes the old car so that a new
    /// one loads.
    /// </summary>
    private uint mCurPathMoveModel = 0;

    /// <summary>
    /// Bind flags and cached players are cleared whenever the player or its entity disappears, so
    /// SetPlayer rebinds on a later tick.
    /// </summary>
    private bool mIsBindGroom = false;
    private bool mIsBindBride = false;
    private UEPlayer mPlayerGroom = null;
    private UEPlayer mPlayerBride = null;
    private Vector3 mCarDir = new Vector3();
    /// <summary>
    /// Last special-move flag acted on for each rider. An action plays only when the walker's flag
    /// differs, so it is not restarted every tick.
    /// </summary>
    private SPECIAL_MOVE mGroomMoveFlag = SPECIAL_MOVE.SPECIAL_PM_NONE;
    private SPECIAL_MOVE mBirdeMoveFlag = SPECIAL_MOVE.SPECIAL_PM_NONE; 
    private bool mBeginCar = false;
    /// <summary>
    /// Periods of the post-walk delay and the fade, both counted in RealTickTime. The fade length
    /// is also passed to the car's Fade call.
    /// </summary>
    private UInt32 mDelayTime = 7000;
    private uint mFadeOutTime = 500;
    /// <summary>
    /// False while walking and true during the post-walk delay and fade; Tick picks its branch from
    /// it.
    /// </summary>
    private bool mIsEndDelay = false;
    /// <summary>
    /// Camera distance from before the parade, saved only when the host is the groom or bride. A
    /// value of 0 means there is nothing to restore.
    /// </summary>
    private float OriCamDestDis = 0.0f;
    /// <summary>
    /// Index into the married config's weddings. It is -1 until Parade sets it, and BeginParade
    /// rejects values out of range.
    /// </summary>
    private int mWeddIndex = -1;
    public UEWeddingCar(UEWeddingCarMan.WeddingParam param)
    {
        mParam = param;
        PathMoveWalker = new UEBezierWalker(); ;
        IsParade = false;
        mGroomMoveFlag = SPECIAL_MOVE.SPECIAL_PM_NONE;
        mBirdeMoveFlag = SPECIAL_MOVE.SPECIAL_PM_NONE;
        mIsBindGroom = false;
        mIsBindBride = false;
        mIsEndDelay = false;
        ObjTransform.gameObject.name = "weddingCar_" + param.GroomId + "_" + param.BrideId;

        mDelayCounter = new UECounter();
        mDelayCounter.period = mDelayTime;
        mFadeCounter = new UECounter();
        mFadeCounter.period = mFadeOutTime;
    }

    public UEBezierWalker PathMoveWalker { get; private set; }

    public bool IsParade { get; private set; }

    public long GetBrideId()
    {
        if (null != mParam)
            return mParam.BrideId;
        return 0;
    }
    public long GetGroomId()
    {
        if (null != mParam)
            return mParam.GroomId;
        return 0;
    }
    /// <summary>
    /// Starts only once per parade: a call while IsParade is true does nothing. The walker is
    /// started and then given time at once, before any frame tick.
    /// </summary>
    public void Parade(uint time,int weddIndex)
    {
        if (null == mParam) return;
        if (!IsParade)
        {
            mWeddIndex = weddIndex;
            BeginParade();
            if (null != PathMoveWalker && !PathMoveWalker.Walking)
            {
                PathMoveWalker.StartWalk(false, true);
                PathMoveWalker.Tick(time);

                long hostId = UEGlobal.GetHostPlayerID();
                // Only when the host is the groom or bride is the camera pulled out to its real
                // maximum distance. Yaw and pitch are kept, and the old distance is saved for the
                // end of the parade.
                if (mParam.GroomId == hostId || mParam.BrideId == hostId)
                {
                    UEGameCamCtrl camCtrl = UEGlobal.GetCamCtrlMan() != null ? UEGlobal.GetCamCtrlMan().GetCurCtrlAsGame() : null;
                    if(null != camCtrl)
                    {
                        OriCamDestDis = camCtrl.GetDestDistance();
                        camCtrl.SetGameCamParam(camCtrl.GetRealMaxDistance(), camCtrl.GetDestYaw(), camCtrl.GetDestPitch());
                    }
                }
            }
        }
    }
    private void BeginParade()
    {
        MARRIED_CONFIG conf = UEDataUtil.GetMarryConfig();
        // A missing config, parameters or world, or an index outside weddings, leaves IsParade
        // false, so Tick does nothing.
        if (null == conf || null == mParam || mWeddIndex < 0 || mWeddIndex >= conf.weddings.Length) return;
        MARRIED_CONFIG.wedding w = conf.weddings[mWeddIndex];

        UEWorld curWorld = UEGlobal.GetCurWorld();
        if (null == curWorld) return;
        
        IsParade = true;

        // Example: with a car loaded for model 5 and a wedding using model 7, the car is deleted
        // and the id becomes 7, so the block below loads the new model. A facede of 0 leaves no
        // car at all.
        if (w.facede != mCurPathMoveModel)
        {
            if (null != mCarEntity)
            {
                BelraVexRoot.Scene.DelEntity(mCarEntity);
                mCarEntity = null;
            }
            mCurPathMoveModel = (uint)w.facede;
        }

        if (null == mCarEntity && w.facede != 0)
        {
            mCarEntity = BelraVexRoot.Scene.AddActor("WeddingCar");
            // The load callback parents the car to this object when loading finishes.
            mCarEntity.OnLoadResource = OnWeddingCarLoaded;
            mCarEntity.PathName = UEGlobal.GetDataMan().GetPathByID(mCurPathMoveModel);

            mCarEntity.Load();
        }

        // The path is the world's bezier scene data under conf.path_id, which is shared by every
        // wedding index.
        UEScnDataBezier xScnBezier = curWorld.GetScnData(ScnDataType.SDT_BEZIER, (uint)conf.path_id) as UEScnDataBezier;
        if (null == xScnBezier) return;
        if (!PathMoveWalker.BindBezier(xScnBezier))
            return;
    }

    /// <summary>
    /// Called on every walking tick with the car position. Each rider binds only after the car has
    /// loaded and the player's entity is set. Binding first dismounts the player, then hangs the
    /// entity on the car's Rider attacher.
    /// </summary>
    private void SetPlayer(Vector3 pos)
    {
        if (null == mParam) return;
        if (null == mPlayerGroom || null == mPlayerGroom.PlayerEntity)
        {
            mIsBindGroom = false;
            mPlayerGroom = null;
            mGroomMoveFlag = SPECIAL_MOVE.SPECIAL_PM_NONE;
        }

        if (!mIsBindGroom && null != mCarEntity && mCarEntity.IsLoaded() )
        {
            mPlayerGroom = UEGlobal.GetPlayer(mParam.GroomId, 0, false);
            if (null != mPlayerGroom && mPlayerGroom.IsPlayerEntitySet)
            {
                BeforeBindPlayer(mPlayerGroom);
                mCarEntity.AddEntityAttacher("Rider", mPlayerGroom.PlayerEntity, "HH_GroomRide", "CC_Ride");
                mIsBindGroom = true;
            }
        }

        if (null == mPlayerBride || null == mPlayerBride.PlayerEntity)
        {
            mIsBindBride = false;
            mPlayerBride = null;
            mBirdeMoveFlag = SPECIAL_MOVE.SPECIAL_PM_NONE;
        }

        if (!mIsBindBride && null != mCarEntity && mCarEntity.IsLoaded() )
        {
            mPlayerBride = UEGlobal.GetPlayer(mParam.BrideId, 0, false);
            if (null != mPlayerBride && mPlayerBride.IsPlayerEntitySet)
            {
                BeforeBindPlayer(mPlayerBride);
                mCarEntity.AddEntityAttacher("Rider", mPlayerBride.PlayerEntity, "HH_BrideRide", "CC_Ride");
                mIsBindBride = true;
            }
        }

        // State changes run every tick but take effect only when the player is not already in the
        // parade state.
        ChangePlayerState(mPlayerBride, STATE_ID.STATE_WEDDINGPARADE, EVENT_ID.EVENT_WEDDINGPARADE);
        ChangePlayerState(mPlayerGroom, STATE_ID.STATE_WEDDINGPARADE, EVENT_ID.EVENT_WEDDINGPARADE);

        if (null != mPlayerBride)
            mPlayerBride.SetPos(pos);

        if (null != mPlayerGroom)
            mPlayerGroom.SetPos(pos);
    }

    /// <summary>
    /// Dismounts a mounted player. For the host, a mount request with 0 and the mount id is also
    /// sent.
    /// </summary>
    private void BeforeBindPlayer(UEPlayer player)
    {
        if (player.MountID > 0)
        {
            player.MountPet(0, false);
            if (player is UEHostPlayer)
            {
                UEHostMount hostMount = UEGlobal.GetHostMount();
                if (hostMount != null)
                    hostMount.RequestMount(0, (int)player.MountID);
            }
        }
    }

    /// <summary>
    /// Host and other players have separate FSM types, so each type is checked and switched on its
    /// own.
    /// </summary>
    private void ChangePlayerState(UEPlayer player,STATE_ID sateId , EVENT_ID eventId)
    {
        if (null != player)
        {
            if (player is UEElsePlayer)
            {
                UEElsePlayer elsePlayer = player as UEElsePlayer;
                if (null == elsePlayer.FSM.curState || elsePlayer.FSM.curState.idState != sateId)
                {
                    elsePlayer.FSM.ChangeCurState(sateId, eventId);
                }
            }
            if (player is UEHostPlayer)
            {
                UEHostPlayer hostPlayer = player as UEHostPlayer;
                if (null == hostPlayer.FSM.curState || hostPlayer.FSM.curState.idState != sateId)
                {
                    hostPlayer.FSM.ChangeCurState(sateId, eventId);
                }
            }
        }
    }

    private void OnWeddingCarLoaded(UEEntityMessageParam param)
    {
        // The callback also fires for partial loads and other load types; only a fully loaded
        // entity load reparents the car.
        if (param.LoadType != UEMODEL_TYPE.ENTITY || !param.IsAllLoaded)
            return;

        mCarEntity.Parent = ObjTransform.transform;
    }

    public override void Tick(UInt32 deltime)
    {
        base.Tick(deltime);
        if (!IsParade) return;


        // Timing uses the game's RealTickTime rather than the deltime argument.
        UInt32 tickTime = UEGlobal.GetGame().RealTickTime;

        if (!mIsEndDelay)
        {
            if (null != PathMoveWalker)
            {
                PathMoveWalker.Tick(tickTime);
            }

            if (null != PathMoveWalker && PathMoveWalker.Walking)
            {
                Vector3 walkPos = PathMoveWalker.GetPos();
                mCarDir = PathMoveWalker.GetDir();
                // The object turns toward the walker's direction and moves to its point. SetPlayer
                // then moves and binds the riders.
                SetDestDir(mCarDir, 100);
                SetPos(walkPos);
                SetPlayer(walkPos);

                // The walker's special-move flag picks the parade action. While the car is loaded,
                // it plays the matching mount action, looked up by name, on every tick.
                SPECIAL_MOVE curMoveFlag = PathMoveWalker != null ? PathMoveWalker.GetSpecialMoveFlag(false) : SPECIAL_MOVE.SPECIAL_PM_NONE;
                UEPlayerDef.PLAYER_ACTION playerAction = UEGlobal.GetActionNames().GetParadeAction(curMoveFlag); 
                if(null != mCarEntity && mCarEntity.IsLoaded())
                {
                    UENPCDef.NPC_ACTION npcAction = UEGlobal.GetActionNames().GetPlayerToMountAtcion(playerAction);
                    String javaName = npcAction != UENPCDef.NPC_ACTION.ACT_INVALID ? UEGlobal.GetActionNames().GetNPCActionName(npcAction) : null;
                    if(!string.IsNullOrEmpty(javaName))
                    {
                        UEActionParam param = new UEActionParam(javaName);
                        param.playTime = 0;
                        param.restart = false;
                        param.clipTime = 0.0f;
                        param.playSpeed = 1.0f;
                        param.showeffect = true;
                        UEObjectUtil.EntityPlayQueueAction(mCarEntity, param, false);
                    }
                }
    
                // Riders restart their action only when the flag changes and their entity has
                // loaded. If the entity has not loaded, the flag stays old and the action plays on
                // a later tick.
                if (mBirdeMoveFlag != curMoveFlag && null != mPlayerBride && null != mPlayerBride.PlayerEntity && mPlayerBride.PlayerEntity.IsLoaded())
                {
                    mPlayerBride.PlayAction(playerAction, false, false, 0f,1.0f);
                    mBirdeMoveFlag = curMoveFlag;
                }

                if (mGroomMoveFlag != curMoveFlag && null != mPlayerGroom && null != mPlayerGroom.PlayerEntity && mPlayerGroom.PlayerEntity.IsLoaded())
                {
                    mPlayerGroom.PlayAction(playerAction, false, false, 0f ,1.0f);
                    mGroomMoveFlag = curMoveFlag;
                }

            }
            else
            {
                // The walker has stopped. The end delay starts with both counters from zero, and
                // the final flag, read with true, sets the closing action.
                mIsEndDelay = true;
                mDelayCounter.Reset(false);
                mFadeCounter.Reset(false);

                SPECIAL_MOVE curMoveFlag = PathMoveWalker != null ? PathMoveWalker.GetSpecialMoveFlag(true) : SPECIAL_MOVE.SPECIAL_PM_NONE;
                UEPlayerDef.PLAYER_ACTION playerAction = UEGlobal.GetActionNames().GetParadeAction(curMoveFlag);
                if (null != mCarEntity && mCarEntity.IsLoaded())
                {
                    UENPCDef.NPC_ACTION npcAction = UEGlobal.GetActionNames().GetPlayerToMountAtcion(playerAction);
                    String javaName = npcAction != UENPCDef.NPC_ACTION.ACT_INVALID ? UEGlobal.GetActionNames().GetNPCActionName(npcAction) : null;
                    if (!string.IsNullOrEmpty(javaName))
                    {
                        UEActionParam param = new UEActionParam(javaName);
                        param.playTime = 0;
                        param.restart = false;
                        param.clipTime = 0.0f;
                        param.playSpeed = 1.0f;
                        param.showeffect = true;
                        UEObjectUtil.EntityPlayQueueAction(mCarEntity, param, false);
                    }
                }
                if (mBirdeMoveFlag != curMoveFlag && null != mPlayerBride && null != mPlayerBride.PlayerEntity && mPlayerBride.PlayerEntity.IsLoaded())
                {
                    // The move layer is stopped first so that the walking animation does not stay
                    // under the final action.
                    mPlayerBride.PlayerEntity.StopChannelAction(UEACTIONLAYER.MOVE_LAYER);
                    mPlayerBride.PlayAction(playerAction, false, false, 0f, 1.0f);
                    mBirdeMoveFlag = curMoveFlag;
                }
                if (mGroomMoveFlag != curMoveFlag && null != mPlayerGroom && null != mPlayerGroom.PlayerEntity && mPlayerGroom.PlayerEntity.IsLoaded())
                {
                    mPlayerGroom.PlayerEntity.StopChannelAction(UEACTIONLAYER.MOVE_LAYER);
                    mPlayerGroom.PlayAction(playerAction, false, false, 0f, 1.0f);
                    mGroomMoveFlag = curMoveFlag;
                }
            }
        }
        else
        {
            // The fade counter advances only on ticks where the delay counter reports its period
            // reached, so it counts only after the delay.
            if (mDelayCounter.IncCounter(tickTime))
            {
                if (null != mCarEntity)
                {
                    mCarEntity.Fade(mFadeOutTime, false, false, false);
                }
                // The camera goes back to the saved distance with yaw and pitch 0, not the angles
                // it held before the parade.
                if(OriCamDestDis > 0.0f)
                {
                    UEGameCamCtrl camCtrl = UEGlobal.GetCamCtrlMan() != null ? UEGlobal.GetCamCtrlMan().GetCurCtrlAsGame() : null;
                    if(null != camCtrl)
                    {
                        camCtrl.SetGameCamParam(OriCamDestDis, 0.0f, 0.0f);
                    }
                }
                if (mFadeCounter.IncCounter(tickTime))
                {
                    // Clearing the flag here, together with EndParade setting IsParade false,
                    // leaves Tick idle from the next frame.
                    mIsEndDelay = false;
                    EndParade();
                }
            }
        }
    }
    /// <summary>
    /// Riders are detached and the car deleted before the players move to the configured end
    /// points. There each entity is reparented to its own object and its wedding parade state is
    /// ended.
    /// </summary>
    private void EndParade()
    {
        MARRIED_CONFIG conf = UEDataUtil.GetMarryConfig();

        if (null != mCarEntity)
        {
            mCarEntity.DettachEntityHanger("Rider");
            mCarEntity.Parent = ObjTransform;
            BelraVexRoot.Scene.DelEntity(mCarEntity);
            mCarEntity = null;
        }
        IsParade = false;

        if (null != conf)
        {
            // The config arrays hold x, y and z at indexes 0 to 2.
            Vector3 brideEndPos = new Vector3(conf.female_path_end_pos[0], conf.female_path_end_pos[1], conf.female_path_end_pos[2]);
            Vector3 groomEndPos = new Vector3(conf.male_path_end_pos[0], conf.male_path_end_pos[1], conf.male_path_end_pos[2]);

            if (null != mPlayerGroom && null != mPlayerGroom.PlayerEntity)
            {
                mPlayerGroom.SetPos(groomEndPos);
                mPlayerGroom.PlayerEntity.Parent = mPlayerGroom.ObjTransform.transform;
            }
            if (null != mPlayerBride && null != mPlayerBride.PlayerEntity)
            {
                mPlayerBride.SetPos(brideEndPos);
                mPlayerBride.PlayerEntity.Parent = mPlayerBride.ObjTransform.transform;
            }

            SetPlayerEndState(mPlayerBride, brideEndPos);
            SetPlayerEndState(mPlayerGroom, groomEndPos);
        }
    }

    /// <summary>
    /// A null player, or one not in the parade state, is left alone.
    /// </summary>
    private void SetPlayerEndState(UEPlayer player, Vector3 pos)
    {

        if (player is UEElsePlayer)
        {
            UEElsePlayer elsePlayer = player as UEElsePlayer;
            UEElsePlayerStateWeddingParade state = elsePlayer.FSM.GetCurStateAs_WeddingParade();
            if (null != state)
            {
                state.EndParade();
            }
        }
        if (player is UEHostPlayer)
        {
            UEHostPlayer hostPlayer = player as UEHostPlayer;
            UEHoststateWeddingParade state = hostPlayer.FSM.GetCurStateAs_WeddingParade();
            if (null != state)
            {
                state.EndParade();
            }
        }
    }
    /// <summary>
    /// Only a host rider is restored: its entity goes back under its own object, the move layer
    /// stops, and it gets the stand action and stand state.
    /// </summary>
    public void OnLeaveWorld()
    {
        UEHostPlayer hostPlayer = null;
        if (mPlayerGroom is UEHostPlayer)
            hostPlayer = mPlayerGroom as UEHostPlayer;
        if (mPlayerBride is UEHostPlayer)
            hostPlayer = mPlayerBride as UEHostPlayer;

        if (null != hostPlayer && null != hostPlayer.PlayerEntity && null != hostPlayer.ObjTransform)
        {
            hostPlayer.PlayerEntity.Parent = hostPlayer.ObjTransform.transform;
            hostPlayer.PlayerEntity.StopChannelAction(UEACTIONLAYER.MOVE_LAYER);
            hostPlayer.PlayAction(UEPlayerDef.PLAYER_ACTION.ACT_STAND, false, false);
            if (null != hostPlayer.FSM)
            {
                hostPlayer.FSM.ChangeCurState(STATE_ID.STATE_STAND, EVENT_ID.EVENT_STAND);
            }
        }
    }
    /// <summary>
    /// Besides the base cleanup, the car is deleted and the walker is paused and dropped. Tick and
    /// Parade check the walker for null after this.
    /// </summary>
    public override void Release()
    {
        base.Release();
        if (null != mCarEntity)
        {
            BelraVexRoot.Scene.DelEntity(mCarEntity);
            mCarEntity = null;
        }
        if(null != PathMoveWalker)
        {
            PathMoveWalker.Pause(true);
            PathMoveWalker = null;
        }
    }
}
