/*
 * Holds up to two 3D models, one on a left and one on a right anchor, for the full-screen
 * conversation, and shows them through the shared 3D viewport camera. LoadModel puts a model on
 * the speaking side and grays the other; DoLoadModel reuses or replaces the model on that side,
 * using the shared full-screen demo player for the host (path ID -1) and a newly created NPC for
 * positive path IDs. New models start hidden, and Tick drives their updates and reveals each once
 * its resources are ready. Demo players are handed back to the demo player manager rather than
 * released, both when replaced and in CleanData.
 */
using System;
using UnityEngine;


public class DlgFSViewPort : Dlg3DViewPort
{
    public Transform leftModel;
    public Transform rightModel;
    /// <summary>
    /// Model on the left anchor: an NPC, the host's demo player, or null.
    /// </summary>
    UEObject modelLeft;
    UEObject modelRight;
    /// <summary>
    /// Set when a new model is placed on a side; Tick clears it after revealing the model.
    /// </summary>
    bool waitLeftCallBack = false;
    bool waitRightCallBack = false;
    /// <summary>
    /// Side of the most recent LoadModel; Tick grays a newly ready model when this names the other
    /// side.
    /// </summary>
    TALK_PROC.ModelDirType curDirType = default(TALK_PROC.ModelDirType);
    protected override void OnEnable()
    {
        base.OnEnable(); 
        // The viewport camera is shared: it is reset and made orthographic with size 1 on enable,
        // and reset and deactivated on disable.
        DlgRoot.Instance.Reset3DViewCam();
        DlgRoot.Instance.Camera3DViewport.cullingMask = 8705;
        DlgRoot.Instance.Camera3DViewport.orthographic = true;
        DlgRoot.Instance.Camera3DViewport.orthographicSize = 1f;

        DlgRoot.Instance.Camera3DViewport.gameObject.SetActive(true);
        InitViewPort();
    }

    protected override void OnDisable()
    {
        base.OnDisable();
        CleanData();

        DlgRoot.Instance.Reset3DViewCam();
        DlgRoot.Instance.Camera3DViewport.gameObject.SetActive(false);
    }

    public override void OnClose()
    {
        base.OnClose();
        CleanData();
    }

    public void LoadModel(int pathID , TALK_PROC.ModelDirType dirType)
    {
        // pathID -1 keeps the empty path and means the host player; 0 or another value below 1
        // reaches DoLoadModel, which then changes nothing, though the graying below still runs.
        string path = string.Empty;
        if (pathID>0)
        {
            path = UEGlobal.GetDataMan().GetPathByID((uint)pathID);
            // An ID with no path returns before curDirType or any model changes.
            if (string.IsNullOrEmpty(path))
            {
                return;
            }
        }
        curDirType = dirType;
        // The speaking side is ungrayed and the other grayed; a model still loading gets its gray
        // state again in Tick.
        if (dirType == TALK_PROC.ModelDirType.LEFT)
        {
            DoLoadModel(ref modelLeft, pathID, path, dirType);
            if (modelRight != null)
            {
                modelRight.SetGrayEffect(true);
            }
            if (modelLeft!=null)
            {
                modelLeft.SetGrayEffect(false);
            }
        }
        else
        {
            DoLoadModel(ref modelRight, pathID, path, dirType);
            if (modelLeft!=null)
            {
                modelLeft.SetGrayEffect(true);
            }
            
            if (modelRight!=null)
            {
                modelRight.SetGrayEffect(false);
            }
        }
    }

    void DoLoadModel(ref UEObject modelPlayer, int pathID, string path, TALK_PROC.ModelDirType dirType)
    {
        bool doLoadModel = false;
        // Host player: an existing demo player on this side is kept; with a host player present,
        // anything else is released and replaced by the shared FULLSCREEN_TALK demo player.
        if (pathID==-1)
        {
            UEHostPlayer pHostPlayer = UEGlobal.GetHostPlayer();
            if (pHostPlayer!=null)
            {
                if (modelPlayer == null)
                {
                    doLoadModel = true;
                }
                else if ((modelPlayer as UEDemoPlayer)==null)
                {
                    doLoadModel = true;
                }
                if (doLoadModel)
                {
                    if (modelPlayer != null)
                    {
                        modelPlayer.Release();
                        modelPlayer = null;
                    }
                    if (UEGlobal.GetDemoPlayerMan()!=null)
                    {
                        UEDemoPlayer dp = UEGlobal.GetDemoPlayerMan().GetDemoPlayer(DemoPlayerID.FULLSCREEN_TALK);
                        // A demo player is built from the host's profession, gender, skin, first
                        // equip slot and effect level only when none exists or its resources are
                        // incomplete, and only if UI model loading is allowed; otherwise the side
                        // can end up empty.
                        if (dp == null || !dp.IsResComplete())
                        {
                            DemoPlayerInfo info = new DemoPlayerInfo();
                            info.pid = 20L;
                            info.profession = pHostPlayer.Profession;
                            info.gender = pHostPlayer.Gender;
                            info.skinId = pHostPlayer.SkinID;
                            info.weaponId = pHostPlayer.Equips[0];
                            info.effectLvl = pHostPlayer.ServerEffectLvl;
                            if (UEGlobal.CanLoadUIModel(UEConfig.UIModelID.MISC_FULL_SCREEN))
                            {
                                dp = UEGlobal.GetDemoPlayerMan().CreateDemoPlayer(info);
                            }
                        }
                        if (dp!=null)
                        {
                            // Hidden until Tick sees its entity resources ready.
                            dp.Visible = false;
                            modelPlayer = dp;
                        }
                    }
                }
            }
        }
        else if (pathID > 0)
        {
            // An existing NPC is kept only if it has an active entity whose path equals the
            // requested one; otherwise it is replaced.
            if(modelPlayer == null)
            {
                doLoadModel = true;
            }
            else if ((modelPlayer as UENPC)==null)
            {
                doLoadModel = true;
            }
            else if ((modelPlayer as UENPC).GetActiveEntity() == null || string.IsNullOrEmpty((modelPlayer as UENPC).GetActiveEntity().PathName) || !(modelPlayer as UENPC).GetActiveEntity().PathName.Equals(path))
            {
                doLoadModel = true;
            }
            if(doLoadModel)
            {
                if (modelPlayer != null)
                {
                    // A demo player being replaced is detached, hidden and returned to its
                    // manager; any other model is released.
                    if ((modelPlayer as UEDemoPlayer) != null)
                    {
                        UEDemoPlayer dp = modelPlayer as UEDemoPlayer;
                        dp.ObjTransform.parent = null;
                        dp.Visible = false;
                        if (UEGlobal.GetDemoPlayerMan() != null)
                            UEGlobal.GetDemoPlayerMan().SetChild(dp);
                    }
                    else
                    {
                        modelPlayer.Release();
                    }
                    modelPlayer = null;
                }
                // The NPC object is created even when UI model loading is not allowed, in which
                // case no model is requested for it.
                UENPC npc = new UENPC(null);
                if (UEGlobal.CanLoadUIModel(UEConfig.UIModelID.MISC_FULL_SCREEN))
                {
                    npc.LoadNPCModel(path, BelraVex.LOADPRIORITY.HIGH, true);
                }
                npc.Visible = false;
                modelPlayer = npc;
            }
        }
        // Only a newly created model is reparented to its side's anchor with zero local position,
        // identity rotation and unit scale, and marked for Tick to reveal; the wait flag is set
        // even when no model could be made.
        if (doLoadModel)
        {
            if (dirType == TALK_PROC.ModelDirType.LEFT)
            {
                waitLeftCallBack = true;
                if (modelPlayer != null)
                {
                    modelPlayer.ObjTransform.parent = leftModel;
                    modelPlayer.ObjTransform.localPosition = Vector3.zero;
                    modelPlayer.ObjTransform.localRotation = Quaternion.identity;
                    modelPlayer.ObjTransform.localScale = Vector3.one;
                }
            }
            else
            {
                waitRightCallBack = true;
                if (modelPlayer != null)
                {
                    modelPlayer.ObjTransform.parent = rightModel;
                    modelPlayer.ObjTransform.localPosition = Vector3.zero;
                    modelPlayer.ObjTransform.localRotation = Quaternion.identity;
                    modelPlayer.ObjTransform.localScale = Vector3.one;
                }
            }
        }
    }

    void CleanData()
    {
        // Same handling as in DoLoadModel for both sides; afterwards both fields are null, so the
        // later of the OnDisable and OnClose calls finds nothing to do.
        if (modelLeft != null)
        {
            if ((modelLeft as UEDemoPlayer) != null)
            {
                UEDemoPlayer dp = modelLeft as UEDemoPlayer;
                dp.ObjTransform.parent = null;
                dp.Visible = false;
                if (UEGlobal.GetDemoPlayerMan() != null)
                    UEGlobal.GetDemoPlayerMan().SetChild(dp);
            }
            else
            {
                modelLeft.Release();
            }
            modelLeft = null;
        }
        if (modelRight != null)
        {
            if ((modelRight as UEDemoPlayer) != null)
            {
                UEDemoPlayer dp = modelRight as UEDemoPlayer;
                dp.ObjTransform.parent = null;
                dp.Visible = false;
                if (UEGlobal.GetDemoPlayerMan() != null)
                    UEGlobal.GetDemoPlayerMan().SetChild(dp);
            }
            else
            {
                modelRight.Release();
            }
            modelRight = null;
        }
    }

    protected override void Tick()
    {
        base.Tick();
        // NPCs are ticked with the frame time in milliseconds and their entity updated every
        // frame; demo players only have their entity updated.
        if (modelLeft != null)
        {
            UENPC npc = modelLeft as UENPC;
            if (npc != null && npc.GetActiveEntity() != null)
            {
                npc.Tick((uint)(Time.deltaTime * 1000));
                npc.GetActiveEntity().Update();
                // Once resources are ready, a waiting model is shown, grayed if the current
                // speaker is on the other side, and an NPC starts its stand action; clearing the
                // flag makes this run once per load.
                if (waitLeftCallBack && npc.ResReady)
                {
                    if (curDirType == TALK_PROC.ModelDirType.RIGHT)
                    {
                        npc.SetGrayEffect(true);
                    }
                    npc.Visible = true;
                    npc.PlayAction(UENPCDef.NPC_ACTION.ACT_STAND, false, false, 0f);
                    waitLeftCallBack = false;
                }
            }
            else
            {
                UEDemoPlayer dp = modelLeft as UEDemoPlayer;
                if (dp != null && dp.PlayerEntity != null)
                {
                    dp.PlayerEntity.Update();
                    if (waitLeftCallBack && dp.IsResReady(BelraVex.UEMODEL_TYPE.ENTITY))
                    {
                        if (curDirType == TALK_PROC.ModelDirType.RIGHT)
                        {
                            dp.SetGrayEffect(true);
                        }
                        dp.Visible = true;
                        waitLeftCallBack = false;
                    }
                }
            }
        }
        if (modelRight != null)
        {
            // Mirror of the left side with the gray test reversed.
            UENPC npc = modelRight as UENPC;
            if (npc != null && npc.GetActiveEntity() != null)
            {
                npc.Tick((uint)(Time.deltaTime * 1000));
                npc.GetActiveEntity().Update();
                if (waitRightCallBack && npc.ResReady)
                {
                    if (curDirType == TALK_PROC.ModelDirType.LEFT)
                    {
                        npc.SetGrayEffect(true);
                    }
                    npc.Visible = true;
                    npc.PlayAction(UENPCDef.NPC_ACTION.ACT_STAND, false, false, 0f);
                    waitRightCallBack = false;
                }
            }
            else
            {
                UEDemoPlayer dp = modelRight as UEDemoPlayer;
                if (dp != null && dp.PlayerEntity != null)
                {
                    dp.PlayerEntity.Update();
                    if (waitRightCallBack && dp.IsResReady(BelraVex.UEMODEL_TYPE.ENTITY))
                    {
                        if (curDirType == TALK_PROC.ModelDirType.LEFT)
                        {
                            dp.SetGrayEffect(true);
                        }
                        dp.Visible = true;
                        waitRightCallBack = false;
                    }
                }
            }
        }
    }

}
