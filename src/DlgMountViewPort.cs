/*
 * Shows mount models in a 3D viewport, one at a time, and caches each actor it creates. SetMountID
 * hides all cached actors, then either reveals the cached one or creates a new actor and starts
 * loading it. The load callback finds which mount finished by comparing model paths, places it
 * under a shared root transform and raises two flags. The next Tick attaches that root under
 * Parent, enables drag rotation and plays the standing action. OnInit must create the root before
 * any load finishes, and Close deletes all actors and the root.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using BelraVex;

/// <summary>
/// 使用3dactor展示坐骑界面
/// </summary>
public class DlgMountViewPort : Dlg3DViewPort {
    
    public GameObject Parent;
    public GameObject RotateCollider;

    /// <summary>
    /// Because this is a struct, lookups hand back copies. Setting properties on entity still
    /// reaches the shared actor, but changing id, scale or y_offset on a copy would not update the
    /// dictionary.
    /// </summary>
    private struct MountData {
        public int id ;
        public float scale ;
        public float y_offset ;
        public UEActorEntity entity;
    }

    /// <summary>
    /// IsResReady stays true once any model has loaded. waitForModelLoaded is set on each load and
    /// cleared by the Tick that handles it, so that work runs once per load.
    /// </summary>
    private bool IsResReady = false;
    private bool waitForModelLoaded = false;

    private Dictionary<int, MountData> MountEntityDict = new Dictionary<int, MountData>();
    private Transform mTransform;

    /// <summary>
    /// The mount currently asked for; show, hide and Tick act on this id only.
    /// </summary>
    int mID;

    public DlgMountViewPort() {
        
    }

    public override void OnInit() {
        base.OnInit();
        mTransform = UEMonoTools.NewGameObject().transform;
    }

    public void SetMountID(int id, float scale, float yOffset) {
        foreach (var Entity in MountEntityDict) {
            if (Entity.Value.entity != null) {
                Entity.Value.entity.Visible = false;
            }
        }
        mID = id;
        if (MountEntityDict.ContainsKey(id)) {
            MountData tmpdata;
            MountEntityDict.TryGetValue(id, out tmpdata);
            if (tmpdata.entity != null) {
                tmpdata.entity.Visible = true;
            }
        }
        else {

            MountData tmpdata = new MountData();
            tmpdata.id = id;
            tmpdata.scale = scale;
            tmpdata.y_offset = yOffset;
            MOUNT_CONFIG config = UEDataUtil.GetMountConfig((uint)id);
            // If the config or the model path is missing, nothing is stored, so a later call with
            // this id tries again.
            if (config == null) {
                return;
            }

            string path = UEGlobal.GetDataMan().GetPathByID(config.file_model);

            if (string.IsNullOrEmpty(path)) {
                return;
            }

            // When UI model loading is not allowed, the entry is still stored with a null entity,
            // so later calls with this id show nothing and do not retry.
            if (UEGlobal.CanLoadUIModel(UEConfig.UIModelID.MOUNT)) {
                tmpdata.entity = BelraVexRoot.Scene.AddActor(path);
                tmpdata.entity.OnLoadResource = OnMountModelLoaded;
                tmpdata.entity.Load();
            }

            MountEntityDict[tmpdata.id] = tmpdata;
        }
    }

    protected override void Tick() {
        base.Tick();
        if (MountEntityDict.ContainsKey(mID)) {
            // The post-load work runs here in Tick rather than in the callback, and only when the
            // current mount's actor exists.
            if (MountEntityDict[mID].entity != null && IsResReady && waitForModelLoaded) {
                waitForModelLoaded = false;
                if (Parent != null) {
                    UEMonoTools.SetChildIdentity(Parent.gameObject, mTransform.gameObject, true);
                }
                OnMountLoaded();
                PlayAction(mID);
            }
        }
    }

    private void OnMountModelLoaded(UEEntityMessageParam param) {
        // Ignores the event if the current mount has no entry, if it is not an entity load, or if
        // loading is not complete.
        if (!MountEntityDict.ContainsKey(mID)) {
            return;
        }

        if (param.LoadType != UEMODEL_TYPE.ENTITY) {
            return;
        }

        if (!param.IsAllLoaded) {
            return;
        }
        List<UIDataMount> mountList = UIDataUtil.GetLstMount();
        for (int i = 0; i < mountList.Count; i++) {
            MOUNT_CONFIG config = UEDataUtil.GetMountConfig(mountList[i].tid);
            if (config == null) {
                continue;
            }

            string path = UEGlobal.GetDataMan().GetPathByID(config.file_model);

            if (string.IsNullOrEmpty(path)) {
                continue;
            }

            if (path.Equals(param.Path)) {
                int id = (int)mountList[i].tid;
                // A mount in the list that was never requested is skipped, and the search goes on.
                if (!MountEntityDict.ContainsKey(id)) {
                    continue;
                }
                MountEntityDict[id].entity.Parent = mTransform;
                // Models are scaled on every axis by 130 times the requested scale; a scale of 1.5
                // gives 195.
                MountEntityDict[id].entity.Scale = new Vector3(130 * MountEntityDict[id].scale,
                    130 * MountEntityDict[id].scale,
                    130 * MountEntityDict[id].scale);
                MountEntityDict[id].entity.LocalPosition = new Vector3(0, MountEntityDict[id].y_offset, 0);
                PlayAction(id);
                IsResReady = true;
                waitForModelLoaded = true;
                break;
            }

        }

    }

    protected virtual void OnMountLoaded() {
        SetRotateOnDrag();
    }

    public void SetRotateOnDrag() {
        // Mesh colliders under this viewport are stripped. Dragging on RotateCollider then spins
        // the shared root, so every mount under it turns together. A missing BoxCollider is
        // logged, but the spinner is still added.
        UEMonoTools.RemoveComponentsInChildren<MeshCollider>(transform.gameObject, false, true);
        if ((RotateCollider != null)) {
            if (RotateCollider.GetComponent<BoxCollider>() == null) {
                UELogMan.LogError("_rotateCollider.GetComponent<BoxCollider>() == null", LoggerFile.LF_DEFAULT);
            }

            if (RotateCollider != null) {
                SpinWithMouse spin = UEMonoTools.GetOrAddComponent<SpinWithMouse>(RotateCollider);
                spin.target = mTransform;
            }
        }
    }

    private void PlayAction(int id) {
        // Always queues the standing action; when no name is found for it, nothing is played.
        UENPCDef.NPC_ACTION action = UENPCDef.NPC_ACTION.ACT_STAND;
        string sName = UEGlobal.GetActionNames().GetNPCActionName(action);
        if (!string.IsNullOrEmpty(sName)) {
            UEActionParam param = new UEActionParam(sName);
            param.playTime = 0;
            param.restart = false;
            param.clipTime = 0.0f;
            param.playSpeed = 1.0f;
            UEObjectUtil.EntityPlayQueueAction(MountEntityDict[id].entity, param);
        }
    }


    public override void OnShow() {

        if (MountEntityDict.ContainsKey(mID)) {
            if (MountEntityDict[mID].entity != null) {
                MountEntityDict[mID].entity.Visible = true;
            }
        }
        base.OnShow();
    }

    public override void OnHide() {

        if (MountEntityDict.ContainsKey(mID)) {
            if (MountEntityDict[mID].entity != null) {
                MountEntityDict[mID].entity.Visible = false;
            }
        }
        base.OnHide();
    }

    public override void Close() {
        base.Close();
        // Deletes every cached actor, not just the shown one, and then destroys the shared root.
        foreach (var item in MountEntityDict) {
            if (item.Value.entity != null) {
                BelraVexRoot.Scene.DelEntity(item.Value.entity);
            }
        }
        MountEntityDict.Clear();
        if (mTransform != null) {
            UEMonoTools.Destroy(mTransform.gameObject, false);
            mTransform = null;
        }
    }

    protected override void OnDestroy() {
        base.OnDestroy();
        MountEntityDict = null;
    }
}
